/*
 * Relays a serialized outbound-apply model to SynotiaHttpClient. SendMessageAsync builds a
 * SyncPlatformOutboundApplyRequest holding the string and returns the client's
 * SyncPlatformOutboundApplyResponse.
 */
using System.Threading.Tasks;

namespace WelroRio.Core.Api
{
    /// <summary>
    /// PDD包裹出库
    /// </summary>
    public class SyncPlatformOutboundApplyApi : AbstractMessageApi<SyncPlatformOutboundApplyResponse>
    {
        private SynotiaHttpClient _client;

        public SyncPlatformOutboundApplyApi(SynotiaHttpClient client)
        {
            _client = client;
        }

        public override async Task<SyncPlatformOutboundApplyResponse> SendMessageAsync(string modelString)
        {
            // Nothing is checked or transformed: the awaited result is returned directly, and
            // failures propagate to the caller.
            return await _client.SendHttpClient<SyncPlatformOutboundApplyRequest, SyncPlatformOutboundApplyResponse>(
                new SyncPlatformOutboundApplyRequest()
                {
                    ModelString = modelString
                });
        }
    }

    public class SyncPlatformOutboundApplyRequest : SecureRequest
    {
        /// <summary>
        /// Distinct from SyncPDDOutboundRequest, whose path is Galrenex/ForwardCall/Outbound rather
        /// than this Platform path.
        /// </summary>
        public override string ApiPath => "Galrenex/Platform/OutboundApply";

        /// <summary>
        /// 序列化后的对象
        /// </summary>
        public string ModelString { get; set; }
    }

    public class SyncPlatformOutboundApplyResponse : SynotiaResponse
    {
    }
}
