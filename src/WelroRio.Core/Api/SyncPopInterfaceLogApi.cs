/*
 * Forwards one interface-call log entry to the log endpoint. The JSON message is read as
 * MainlineInterfaceRequestEto, and its method, path, message type, query, body, form, response,
 * duration and timestamp are copied into a MainlinePopInterfaceRequestDto. That DTO is sent
 * through the Synotia client, wrapped in the Data property of a MainlinePopInterfaceRequest.
 */
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using Yee.Api.Eto;

namespace WelroRio.Core.Api
{
    public class SyncPopInterfaceLogApi : AbstractMessageApi<MainlinePopInterfaceResponse>
    {
        private SynotiaHttpClient httpClient;

        public SyncPopInterfaceLogApi(SynotiaHttpClient client)
        {
            httpClient = client;
        }

        public async override Task<MainlinePopInterfaceResponse> SendMessageAsync(string modelString)
        {
            var eto = JsonConvert.DeserializeObject<MainlineInterfaceRequestEto>(modelString);

            // The entry sits under Data instead of directly on the request, which keeps it apart
            // from the endpoint path that the request class supplies. Every field is copied as is.
            var request = new MainlinePopInterfaceRequest
            {
                Data = new MainlinePopInterfaceRequestDto
                {
                    Method = eto.Method,
                    Path = eto.Path,
                    MsgType = eto.MsgType,
                    QueryString = eto.QueryString,
                    Body = eto.Body,
                    Form = eto.Form,
                    Response = eto.Response,
                    Duration = eto.Duration,
                    Timestamp = eto.Timestamp
                }
            };

            return await httpClient.SendHttpClient<MainlinePopInterfaceRequest, MainlinePopInterfaceResponse>(request);
        }
    }
}
