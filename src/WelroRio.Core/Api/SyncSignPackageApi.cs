/*
 * Sends a serialized sign-package model through SecureHttpClient. SendMessageAsync puts the string
 * in a SyncSignPackageRequest and returns the reply as a SyncSignPackageResponse with its own
 * Message, ErrCode, ErrMsg and IsError fields.
 */
using System.Threading.Tasks;

namespace WelroRio.Core.Api
{
    /// <summary>
    /// PDD快递签收包裹信息推送
    /// </summary>
    public class SyncSignPackageApi : AbstractMessageApi<SyncSignPackageResponse>
    {
        private SecureHttpClient _client;

        public SyncSignPackageApi(SecureHttpClient client)
        {
            _client = client;
        }

        public override async Task<SyncSignPackageResponse> SendMessageAsync(string modelString)
        {
            // The reply's IsError is not examined here; callers receive the object and decide how
            // to treat a failure.
            return await _client.SendHttpClient<SyncSignPackageRequest, SyncSignPackageResponse>(
                new SyncSignPackageRequest()
                {
                    ModelString = modelString
                });
        }
    }

    public class SyncSignPackageRequest : SecureRequest
    {
        /// <summary>
        /// Uses the api/ prefix shared by the SecureHttpClient senders.
        /// </summary>
        public override string ApiPath => "api/SyncSignPackage";

        /// <summary>
        /// 序列化后的对象
        /// </summary>
        public string ModelString { get; set; }
    }

    public class SyncSignPackageResponse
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
