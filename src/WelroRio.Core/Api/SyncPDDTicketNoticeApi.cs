/*
 * Relays a serialized ticket-notice model to SynotiaHttpClient. SendMessageAsync wraps it in a
 * SyncPDDTicketNoticeRequest and returns the client's SyncPDDTicketNoticeResponse unchanged.
 */
using System.Threading.Tasks;

namespace WelroRio.Core.Api
{
    /// <summary>
    /// PDD物流工单消息回复
    /// </summary>
    public class SyncPDDTicketNoticeApi : AbstractMessageApi<SyncPDDTicketNoticeResponse>
    {
        private SynotiaHttpClient _client;

        public SyncPDDTicketNoticeApi(SynotiaHttpClient client)
        {
            _client = client;
        }

        public override async Task<SyncPDDTicketNoticeResponse> SendMessageAsync(string modelString)
        {
            // There is no validation or exception handling here: an empty or null string is sent
            // as given, and client errors propagate.
            return await _client.SendHttpClient<SyncPDDTicketNoticeRequest, SyncPDDTicketNoticeResponse>(
                new SyncPDDTicketNoticeRequest()
                {
                    ModelString = modelString
                });
        }
    }

    public class SyncPDDTicketNoticeRequest : SecureRequest
    {
        public override string ApiPath => "Galrenex/ForwardCall/TicketNotice";

        /// <summary>
        /// 序列化后的对象
        /// </summary>
        public string ModelString { get; set; }
    }

    /// <summary>
    /// Adds nothing beyond SynotiaResponse.
    /// </summary>
    public class SyncPDDTicketNoticeResponse : SynotiaResponse
    {
    }
}
