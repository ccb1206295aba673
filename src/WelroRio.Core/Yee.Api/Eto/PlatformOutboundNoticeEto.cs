/*
 * Describes one platform outbound notice that merges several packages. It holds order and buyer
 * codes, a station, lists of logistics order codes and mail details, and the receiver's full
 * address and coordinates.
 */
using System.Collections.Generic;

namespace Yee.Api.Eto
{
    /// <summary>
    /// 平台出库通知（合包）消息
    /// </summary>
    public class PlatformOutboundNoticeEto
    {
        public int PlatformType { get; set; }
        public string OrderCode { get; set; }
        public int ShippingType { get; set; }
        public string BuyerCode { get; set; }
        /// <summary>
        /// Named DelieryType as written; code that reads it must use that spelling.
        /// </summary>
        public int DelieryType { get; set; }
        public string StationCode { get; set; }
        public List<string> LogisticsOrderCodes { get; set; }
        public List<string> MailDetails { get; set; }
        public string ReceiverName { get; set; }
        public string ReceiverTelePhone { get; set; }
        public string ReceiverCountry { get; set; }
        public string ReceiverProvince { get; set; }
        public string ReceiverCity { get; set; }
        public string ReceiverDistrict { get; set; }
        public string ReceiverTown { get; set; }
        /// <summary>
        /// District and street ids are nullable longs, kept alongside the district and town
        /// strings.
        /// </summary>
        public long? ReceiverDistrictId { get; set; }
        public long? ReceiverStreetId { get; set; }
        public string ReceiverDetailAddress { get; set; }
        public string ReceiverPostCode { get; set; }
        public string ReceiverLat { get; set; }
        public string ReceiverLng { get; set; }
    }
}
