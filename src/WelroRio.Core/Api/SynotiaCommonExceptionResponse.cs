/*
 * Exception-callback reply that uses only the shared SynotiaResponse fields.
 */
namespace WelroRio.Core.Api
{
    public class SynotiaCommonExceptionResponse : SynotiaResponse
    {
        /// <summary>
        /// This override only calls the base ToString.
        /// </summary>
        public override string ToString()
        {
            return base.ToString();
        }
    }


}
