/*
 * Relays a serialized begin-pick model to SynotiaHttpClient. SendMessageAsync wraps it in a
 * SyncPlatformBeginPickRequest and returns the SyncPlatformBeginPickResponse the client produces.
 */
using System.Threading.Tasks;

namespace WelroRio.Core.Api
{
    /// <summary>
    /// 同步PDD揽件信息
    /// </summary>
    public class SyncPlatformBeginPickApi : AbstractMessageApi<SyncPlatformBeginPickResponse>
    {
        private SynotiaHttpClient _client;

        public SyncPlatformBeginPickApi(SynotiaHttpClient client)
        {
            _client = client;
        }

        public override async Task<SyncPlatformBeginPickResponse> SendMessageAsync(string modelString)
        {
            // The caller does the serializing; this method adds no fields and catches nothing.
            return await _client.SendHttpClient<SyncPlatformBeginPickRequest, SyncPlatformBeginPickResponse>(
                new SyncPlatformBeginPickRequest()
                {
                    ModelString = modelString
                });
        }
    }

    public class SyncPlatformBeginPickRequest : SecureRequest
    {
        /// <summary>
        /// Shares the Galrenex/Platform prefix with the outbound-apply and warehouse-arrive
        /// requests.
        /// </summary>
        public override string ApiPath => "Galrenex/Platform/BeginPick";

        /// <summary>
        /// 序列化后的对象
        /// </summary>
        public string ModelString { get; set; }
    }

    public class SyncPlatformBeginPickResponse : SynotiaResponse
    {
    }
}
