/*
 * Holds RabbitMQ exchange, queue and routing-key names as static members for consumers and
 * publishers to share. QueueName and RoutingKey hold the same value, and the empty instance
 * constructor is never needed because every member is static.
 */
namespace RabbitMQConsumer.Core
{
    public class RabbitMQExchangeConsts
    {
        public RabbitMQExchangeConsts()
        {
        }

        public static class POSConsts
        {
            public const string Exchange = "Galrenex.Finance.SellerFees.Exchange";
            public static readonly string QueueName = "Galrenex.StoreManage.Transfer.Order.Stock.Out.Event";
            public static readonly string RoutingKey = "Galrenex.StoreManage.Transfer.Order.Stock.Out.Event";

            public const string FlashDeliveryExchange = "Galrenex.DeliverOrder.Exchange";
            public const string FlashDeliveryUpdateLogisticStatus = "DeliverOrder.UpdateOrderOfLogisticStatus";
        }
    }
}
