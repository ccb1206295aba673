/*
 * Sends a serialized parcel-relationship model through SecureHttpClient rather than
 * SynotiaHttpClient. The reply is read into a standalone response type with its own error fields,
 * not one derived from SynotiaResponse.
 */
using System.Threading.Tasks;

namespace WelroRio.Core.Api
{
    /// <summary>
    /// 同步末端包裹关系
    /// </summary>
    public class SyncEndParcelRelationshipApi : AbstractMessageApi<SyncEndParcelRelationshipResponse>
    {
        private SecureHttpClient _client;

        public SyncEndParcelRelationshipApi(SecureHttpClient client)
        {
            _client = client;
        }

        public override async Task<SyncEndParcelRelationshipResponse> SendMessageAsync(string modelString)
        {
            // The model string is copied into the request as is, and any failure in SendHttpClient
            // is not caught here.
            return await _client.SendHttpClient<SyncEndParcelRelationshipRequest, SyncEndParcelRelationshipResponse>(
                new SyncEndParcelRelationshipRequest()
                {
                    ModelString = modelString
                });
        }
    }

    public class SyncEndParcelRelationshipRequest : SecureRequest
    {
        public override string ApiPath => "api/SyncEndParcelRelationship";

        /// <summary>
        /// 序列化后的对象
        /// </summary>
        public string ModelString { get; set; }
    }

    /// <summary>
    /// Uses the same Message, ErrCode, ErrMsg and IsError shape as the other SecureHttpClient
    /// replies, but does not inherit SynotiaResponse.
    /// </summary>
    public class SyncEndParcelRelationshipResponse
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
