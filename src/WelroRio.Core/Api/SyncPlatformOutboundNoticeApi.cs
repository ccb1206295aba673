/*
 * Converts a JSON outbound-notice message into a SyncPlatformOutboundNoticeRequestDto and sends it
 * with the secure HTTP client, which targets the DTO's api/SyncCombinedBag path. The mapping is a
 * straight field copy: platform and order data, the lists of logistics order codes and mail
 * details, and the receiver's address, region ids and coordinates. No field is checked, defaulted
 * or converted, so values missing from the JSON keep their type defaults in the request.
 */
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using Yee.Api.Eto;

namespace WelroRio.Core.Api
{
    public class SyncPlatformOutboundNoticeApi : AbstractMessageApi<SyncPlatformOutboundNoticeResponse>
    {
        private SecureHttpClient httpClient;

        public SyncPlatformOutboundNoticeApi(SecureHttpClient client)
        {
            httpClient = client;
        }

        public async override Task<SyncPlatformOutboundNoticeResponse> SendMessageAsync(string modelString)
        {
            var eto = JsonConvert.DeserializeObject<PlatformOutboundNoticeEto>(modelString);

            // Both list properties are assigned, not copied element by element, so the request
            // refers to the lists the deserializer built.
            var request = new SyncPlatformOutboundNoticeRequestDto
            {
                PlatformType = eto.PlatformType,
                OrderCode = eto.OrderCode,
                ShippingType = eto.ShippingType,
                BuyerCode = eto.BuyerCode,
                DelieryType = eto.DelieryType,
                StationCode = eto.StationCode,
                LogisticsOrderCodes = eto.LogisticsOrderCodes,
                MailDetails = eto.MailDetails,
                ReceiverName = eto.ReceiverName,
                ReceiverTelePhone = eto.ReceiverTelePhone,
                ReceiverCountry = eto.ReceiverCountry,
                ReceiverProvince = eto.ReceiverProvince,
                ReceiverCity = eto.ReceiverCity,
                ReceiverDistrict = eto.ReceiverDistrict,
                ReceiverTown = eto.ReceiverTown,
                ReceiverDistrictId = eto.ReceiverDistrictId,
                ReceiverStreetId = eto.ReceiverStreetId,
                ReceiverDetailAddress = eto.ReceiverDetailAddress,
                ReceiverPostCode = eto.ReceiverPostCode,
                ReceiverLat = eto.ReceiverLat,
                ReceiverLng = eto.ReceiverLng
            };

            // Returns whatever the client produces for this request; errors from the call are not
            // handled here.
            return await httpClient.SendHttpClient<SyncPlatformOutboundNoticeRequestDto, SyncPlatformOutboundNoticeResponse>(request);
        }
    }
}
