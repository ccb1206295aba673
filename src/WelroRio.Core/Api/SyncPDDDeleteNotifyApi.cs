/*
 * Sends a serialized delete notification through SecureHttpClient. SendMessageAsync wraps the
 * string in a SyncPDDDeleteNotifyRequest and returns the reply as a SyncPDDDeleteNotifyResponse
 * carrying Message, ErrCode, ErrMsg and IsError.
 */
using System.Threading.Tasks;

namespace WelroRio.Core.Api
{
    /// <summary>
    /// PDD通知删除错误单据
    /// </summary>
    public class SyncPDDDeleteNotifyApi : AbstractMessageApi<SyncPDDDeleteNotifyResponse>
    {
        private SecureHttpClient _client;

        public SyncPDDDeleteNotifyApi(SecureHttpClient client)
        {
            _client = client;
        }

        public override async Task<SyncPDDDeleteNotifyResponse> SendMessageAsync(string modelString)
        {
            // Nothing here inspects IsError, so deciding what a failed reply means is left to the
            // caller, and thrown exceptions pass through.
            return await _client.SendHttpClient<SyncPDDDeleteNotifyRequest, SyncPDDDeleteNotifyResponse>(
                new SyncPDDDeleteNotifyRequest()
                {
                    ModelString = modelString
                });
        }
    }

    public class SyncPDDDeleteNotifyRequest : SecureRequest
    {
        /// <summary>
        /// A relative path under the api/ prefix used by the SecureHttpClient senders.
        /// </summary>
        public override string ApiPath => "api/SyncPDDDeleteNotify";

        /// <summary>
        /// 序列化后的对象
        /// </summary>
        public string ModelString { get; set; }
    }

    public class SyncPDDDeleteNotifyResponse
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
