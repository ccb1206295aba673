/*
 * Groups status changes for several end parcels into one message. Each item gives an order number,
 * an order type and a target status as a raw int, and a single Success flag covers the whole list.
 */
using System.Collections.Generic;

namespace Yee.Api.Eto
{
    /// <summary>
    /// 末端包裹单据状态回传消息
    /// </summary>
    public class EndParcelStatusCallBackEto
    {
        public List<EndParcelStatusCallBackItemEto> Items { get; set; }
        public bool Success { get; set; }
    }

    public class EndParcelStatusCallBackItemEto
    {
        public string OrderNumber { get; set; }
        public string OrderType { get; set; }
        public int ToStatus { get; set; }
    }
}
