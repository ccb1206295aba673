/*
 * Relays a serialized warehouse-arrival model to SynotiaHttpClient. SendMessageAsync wraps the
 * string in a SyncPlatformWarehouseArriveRequest and returns the typed reply produced by
 * SendHttpClient.
 */
using System.Threading.Tasks;

namespace WelroRio.Core.Api
{
    /// <summary>
    /// PDD包裹入库
    /// </summary>
    public class SyncPlatformWarehouseArriveApi : AbstractMessageApi<SyncPlatformWarehouseArriveResponse>
    {
        /// <summary>
        /// Held for the object's lifetime and shared by every send.
        /// </summary>
        private SynotiaHttpClient _client;

        public SyncPlatformWarehouseArriveApi(SynotiaHttpClient client)
        {
            _client = client;
        }

        public override async Task<SyncPlatformWarehouseArriveResponse> SendMessageAsync(string modelString)
        {
            // The string is neither parsed nor validated here, and any exception from the client
            // reaches the caller.
            return await _client.SendHttpClient<SyncPlatformWarehouseArriveRequest, SyncPlatformWarehouseArriveResponse>(
                new SyncPlatformWarehouseArriveRequest()
                {
                    ModelString = modelString
                });
        }
    }

    public class SyncPlatformWarehouseArriveRequest : SecureRequest
    {
        public override string ApiPath => "Galrenex/Platform/WarehouseArrive";

        /// <summary>
        /// 序列化后的对象
        /// </summary>
        public string ModelString { get; set; }
    }

    public class SyncPlatformWarehouseArriveResponse : SynotiaResponse
    {
    }
}
