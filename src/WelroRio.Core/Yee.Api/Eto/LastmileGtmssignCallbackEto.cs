/*
 * A flat message for one end-of-line signing event on a logistics order. It carries the operation
 * time and location, site and company details, signature and pickup codes, driver identity and
 * position, and image URLs.
 */
using System;
using Yee.Api.Enums.EndParcel;

namespace Yee.Api.Eto
{
    /// <summary>
    /// 末端签收回传消息
    /// </summary>
    public class LastmileGtmssignCallbackEto
    {
        public string LogisticsOrderCode { get; set; }
        /// <summary>
        /// Nullable, so a missing operation time stays null rather than DateTime.MinValue.
        /// </summary>
        public DateTime? OpTime { get; set; }
        /// <summary>
        /// A non-nullable enum: left unset it is 0, which is none of the declared values 100, 110
        /// or 200.
        /// </summary>
        public TransportType TransportType { get; set; }
        public string OperatorContact { get; set; }
        public string OpLocation { get; set; }
        public OpCode? OpCode { get; set; }
        public string OpRemark { get; set; }
        public string ImgUrl { get; set; }
        public int LocationType { get; set; }
        public string SiteCode { get; set; }
        public string SiteName { get; set; }
        public string AdministrationCode { get; set; }
        public string ActualCodCurrency { get; set; }
        public string SignatureWay { get; set; }
        public string CompanyId { get; set; }
        /// <summary>
        /// A string rather than a bool, so it holds whatever text the producer writes.
        /// </summary>
        public string IsResetAccount { get; set; }
        public string CompanyName { get; set; }
        public string IntAddressesCode { get; set; }
        public SignatureWayCode? SignatureWayCode { get; set; }
        public PickupTypeCode? PickupTypeCode { get; set; }
        public string DeliveryCity { get; set; }
        public string DriverId { get; set; }
        public string DriverName { get; set; }
        public DateTime? DeliveryTime { get; set; }
        /// <summary>
        /// Receiver and driver coordinates are kept as strings, so this type does no parsing or
        /// range check on them.
        /// </summary>
        public string ReceiverLongitude { get; set; }
        public string ReceiverLatitude { get; set; }
        public string DriverLongitude { get; set; }
        public string DriverLatitude { get; set; }
        public string SignImgUrl { get; set; }
        public string OuterOrderCode { get; set; }
    }
}
