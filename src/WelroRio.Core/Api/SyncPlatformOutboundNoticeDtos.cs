/*
 * Defines the request body for the combined-bag outbound notice and the shape of its reply. The
 * request inherits from SecureRequest and supplies its endpoint through ApiPath. The response is a
 * plain property bag with error codes, messages and an IsError flag.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace WelroRio.Core.Api
{
    public class SyncPlatformOutboundNoticeRequestDto : SecureRequest
    {
        /// <summary>
        /// This relative endpoint is the one the secure client uses when it sends the request.
        /// </summary>
        public override string ApiPath { get { return "api/SyncCombinedBag"; } }

        public int PlatformType { get; set; }
        public string OrderCode { get; set; }
        public int ShippingType { get; set; }
        public string BuyerCode { get; set; }
        /// <summary>
        /// LogisticsOrderCodes and MailDetails each hold several codes for one notice. Either one
        /// is null when the source message left it out.
        /// </summary>
        [DataMember]
        public List<string> LogisticsOrderCodes { get; set; }
        public int DelieryType { get; set; }
        public string StationCode { get; set; }
        public List<string> MailDetails { get; set; }
        public string ReceiverName { get; set; }
        public string ReceiverTelePhone { get; set; }
        public string ReceiverCountry { get; set; }
        [DataMember]
        public string? ReceiverProvince { get; set; }
        public string? ReceiverCity { get; set; }
        public string? ReceiverDistrict { get; set; }
        public string? ReceiverTown { get; set; }
        /// <summary>
        /// The region identifiers are nullable longs, so an absent id stays null instead of
        /// becoming zero.
        /// </summary>
        public long? ReceiverDistrictId { get; set; }
        public long? ReceiverStreetId { get; set; }
        public string? ReceiverDetailAddress { get; set; }
        public string? ReceiverPostCode { get; set; }
        public string? ReceiverLat { get; set; }
        public string? ReceiverLng { get; set; }
    }

    public class SyncPlatformOutboundNoticeResponse
    {
        public string? Message { get; set; }
        public string? ErrCode { get; set; }
        public string? ErrMsg { get; set; }
        public string? SubErrCode { get; set; }
        public string? SubErrMsg { get; set; }
        public string? YeeForbiddenFields { get; set; }
        public string? Body { get; set; }
        public string? ReqUrl { get; set; }
        /// <summary>
        /// IsError is a plain bool, so it stays false unless the reply sets it.
        /// </summary>
        public bool IsError { get; set; }
    }
}
