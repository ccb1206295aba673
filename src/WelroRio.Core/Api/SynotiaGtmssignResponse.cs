/*
 * Sign-callback reply that uses only the shared SynotiaResponse fields.
 */
namespace WelroRio.Core.Api
{
    public class SynotiaGtmssignResponse : SynotiaResponse
    {
        public override string ToString()
        {
            return base.ToString();
        }
    }
}
