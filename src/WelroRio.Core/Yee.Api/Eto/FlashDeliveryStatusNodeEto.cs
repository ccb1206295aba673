/*
 * Records one status node for an external delivery number, with the node type as a raw int and a
 * creation time. An optional value object holds a string value and a deliverer name.
 */
using System;

namespace Yee.Api.Eto
{
    /// <summary>
    /// 外部快递状态节点消息
    /// </summary>
    public class FlashDeliveryStatusNodeEto
    {
        public string FlashDeliveryNO { get; set; }
        public int StatusNodeType { get; set; }
        public FlashDeliveryStatusNodeValueObjectEto StatusNodeValue { get; set; }
        public DateTime CreatedOn { get; set; }
    }

    public class FlashDeliveryStatusNodeValueObjectEto
    {
        public string ValueString { get; set; }
        public string DeliverName { get; set; }
    }
}
