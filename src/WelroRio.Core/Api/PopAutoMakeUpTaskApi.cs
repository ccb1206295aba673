/*
 * Relays a model the caller has already serialized to SynotiaHttpClient. SendMessageAsync builds a
 * PopAutoMakeUpTaskRequest holding the string unchanged and returns the client's
 * PopAutoMakeUpTaskResponse as is.
 */
using System.Threading.Tasks;

namespace WelroRio.Core.Api
{
    /// <summary>
    /// 拼多多自动补偿异常任务
    /// </summary>
    public class PopAutoMakeUpTaskApi : AbstractMessageApi<PopAutoMakeUpTaskResponse>
    {
        /// <summary>
        /// Assigned only in the constructor and reused by every SendMessageAsync call.
        /// </summary>
        private SynotiaHttpClient _client;

        public PopAutoMakeUpTaskApi(SynotiaHttpClient client)
        {
            _client = client;
        }

        public override async Task<PopAutoMakeUpTaskResponse> SendMessageAsync(string modelString)
        {
            return await _client.SendHttpClient<PopAutoMakeUpTaskRequest, PopAutoMakeUpTaskResponse>(
                new PopAutoMakeUpTaskRequest()
                {
                    ModelString = modelString
                });
        }
    }

    public class PopAutoMakeUpTaskRequest : SecureRequest
    {
        /// <summary>
        /// Shares the Galrenex/Pop prefix with PopProcessingTaskRequest; only the last path segment
        /// differs.
        /// </summary>
        public override string ApiPath => "Galrenex/Pop/PopAutoMakeUpTask";

        /// <summary>
        /// 序列化后的对象
        /// </summary>
        public string ModelString { get; set; }
    }

    public class PopAutoMakeUpTaskResponse : SynotiaResponse
    {
    }
}
