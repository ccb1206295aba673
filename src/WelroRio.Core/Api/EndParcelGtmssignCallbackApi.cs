/*
 * Converts a JSON sign-for-delivery message into a last-mile sign callback request and sends it
 * through the injected SynotiaHttpClient. SendMessageAsync deserializes the message and wraps its
 * one order code and op time in a single-element list. It then copies the remaining fields,
 * turning numeric codes into strings, and awaits the client's reply.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using WelroRio.Core.Api;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Yee.Api.Enums.EndParcel;
using Yee.Api.Eto;

namespace WelroRio.Core.Api
{
    /// <summary>
    /// 签收通知回传
    /// </summary>
    public class EndParcelGtmssignCallbackApi: AbstractMessageApi<SynotiaGtmssignResponse>
    {
        private SynotiaHttpClient _client;
        public EndParcelGtmssignCallbackApi(SynotiaHttpClient client)
        {
            _client = client;
        }
        public override async Task<SynotiaGtmssignResponse> SendMessageAsync(string modelString)
        {
            var obj = JsonConvert.DeserializeObject<LastmileGtmssignCallbackEto>(modelString);
            // The request carries a list, but each message fills exactly one entry.
            var requestDto = new LastmileGtmssignCallbackDto
            {
                LogisticsOrderCodes = new List<LogisticsOrderCodeDto>
                {
                    new LogisticsOrderCodeDto
                    {
                        LogisticsOrderCode = obj.LogisticsOrderCode,
                        OpTime = obj.OpTime
                    }
                }
            };
            // The numeric value is sent as a decimal string, so a TransportType of 2 becomes "2".
            requestDto.TransportType = ((int)obj.TransportType).ToString();
            requestDto.OperatorContact = obj.OperatorContact;
            requestDto.OpLocation = obj.OpLocation;
            // OpCode is nullable here, and reading .Value when it is null throws
            // InvalidOperationException.
            requestDto.OpCode = ((int)obj.OpCode.Value).ToString();
            requestDto.OpRemark = obj.OpRemark;
            requestDto.ImgUrl = obj.ImgUrl;
            requestDto.LocationType = obj.LocationType.ToString();
            requestDto.SiteCode = obj.SiteCode;
            requestDto.SiteName = obj.SiteName;
            requestDto.AdministrationCode = obj.AdministrationCode;
            requestDto.ActualCodCurrency = obj.ActualCodCurrency;
            requestDto.SignatureWay = obj.SignatureWay;
            requestDto.CompanyId = obj.CompanyId;
            requestDto.IsResetAccount = obj.IsResetAccount;
            requestDto.CompanyName = obj.CompanyName;
            requestDto.IntAddressesCode = obj.IntAddressesCode;
            // D3 zero-pads to at least three digits, so 7 becomes "007" and 12 becomes "012". A
            // null code stays null and replaces the DTO's empty-string default.
            requestDto.SignatureWayCode = ((int?)obj.SignatureWayCode)?.ToString("D3");
            requestDto.PickupTypeCode = ((int?)obj.PickupTypeCode)?.ToString("D3");
            requestDto.DeliveryCity = obj.DeliveryCity;
            requestDto.DriverId = obj.DriverId;
            requestDto.DriverName = obj.DriverName;
            requestDto.DeliveryTime = obj.DeliveryTime;
            requestDto.ReceiverLongitude = obj.ReceiverLongitude;
            requestDto.ReceiverLatitude = obj.ReceiverLatitude;
            requestDto.DriverLongitude = obj.DriverLongitude;
            requestDto.DriverLatitude = obj.DriverLatitude;
            // Every request from this method is stamped with the fixed source value "ERP".
            requestDto.FromSystem = "ERP";
            // DeliveryType is taken from TransportType, so both fields always carry the same
            // string.
            requestDto.DeliveryType = ((int)obj.TransportType).ToString();
            requestDto.SignImgUrl = obj.SignImgUrl;
            requestDto.OuterOrderCode = obj.OuterOrderCode;
            return await _client.SendHttpClient<LastmileGtmssignCallbackDto, SynotiaGtmssignResponse>(requestDto);
        }
    }
}
