/*
 * A message for one package arriving at a warehouse. It holds the express number, who handled it
 * and when, the source and optional target warehouse, a fail code, a category feature, and
 * optional dimensions and weight.
 */
using System;

namespace Yee.Api.Eto
{
    /// <summary>
    /// 平台包裹入库消息（PlatformType 4 为淘宝，其余走拼多多）
    /// </summary>
    public class PlatformWarehouseInboundEto
    {
        public int PlatformType { get; set; }
        public string ExpressNo { get; set; }
        public DateTime ExecuteTime { get; set; }
        public string ExecuteUser { get; set; }
        public string ExecuteUserId { get; set; }
        public long WarehouseId { get; set; }
        public long? TargetWarehouseId { get; set; }
        public int FailCode { get; set; }
        public string CategoryFeature { get; set; }
        /// <summary>
        /// Nullable ints, so an absent size or weight is null and can be told apart from a measured
        /// 0.
        /// </summary>
        public int? Length { get; set; }
        public int? Width { get; set; }
        public int? Height { get; set; }
        public int? Weight { get; set; }
    }
}
