/*
 * Holds the last-mile sign callback payload that EndParcelGtmssignCallbackApi fills and sends.
 * Every string field starts as an empty string, so any field the caller leaves unset still has a
 * value. A null assigned by the caller replaces that default. Only the order-code list and
 * DeliveryTime start without a value.
 */
using System;
using System.Collections.Generic;

namespace WelroRio.Core.Api
{
    public class LastmileGtmssignCallbackDto: SecureRequest
    {
        /// <summary>
        /// This is a get-only property set once per instance, unlike the expression-bodied paths
        /// elsewhere. Its path also has a different prefix from the "api/" endpoints.
        /// </summary>
        public override string ApiPath { get; } = "Galrenex/Lastmile/LastmileGtmsignCallback";
        /// <summary>
        /// No default is set, so the list stays null unless assigned. The callback API always sets
        /// one entry.
        /// </summary>
        public List<LogisticsOrderCodeDto> LogisticsOrderCodes { get; set; }
        /// <summary>
        /// DeliveryTime is nullable, so a missing time stays null instead of defaulting to
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? DeliveryTime { get; set; } 
        public string TransportType { get; set; } = string.Empty;
        public string OperatorContact { get; set; } = string.Empty;
        public string OpLocation { get; set; } = string.Empty;
        /// <summary>
        /// OpCode holds the numeric operation code as a decimal string.
        /// </summary>
        public string OpCode { get; set; } = string.Empty;
        public string OpRemark { get; set; } = string.Empty;
        public string ImgUrl { get; set; } = string.Empty;
        public string LocationType { get; set; } = string.Empty;
        public string SiteCode { get; set; } = string.Empty;
        public string SiteName { get; set; } = string.Empty;
        public string AdministrationCode { get; set; } = string.Empty;
        public string ActualCodCurrency { get; set; } = string.Empty;
        public string SignatureWay { get; set; } = string.Empty;
        public string CompanyId { get; set; } = string.Empty;
        public string IsResetAccount { get; set; } = string.Empty;
        public string CompanyName { get; set; } = string.Empty;
        public string IntAddressesCode { get; set; } = string.Empty;
        /// <summary>
        /// SignatureWayCode and PickupTypeCode receive three-digit zero-padded strings, or null,
        /// from the callback API.
        /// </summary>
        public string SignatureWayCode { get; set; } = string.Empty;
        public string PickupTypeCode { get; set; } = string.Empty;
        public string DeliveryCity { get; set; } = string.Empty;
        public string DriverId { get; set; } = string.Empty;
        public string DriverName { get; set; } = string.Empty;
        public string ReceiverLongitude { get; set; } = string.Empty;
        public string ReceiverLatitude { get; set; } = string.Empty;
        public string DriverLongitude { get; set; } = string.Empty;
        public string DriverLatitude { get; set; } = string.Empty;
        /// <summary>
        /// The callback API always sets FromSystem to "ERP".
        /// </summary>
        public string FromSystem { get; set; } = string.Empty;
        public string DeliveryType { get; set; } = string.Empty;
        public string SignImgUrl { get; set; } = string.Empty;
        public string OuterOrderCode { get; set; } = string.Empty;
    }
}
