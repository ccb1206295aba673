/*
 * A batch status message. One Status list and one set of operation details apply to every entry in
 * LogisticsOrderCodes, while each entry keeps its own OpTime and delivery count.
 */
using System;
using System.Collections.Generic;
using Yee.Api.Enums.EndParcel;

namespace Yee.Api.Eto
{
    /// <summary>
    /// 末端物流状态回传消息
    /// </summary>
    public class LastmileParcelStatusCallbackEto
    {
        public List<LogisStatus> Status { get; set; }
        public List<LastmileLogisticsOrderCodeEto> LogisticsOrderCodes { get; set; }
        public TransportType TransportType { get; set; }
        public string OperatorContact { get; set; }
        /// <summary>
        /// A structured country, province and city address, unlike the plain OpLocation string in
        /// the signing message. OpCode here is likewise a string, not the OpCode enum.
        /// </summary>
        public OpAddress OpLocation { get; set; }
        public string OpCode { get; set; }
        public string OpRemark { get; set; }
        public string ImgUrl { get; set; }
        public string TrackingDescription { get; set; }
        public string RelabelTrackingNumber { get; set; }
        public string Operator { get; set; }
        public int LocationType { get; set; }
        public string SignatureWay { get; set; }
        public SignatureWayCode? SignatureWayCode { get; set; }
        public PickupTypeCode? PickupTypeCode { get; set; }
    }

    public class LastmileLogisticsOrderCodeEto
    {
        public string LogisticsOrderCode { get; set; }
        /// <summary>
        /// Nullable; null leaves this order's operation time unset.
        /// </summary>
        public DateTime? OpTime { get; set; }
        /// <summary>
        /// 配送次数
        /// </summary>
        public int? DeliveriedTimes { get; set; }
    }
}
