/*
 * Reuses the POP interface-log sender. SendMessageAsync forwards the string to an inner
 * SyncPopInterfaceLogApi and copies its Success, Code and Msg into a new
 * MainlineInterfaceResponse.
 */
using System.Threading.Tasks;

namespace WelroRio.Core.Api
{
    /// <summary>
    /// 同步接口日志（与 POP 接口日志同一消息、同一接口）
    /// </summary>
    public class SyncInterfaceLogApi : AbstractMessageApi<MainlineInterfaceResponse>
    {
        private SyncPopInterfaceLogApi _popInterfaceLogApi;

        public SyncInterfaceLogApi(SynotiaHttpClient client)
        {
            // The inner sender is built here from the given client rather than injected, so both
            // use that one SynotiaHttpClient.
            _popInterfaceLogApi = new SyncPopInterfaceLogApi(client);
        }

        public async override Task<MainlineInterfaceResponse> SendMessageAsync(string modelString)
        {
            var response = await _popInterfaceLogApi.SendMessageAsync(modelString);
            return new MainlineInterfaceResponse { Success = response.Success, Code = response.Code, Msg = response.Msg };
        }
    }

    public class MainlineInterfaceResponse : SynotiaResponse
    {
    }
}
