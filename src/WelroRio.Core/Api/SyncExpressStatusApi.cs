/*
 * Deserializes a JSON express-status message and passes its id, number, status and picture URLs
 * unchanged to the secure HTTP client, returning that client's typed response.
 */
using Newtonsoft.Json;
using System.Threading.Tasks;
using Yee.Api.Eto;

namespace WelroRio.Core.Api
{
    public class SyncExpressStatusApi : AbstractMessageApi<SyncExpressStatusResponse>
    {
        private SecureHttpClient httpClient;

        public SyncExpressStatusApi(SecureHttpClient client)
        {
            httpClient = client;
        }

        public async override Task<SyncExpressStatusResponse> SendMessageAsync(string modelString)
        {
            var eto = JsonConvert.DeserializeObject<SyncBusinessExpressStatusEto>(modelString);

            // Only these four fields are copied. PicUrls is passed through as is, with no
            // filtering or checks.
            var request = new SyncExpressStatusRequestDto
            {
                ExpressId = eto.ExpressId,
                ExpressNo = eto.ExpressNo,
                ExpressStatus = eto.ExpressStatus,
                PicUrls = eto.PicUrls
            };

            return await httpClient.SendHttpClient<SyncExpressStatusRequestDto, SyncExpressStatusResponse>(request);
        }
    }
}
