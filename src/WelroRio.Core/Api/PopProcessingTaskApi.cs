/*
 * Hands a serialized processing-task model to SynotiaHttpClient. SendMessageAsync places the
 * string in a PopProcessingTaskRequest and awaits the client, then returns its
 * PopProcessingTaskResponse untouched.
 */
using System.Threading.Tasks;

namespace WelroRio.Core.Api
{
    /// <summary>
    /// PDD单据下发后台处理任务
    /// </summary>
    public class PopProcessingTaskApi : AbstractMessageApi<PopProcessingTaskResponse>
    {
        private SynotiaHttpClient _client;

        public PopProcessingTaskApi(SynotiaHttpClient client)
        {
            _client = client;
        }

        public override async Task<PopProcessingTaskResponse> SendMessageAsync(string modelString)
        {
            // There is no try/catch and no check on modelString, so null or empty input goes
            // straight into the request and client failures propagate.
            return await _client.SendHttpClient<PopProcessingTaskRequest, PopProcessingTaskResponse>(
                new PopProcessingTaskRequest()
                {
                    ModelString = modelString
                });
        }
    }

    public class PopProcessingTaskRequest : SecureRequest
    {
        public override string ApiPath => "Galrenex/Pop/PopProcessingTask";

        /// <summary>
        /// 序列化后的对象
        /// </summary>
        public string ModelString { get; set; }
    }

    public class PopProcessingTaskResponse : SynotiaResponse
    {
    }
}
