/*
 * Relays a serialized outbound model to SynotiaHttpClient. SendMessageAsync builds a
 * SyncPDDOutboundRequest from the string and returns the client's SyncPDDOutboundResponse
 * directly.
 */
using System.Threading.Tasks;

namespace WelroRio.Core.Api
{
    /// <summary>
    /// 同步PDD包裹出库
    /// </summary>
    public class SyncPDDOutboundApi : AbstractMessageApi<SyncPDDOutboundResponse>
    {
        private SynotiaHttpClient _client;

        public SyncPDDOutboundApi(SynotiaHttpClient client)
        {
            _client = client;
        }

        public override async Task<SyncPDDOutboundResponse> SendMessageAsync(string modelString)
        {
            return await _client.SendHttpClient<SyncPDDOutboundRequest, SyncPDDOutboundResponse>(
                new SyncPDDOutboundRequest()
                {
                    ModelString = modelString
                });
        }
    }

    public class SyncPDDOutboundRequest : SecureRequest
    {
        /// <summary>
        /// Sits under Galrenex/ForwardCall, the same prefix as the ticket-notice, track-notify and
        /// dereliction requests.
        /// </summary>
        public override string ApiPath => "Galrenex/ForwardCall/Outbound";

        /// <summary>
        /// 序列化后的对象
        /// </summary>
        public string ModelString { get; set; }
    }

    /// <summary>
    /// Declares nothing of its own beyond SynotiaResponse.
    /// </summary>
    public class SyncPDDOutboundResponse : SynotiaResponse
    {
    }
}
