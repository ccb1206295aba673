/*
 * Sends a serialized logistics-ticket model through SecureHttpClient. It pairs
 * SyncPDDTicketGetRequest with a reply type whose name, SyncLogisticsTicketResponse, does not
 * follow the API's own name.
 */
using System.Threading.Tasks;

namespace WelroRio.Core.Api
{
    /// <summary>
    /// PDD推送物流工单
    /// </summary>
    public class SyncPDDTicketGetApi : AbstractMessageApi<SyncLogisticsTicketResponse>
    {
        private SecureHttpClient _client;

        public SyncPDDTicketGetApi(SecureHttpClient client)
        {
            _client = client;
        }

        public override async Task<SyncLogisticsTicketResponse> SendMessageAsync(string modelString)
        {
            // The string goes into ModelString unchanged, and the awaited client result is
            // returned without inspecting IsError.
            return await _client.SendHttpClient<SyncPDDTicketGetRequest, SyncLogisticsTicketResponse>(
                new SyncPDDTicketGetRequest()
                {
                    ModelString = modelString
                });
        }
    }

    public class SyncPDDTicketGetRequest : SecureRequest
    {
        public override string ApiPath => "api/SyncPDDTicketGet";

        /// <summary>
        /// 序列化后的对象
        /// </summary>
        public string ModelString { get; set; }
    }

    /// <summary>
    /// Has the same four-field error shape as the other SecureHttpClient replies, but is declared
    /// separately rather than shared.
    /// </summary>
    public class SyncLogisticsTicketResponse
    {
        public string Message { get; set; }
        public string ErrCode { get; set; }
        public string ErrMsg { get; set; }

        /// <summary>
        /// 是否错误
        /// </summary>
        public bool IsError { get; set; }
    }
}
