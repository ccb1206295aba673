/*
 * Names every exchange and queue the consumers use, grouped as one nested static class per
 * consumer, with exchanges shared by area: Finance, Express, EndParcel, Warehouse, Pop and
 * Pop.Delayed. Consumers on one exchange are told apart only by their queue string. Where a class
 * defines RoutingKey it is the same string as Queue, and where it does not, the tests publish with
 * Queue as the routing key; either way the routing key a publisher uses equals the queue name.
 * Changing any string here changes which broker object a consumer or publisher uses, so both sides
 * must move together.
 */
namespace Yee.Api
{
    /// <summary>
    /// RabbitMQ 交换机、队列、路由键常量（每个消费者独占一个队列）
    /// 延迟交换机（x-delayed-message）不与直连交换机同名
    /// </summary>
    public static class RabbitMqExchangeAndKeyConst
    {
        /// <summary>
        /// Finance area: this class, FinanceService and GenerateCabintCarInvoiceDetails share one
        /// exchange and none of them defines RoutingKey, so publishers route by the Queue string.
        /// </summary>
        public static class CreateFeeService
        {
            /// <summary>
            /// The same exchange string is repeated per class rather than shared, so renaming an
            /// exchange means editing every class in its area.
            /// </summary>
            public const string Exchange = "Galrenex.Finance.Exchange";
            public const string Queue = "Galrenex.Finance.CreateFeeService";
        }

        public static class FinanceService
        {
            public const string Exchange = "Galrenex.Finance.Exchange";
            /// <summary>
            /// The consumer test expects this queue to reach the finance back end, while
            /// CreateFeeService on the same exchange reaches the erp back end.
            /// </summary>
            public const string Queue = "Galrenex.Finance.FinanceService";
        }

        public static class GenerateCabintCarInvoiceDetails
        {
            public const string Exchange = "Galrenex.Finance.Exchange";
            public const string Queue = "Galrenex.Finance.GenerateCabintCarInvoiceDetails";
        }

        /// <summary>
        /// Express area: four consumers share this exchange; only SyncPackageSignRecords defines a
        /// RoutingKey.
        /// </summary>
        public static class ExpressGenerateCodDetail
        {
            public const string Exchange = "Galrenex.Express.Exchange";
            /// <summary>
            /// The test publishes a JSON array of one id string to this queue and expects it under
            /// Ids at the back end.
            /// </summary>
            public const string Queue = "Galrenex.Express.GenerateCodDetail";
        }

        public static class LocalBusinessExpressQuotations
        {
            public const string Exchange = "Galrenex.Express.Exchange";
            /// <summary>
            /// As with the COD queue, the message is a JSON array of ids, here forwarded as
            /// ExpressIds.
            /// </summary>
            public const string Queue = "Galrenex.Express.LocalBusinessExpressQuotations";
        }

        public static class SyncBusinessExpressStatus
        {
            public const string Exchange = "Galrenex.Express.Exchange";
            /// <summary>
            /// Carries SyncBusinessExpressStatusEto-shaped JSON; the test publishes with this Queue
            /// string as routing key.
            /// </summary>
            public const string Queue = "Galrenex.Express.SyncBusinessExpressStatus";
        }

        public static class SyncPackageSignRecords
        {
            public const string Exchange = "Galrenex.Express.Exchange";
            public const string Queue = "Galrenex.Express.SyncPackageSignRecords";
            /// <summary>
            /// Defined as Queue instead of a literal, so renaming the queue renames the routing key
            /// with it and the two cannot drift apart.
            /// </summary>
            public const string RoutingKey = Queue;
        }

        /// <summary>
        /// EndParcel area: every class on this exchange except EndParcelSignFailed sets RoutingKey
        /// to its Queue.
        /// </summary>
        public static class SyncEndParcel
        {
            public const string Exchange = "Galrenex.EndParcel.Exchange";
            /// <summary>
            /// The message here is the nested SyncEndParcelEto JSON, parcel and products included.
            /// </summary>
            public const string Queue = "Galrenex.EndParcel.SyncEndParcel";
            public const string RoutingKey = Queue;
        }

        public static class SyncEndParcelRelationship
        {
            public const string Exchange = "Galrenex.EndParcel.Exchange";
            public const string Queue = "Galrenex.EndParcel.SyncEndParcelRelationship";
            public const string RoutingKey = Queue;
        }

        public static class EndParcelStatusCallBack
        {
            public const string Exchange = "Galrenex.EndParcel.Exchange";
            /// <summary>
            /// Queue strings are not built from class names (StatusCallBack here, not
            /// EndParcelStatusCallBack), so look the string up rather than deriving it.
            /// </summary>
            public const string Queue = "Galrenex.EndParcel.StatusCallBack";
            public const string RoutingKey = Queue;
        }

        public static class EndParcelLinehaulStatusCallback
        {
            public const string Exchange = "Galrenex.EndParcel.Exchange";
            public const string Queue = "Galrenex.EndParcel.LinehaulStatusCallback";
            public const string RoutingKey = Queue;
        }

        public static class EndParcelLinehaulCommonExceptionCallback
        {
            public const string Exchange = "Galrenex.EndParcel.Exchange";
            public const string Queue = "Galrenex.EndParcel.LinehaulCommonExceptionCallback";
            public const string RoutingKey = Queue;
        }

        public static class EndParcelMaubhoairlineCallback
        {
            public const string Exchange = "Galrenex.EndParcel.Exchange";
            /// <summary>
            /// The class name and the queue string keep the same spelling; the test finds this
            /// consumer only through these constants.
            /// </summary>
            public const string Queue = "Galrenex.EndParcel.MaubhoairlineCallback";
            public const string RoutingKey = Queue;
        }

        public static class EndParcelGtmsignCallback
        {
            public const string Exchange = "Galrenex.EndParcel.Exchange";
            public const string Queue = "Galrenex.EndParcel.GtmsignCallback";
            public const string RoutingKey = Queue;
        }

        public static class EndParcelLastmileStatusCallback
        {
            public const string Exchange = "Galrenex.EndParcel.Exchange";
            public const string Queue = "Galrenex.EndParcel.LastmileStatusCallback";
            public const string RoutingKey = Queue;
        }

        public static class EndParcelSignFailed
        {
            public const string Exchange = "Galrenex.EndParcel.Exchange";
            /// <summary>
            /// No RoutingKey here; the test publishes with Queue as routing key and a JSON array of
            /// ids, forwarded as SignFailedIds.
            /// </summary>
            public const string Queue = "Galrenex.EndParcel.SignFailed";
        }

        public static class TemuParcelStatusCallBack
        {
            public const string Exchange = "Galrenex.EndParcel.Exchange";
            public const string Queue = "Galrenex.EndParcel.TemuParcelStatusCallBack";
            public const string RoutingKey = Queue;
        }

        /// <summary>
        /// Warehouse area: this is the only class on the Warehouse exchange without RoutingKey, and
        /// its queue drops the Service suffix of the class name.
        /// </summary>
        public static class InWarehouseBoxDistributionService
        {
            public const string Exchange = "Galrenex.Warehouse.Exchange";
            public const string Queue = "Galrenex.Warehouse.InWarehouseBoxDistribution";
        }

        public static class SyncWarehouseToThirdParty
        {
            public const string Exchange = "Galrenex.Warehouse.Exchange";
            public const string Queue = "Galrenex.Warehouse.SyncWarehouseToThirdParty";
            public const string RoutingKey = Queue;
        }

        public static class AsyncTransferLoadGpsTrack
        {
            public const string Exchange = "Galrenex.Warehouse.Exchange";
            /// <summary>
            /// The queue string drops the Async prefix and the Load word order differs from the
            /// class, so the class name alone does not give the queue.
            /// </summary>
            public const string Queue = "Galrenex.Warehouse.TransferLoadGpsTrack";
            public const string RoutingKey = Queue;
        }

        /// <summary>
        /// Pop area: every class from here through MainlineInterfaceRequestRecord uses the Pop
        /// exchange and sets RoutingKey to Queue.
        /// </summary>
        public static class SyncCombinedBagInfo
        {
            public const string Exchange = "Galrenex.Pop.Exchange";
            public const string Queue = "Galrenex.Pop.SyncCombinedBagInfo";
            public const string RoutingKey = Queue;
        }

        public static class SendActionNotice
        {
            public const string Exchange = "Galrenex.Pop.Exchange";
            public const string Queue = "Galrenex.Pop.SendActionNotice";
            public const string RoutingKey = Queue;
        }

        public static class SendPopConsoDereliction
        {
            public const string Exchange = "Galrenex.Pop.Exchange";
            /// <summary>
            /// Class name says ConsoDereliction with a SendPop prefix, while the queue is just
            /// Pop.ConsoDereliction.
            /// </summary>
            public const string Queue = "Galrenex.Pop.ConsoDereliction";
            public const string RoutingKey = Queue;
        }

        public static class SendPopConsoOutbound
        {
            public const string Exchange = "Galrenex.Pop.Exchange";
            public const string Queue = "Galrenex.Pop.ConsoOutbound";
            public const string RoutingKey = Queue;
        }

        public static class SyncReverseNotice
        {
            public const string Exchange = "Galrenex.Pop.Exchange";
            public const string Queue = "Galrenex.Pop.SyncReverseNotice";
            public const string RoutingKey = Queue;
        }

        public static class SendPopTrackNotify
        {
            public const string Exchange = "Galrenex.Pop.Exchange";
            public const string Queue = "Galrenex.Pop.TrackNotify";
            public const string RoutingKey = Queue;
        }

        public static class SyncPopLogisticsTicket
        {
            public const string Exchange = "Galrenex.Pop.Exchange";
            public const string Queue = "Galrenex.Pop.LogisticsTicket";
            /// <summary>
            /// Ticket and ticket-notify queues differ only in their final segment; the consumer
            /// tests send them to different back ends and paths.
            /// </summary>
            public const string RoutingKey = Queue;
        }

        public static class SyncPopLogisticsTicketNotify
        {
            public const string Exchange = "Galrenex.Pop.Exchange";
            public const string Queue = "Galrenex.Pop.LogisticsTicketNotify";
            public const string RoutingKey = Queue;
        }

        public static class SyncPopDeleteNotify
        {
            public const string Exchange = "Galrenex.Pop.Exchange";
            public const string Queue = "Galrenex.Pop.DeleteNotify";
            public const string RoutingKey = Queue;
        }

        public static class PopBackgroundProcessingTask
        {
            public const string Exchange = "Galrenex.Pop.Exchange";
            public const string Queue = "Galrenex.Pop.BackgroundProcessingTask";
            public const string RoutingKey = Queue;
        }

        public static class MainlinePopInterfaceRequestRecord
        {
            public const string Exchange = "Galrenex.Pop.Exchange";
            /// <summary>
            /// The three request-record queues here are consumed separately but the tests expect
            /// all three to end at the same back-end path.
            /// </summary>
            public const string Queue = "Galrenex.Pop.MainlinePopInterfaceRequestRecord";
            public const string RoutingKey = Queue;
        }

        public static class MainlinePopTrackRequestRecord
        {
            public const string Exchange = "Galrenex.Pop.Exchange";
            public const string Queue = "Galrenex.Pop.MainlinePopTrackRequestRecord";
            public const string RoutingKey = Queue;
        }

        public static class MainlineInterfaceRequestRecord
        {
            public const string Exchange = "Galrenex.Pop.Exchange";
            public const string Queue = "Galrenex.Pop.MainlineInterfaceRequestRecord";
            /// <summary>
            /// Lives on the Pop exchange even though its name has no Pop in it.
            /// </summary>
            public const string RoutingKey = Queue;
        }

        /// <summary>
        /// Delayed area: this class and the four after it publish to the Pop.Delayed exchange and
        /// their queues carry a Delayed segment; no constant here holds a delay value.
        /// </summary>
        public static class SendPopConsoInbound
        {
            public const string Exchange = "Galrenex.Pop.Delayed.Exchange";
            public const string Queue = "Galrenex.Pop.Delayed.ConsoInbound";
            public const string RoutingKey = Queue;
        }

        public static class SendPlatformBeginPick
        {
            public const string Exchange = "Galrenex.Pop.Delayed.Exchange";
            public const string Queue = "Galrenex.Pop.Delayed.PlatformBeginPick";
            public const string RoutingKey = Queue;
        }

        public static class SendPlatformOutboundApply
        {
            public const string Exchange = "Galrenex.Pop.Delayed.Exchange";
            public const string Queue = "Galrenex.Pop.Delayed.PlatformOutboundApply";
            public const string RoutingKey = Queue;
        }

        public static class SendPlatformWarehouseArrive
        {
            public const string Exchange = "Galrenex.Pop.Delayed.Exchange";
            public const string Queue = "Galrenex.Pop.Delayed.PlatformWarehouseArrive";
            public const string RoutingKey = Queue;
        }

        public static class PopAutoMakeUpExceptionTask
        {
            public const string Exchange = "Galrenex.Pop.Delayed.Exchange";
            /// <summary>
            /// The queue string drops the Pop prefix of the class name, keeping only
            /// AutoMakeUpExceptionTask after the Delayed segment.
            /// </summary>
            public const string Queue = "Galrenex.Pop.Delayed.AutoMakeUpExceptionTask";
            public const string RoutingKey = Queue;
        }
    }
}
