/*
 * Deserializes a reverse-order notice and sends its order type, order code and status, unchanged,
 * through the secure client to the api/SyncReverseNotice endpoint, returning the typed reply.
 */
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using Yee.Api.Eto;

namespace WelroRio.Core.Api
{
    public class SyncReverseNoticeApi : AbstractMessageApi<SyncReverseNoticeResponse>
    {
        private SecureHttpClient httpClient;

        public SyncReverseNoticeApi(SecureHttpClient client)
        {
            httpClient = client;
        }

        public async override Task<SyncReverseNoticeResponse> SendMessageAsync(string modelString)
        {
            var eto = JsonConvert.DeserializeObject<SyncPDDReverseNoticeEto>(modelString);

            // Only these three fields are sent, and anything else in the message is dropped.
            var request = new SyncReverseNoticeRequestDto
            {
                OrderType = eto.OrderType,
                OrderCode = eto.OrderCode,
                Status = eto.Status
            };

            return await httpClient.SendHttpClient<SyncReverseNoticeRequestDto, SyncReverseNoticeResponse>(request);
        }
    }
}
