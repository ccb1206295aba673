/*
 * Relays a serialized parcel-status model to SynotiaHttpClient. SendMessageAsync builds a
 * TemuParcelStatusCallbackRequest from the string and returns the TemuParcelStatusResponse from
 * SendHttpClient as is.
 */
using System.Threading.Tasks;

namespace WelroRio.Core.Api
{
    /// <summary>
    /// TEMU包裹状态回写
    /// </summary>
    public class TemuParcelStatusCallbackApi : AbstractMessageApi<TemuParcelStatusResponse>
    {
        private SynotiaHttpClient _client;

        public TemuParcelStatusCallbackApi(SynotiaHttpClient client)
        {
            _client = client;
        }

        public override async Task<TemuParcelStatusResponse> SendMessageAsync(string modelString)
        {
            // There is no validation or exception handling: the string goes in unchanged, and
            // client failures reach the caller.
            return await _client.SendHttpClient<TemuParcelStatusCallbackRequest, TemuParcelStatusResponse>(
                new TemuParcelStatusCallbackRequest()
                {
                    ModelString = modelString
                });
        }
    }

    public class TemuParcelStatusCallbackRequest : SecureRequest
    {
        public override string ApiPath => "Galrenex/Temu/TemuParcelStatusCallback";

        /// <summary>
        /// 序列化后的对象
        /// </summary>
        public string ModelString { get; set; }
    }

    /// <summary>
    /// The response name omits Callback, and it adds no members to SynotiaResponse.
    /// </summary>
    public class TemuParcelStatusResponse : SynotiaResponse
    {
    }
}
