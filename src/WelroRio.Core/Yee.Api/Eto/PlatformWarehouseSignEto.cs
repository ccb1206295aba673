/*
 * A message for one package signed for or rejected at a warehouse. It holds the operator, time,
 * warehouse, a numeric reject code, and optional dimensions and weight.
 */
using System;
using Yee.Api.Enums;

namespace Yee.Api.Eto
{
    /// <summary>
    /// 平台包裹签收/拒收消息（PlatformType 4 为淘宝，其余走拼多多）
    /// </summary>
    public class PlatformWarehouseSignEto
    {
        public int PlatformType { get; set; }
        /// <summary>
        /// PDDBizActionEnum's only member, SendParcelRejectInbound, is 0, so an unset BizAction
        /// already equals it.
        /// </summary>
        public PDDBizActionEnum BizAction { get; set; }
        public string ExpressNo { get; set; }
        public DateTime ExecuteTime { get; set; }
        public string ExecuteUser { get; set; }
        public string ExecuteUserId { get; set; }
        public long WarehouseId { get; set; }
        public int RejectCode { get; set; }
        public int? Length { get; set; }
        public int? Width { get; set; }
        public int? Height { get; set; }
        public int? Weight { get; set; }
    }
}
