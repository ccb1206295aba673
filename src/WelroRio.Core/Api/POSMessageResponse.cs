/*
 * Holds a POS message reply, made up of a text message and an integer status.
 */
namespace WelroRio.Core.Api
{
    public class POSMessageResponse
    {
        public string Message { get; set; }
        public int Status { get; set; }
    }
}
