/*
 * Relays a serialized dereliction model to SynotiaHttpClient. SendMessageAsync pairs a
 * SyncPlatformDerelictionRequest with the shorter-named SyncDerelictionResponse and returns the
 * client's result as is.
 */
using System.Threading.Tasks;

namespace WelroRio.Core.Api
{
    /// <summary>
    /// 同步平台件无主认领
    /// </summary>
    public class SyncPlatformDerelictionApi : AbstractMessageApi<SyncDerelictionResponse>
    {
        private SynotiaHttpClient _client;

        public SyncPlatformDerelictionApi(SynotiaHttpClient client)
        {
            _client = client;
        }

        public override async Task<SyncDerelictionResponse> SendMessageAsync(string modelString)
        {
            // modelString is copied into the request without checks, and exceptions from the
            // client are not caught.
            return await _client.SendHttpClient<SyncPlatformDerelictionRequest, SyncDerelictionResponse>(
                new SyncPlatformDerelictionRequest()
                {
                    ModelString = modelString
                });
        }
    }

    public class SyncPlatformDerelictionRequest : SecureRequest
    {
        public override string ApiPath => "Galrenex/ForwardCall/Dereliction";

        /// <summary>
        /// 序列化后的对象
        /// </summary>
        public string ModelString { get; set; }
    }

    /// <summary>
    /// Adds no members to SynotiaResponse.
    /// </summary>
    public class SyncDerelictionResponse : SynotiaResponse
    {
    }
}
