/*
 * Forwards a track-log entry. The JSON message is read as MainlineInterfaceRequestEto, the same
 * source type the interface-log API uses, and its nine fields are copied into a
 * MainlinePopTrackRequestDto. The Synotia client sends that DTO wrapped in the Data property of a
 * MainlinePopTrackRequest.
 */
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using Yee.Api.Eto;

namespace WelroRio.Core.Api
{
    public class SyncPopTrackLogApi : AbstractMessageApi<MainlinePopTrackResponse>
    {
        private SynotiaHttpClient httpClient;

        public SyncPopTrackLogApi(SynotiaHttpClient client)
        {
            httpClient = client;
        }

        public async override Task<MainlinePopTrackResponse> SendMessageAsync(string modelString)
        {
            var eto = JsonConvert.DeserializeObject<MainlineInterfaceRequestEto>(modelString);

            var request = new MainlinePopTrackRequest
            {
                Data = new MainlinePopTrackRequestDto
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

            // The reply comes back as MainlinePopTrackResponse, and no status check or exception
            // handling happens here.
            return await httpClient.SendHttpClient<MainlinePopTrackRequest, MainlinePopTrackResponse>(request);
        }
    }
}
