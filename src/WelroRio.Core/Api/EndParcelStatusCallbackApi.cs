/*
 * Forwards one already-serialized linehaul status callback. SendMessageAsync wraps the string in a
 * LinehaulStatusCallbackRequest, awaits the shared SynotiaHttpClient and returns the
 * SynotiaStatusResponse it produces.
 */
using System.Threading.Tasks;

namespace WelroRio.Core.Api
{
    /// <summary>
    /// 干线状态回传
    /// </summary>
    public class EndParcelStatusCallbackApi : AbstractMessageApi<SynotiaStatusResponse>
    {
        private SynotiaHttpClient _client;

        public EndParcelStatusCallbackApi(SynotiaHttpClient client)
        {
            _client = client;
        }

        public override async Task<SynotiaStatusResponse> SendMessageAsync(string modelString)
        {
            // The string is not parsed or checked here and nothing is caught, so any exception
            // from SendHttpClient reaches the caller.
            return await _client.SendHttpClient<LinehaulStatusCallbackRequest, SynotiaStatusResponse>(
                new LinehaulStatusCallbackRequest()
                {
                    ModelString = modelString
                });
        }
    }

    public class LinehaulStatusCallbackRequest : SecureRequest
    {
        public override string ApiPath => "Galrenex/Linehaul/LinehaulStatusCallback";

        /// <summary>
        /// 序列化后的对象
        /// </summary>
        public string ModelString { get; set; }
    }

    /// <summary>
    /// Adds no members; it only names the typed result.
    /// </summary>
    public class SynotiaStatusResponse : SynotiaResponse
    {
    }
}
