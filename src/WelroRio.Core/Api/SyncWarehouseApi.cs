/*
 * Relays a serialized warehouse model to SynotiaHttpClient. SendMessageAsync wraps it in a
 * SyncWarehouseRequest and returns the client's SyncWarehouseResponse unchanged.
 */
using System.Threading.Tasks;

namespace WelroRio.Core.Api
{
    /// <summary>
    /// 同步站点信息
    /// </summary>
    public class SyncWarehouseApi : AbstractMessageApi<SyncWarehouseResponse>
    {
        private SynotiaHttpClient _client;

        public SyncWarehouseApi(SynotiaHttpClient client)
        {
            _client = client;
        }

        public override async Task<SyncWarehouseResponse> SendMessageAsync(string modelString)
        {
            // The caller serializes; this method adds nothing and catches nothing, so client
            // exceptions propagate.
            return await _client.SendHttpClient<SyncWarehouseRequest, SyncWarehouseResponse>(
                new SyncWarehouseRequest()
                {
                    ModelString = modelString
                });
        }
    }

    public class SyncWarehouseRequest : SecureRequest
    {
        /// <summary>
        /// Uses the Galrenex/Warehouse path, where the other Synotia senders use Pop, Linehaul,
        /// Temu, Platform or ForwardCall segments.
        /// </summary>
        public override string ApiPath => "Galrenex/Warehouse/SyncWarehouse";

        /// <summary>
        /// 序列化后的对象
        /// </summary>
        public string ModelString { get; set; }
    }

    public class SyncWarehouseResponse : SynotiaResponse
    {
    }
}
