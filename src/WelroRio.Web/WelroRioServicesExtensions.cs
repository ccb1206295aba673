/*
 * Binds the RabbitMQAppSettings section and registers the shared HTTP clients and the consumer
 * monitor as singletons. It then pairs each message type with a singleton
 * AbstractMessageApi<TResponse> implementation and a hosted consumer service. Nothing is resolved
 * here; the container builds these objects only after Build. This is why, within a pair, the API
 * line and the consumer line can come in either order. Hosted consumers are started by the host
 * when the application runs, in the order they are registered below.
 */
using WelroRio.Core;
using WelroRio.Core.Api;
using WelroRio.Core.Consumers;
using WelroRio.Web.HangfireTasks;

namespace WelroRio.Web
{
    public static class WelroRioServicesExtensions
    {
        /// <summary>
        /// Returns the same collection so that further registrations can be chained. It has to be
        /// called before the builder is built, or none of these services exist.
        /// </summary>
        public static IServiceCollection AddConsumerServices(this IServiceCollection services, IConfiguration configuration)
        {
            // Binds the options by section name. Keys missing from configuration leave the
            // matching RabbitMQAppSettings properties at their defaults rather than failing here.
            services.Configure<RabbitMQAppSettings>(configuration.GetSection("RabbitMQAppSettings"));
            // Each HTTP client is a single instance for the whole application lifetime, shared by
            // every service that depends on it.
            services.AddSingleton<SecureHttpClient>();
            services.AddSingleton<SynotiaHttpClient>();
            services.AddSingleton<FinanceHttpClient>();
            // There is one monitor instance for the application, so any consumer or task that
            // takes it as a dependency sees the same state.
            services.AddSingleton<RabbitMQConsumerMonitor>();
            services.AddHostedService<POSMessageConsumer>();
            // The service key is the closed generic type, so each response type must map to a
            // single implementation. Registering a second implementation for the same TResponse
            // would make the later one the one resolved.
            services.AddSingleton<AbstractMessageApi<POSMessageResponse>, DealPOSMessageApi>();

            // The flash delivery message type has two hosted consumers, and both are registered
            // next to one shared API singleton.
            services.AddHostedService<FlashDeliveryMessageConsumer>();
            services.AddHostedService<FlashDeliveryMessageConsumer_Old>();
            // This single DealFlashDeliveryMessageApi instance serves whichever of the two flash
            // delivery consumers depend on it.
            services.AddSingleton<AbstractMessageApi<FlashDeliveryMessageResponse>, DealFlashDeliveryMessageApi>();

            services.AddHostedService<FeeServiceMessageConsumer>();
            services.AddSingleton<AbstractMessageApi<FeeServiceMessageResponse>, DealFeeServiceMessageApi>();

             // From here on, each block registers the API singleton and the hosted consumer for
             // one message type. Adding a new message type means adding both lines; a consumer
             // whose API dependency is missing fails when the host resolves it.
             services.AddHostedService<FinanceServiceMessageConsumer>();
             services.AddSingleton<AbstractMessageApi<FinanceServiceMessageResponse>, DealFinanceServiceMessageApi>();

             services.AddSingleton<AbstractMessageApi<SyncEndParcelResponse>, SyncEndParcelApi>();
             services.AddHostedService<SyncEndParcelConsumer>();

             services.AddSingleton<AbstractMessageApi<SyncEndParcelRelationshipResponse>, SyncEndParcelRelationshipApi>();
             services.AddHostedService<SyncEndParcelRelationshipConsumer>();

             services.AddSingleton<AbstractMessageApi<SynotiaStatusResponse>, EndParcelStatusCallbackApi>();
             services.AddHostedService<EndParcelStatusCallbackConsumer>();

             services.AddSingleton<AbstractMessageApi<SynotiaMaubhoairlineResponse>, EndParcelMaubhoairlineCallbackApi>();
             services.AddHostedService<EndParcelMaubhoairlineCallbackConsumer>();

             services.AddSingleton<AbstractMessageApi<SynotiaCommonExceptionResponse>, EndParcelCommonExceptionCallbackApi>();
             services.AddHostedService<EndParcelCommonExceptionCallbackConsumer>();

             // Here, and in the next pair, the consumer is registered before its API. This has no
             // effect on resolution, because both are resolved only after Build.
             services.AddHostedService<EndParcelGtmssignCallbackConsumer>();
             services.AddSingleton<AbstractMessageApi<SynotiaGtmssignResponse>, EndParcelGtmssignCallbackApi>();
             services.AddHostedService<EndParcelLogisStatusCallbackConsumer>();
             services.AddSingleton<AbstractMessageApi<SynotiaLogisStatusResponse>, EndParcelLogisStatusCallbackApi>();

             services.AddSingleton<AbstractMessageApi<SyncSignPackageResponse>,  SyncSignPackageApi>();
             services.AddHostedService<SyncSignPackageConsumer>();

             services.AddSingleton<AbstractMessageApi<GenerateCodDetailResponse>, ExpressGenerateCodDetailApi>();
             services.AddHostedService<ExpressGenerateCodDetailConsumer>();

             // This response type is nested inside the API class itself, unlike most of the other
             // pairs, where the response type stands on its own.
             services.AddSingleton<AbstractMessageApi<GenerateCabintCarInvoiceApi.CabintCarInvoiceDetailResponse>, GenerateCabintCarInvoiceApi>();
             services.AddHostedService<GenerateCabintCarInvoiceConsumer>();

             services.AddSingleton<AbstractMessageApi<InWareBoxDistributionApi.InWareBoxDistributionResponse>, InWareBoxDistributionApi>();
             services.AddHostedService<InWareBoxDistributionConsumer>();

             services.AddSingleton<AbstractMessageApi<EndParcelSignFailedApi.EndParcelSignFailedResponse>, EndParcelSignFailedApi>();
             services.AddHostedService<EndParcelSignFailedConsumer>();

             // Callback consumers such as this one run as hosted services alongside all the
             // others. They all live in one process and share its singletons.
             services.AddSingleton<AbstractMessageApi<EndParcelCallBackResponse>, EndParcelCallBackApi>();
             services.AddHostedService<EndParcelCallBackConsumer>();
             
             services.AddSingleton<AbstractMessageApi<TemuParcelStatusResponse>, TemuParcelStatusCallbackApi>();
             services.AddHostedService<TemuParcelStatusCallbackConsumer>();
             
             services.AddSingleton<AbstractMessageApi<SyncWarehouseResponse>, SyncWarehouseApi>();
             services.AddHostedService<SyncWarehouseConsumer>();
             
             services.AddSingleton<AbstractMessageApi<ExpressQuotationsResponse>, ExpressQuotationsApi>();
             services.AddHostedService<ExpressQuotationsConsumer>();
            
             services.AddSingleton<AbstractMessageApi<SyncLoadGpsTrackResponse>, SyncTransferLoadGpsTrackApi>();
             services.AddHostedService<SyncTransferLoadGpsTrackConsumer>();
            
             services.AddSingleton<AbstractMessageApi<SyncPlatformOutboundNoticeResponse>, SyncPlatformOutboundNoticeApi>();
             services.AddHostedService<SyncPlatformOutboundNoticeConsumer>();
             
             services.AddSingleton<AbstractMessageApi<SyncWarehouseSignResponse>, SyncPlatformWarehouseSignApi>();
             services.AddHostedService<SyncPlatformWarehouseSignConsumer>();
            
             services.AddSingleton<AbstractMessageApi<SyncDerelictionResponse>, SyncPlatformDerelictionApi>();
             services.AddHostedService<SyncPlatformDerelictionConsumer>();
            
             services.AddSingleton<AbstractMessageApi<SyncWarehouseInboundResponse>, SyncPlatformWarehouseInboundApi>();
             services.AddHostedService<SyncPlatformWarehouseInboundConsumer>();
            
             // The PDD-related registrations that follow each use a distinct response type, which
             // keeps their AbstractMessageApi registrations from replacing one another.
             services.AddSingleton<AbstractMessageApi<SyncPDDOutboundResponse>, SyncPDDOutboundApi>();
             services.AddHostedService<SyncPDDOutboundConsumer>();
            
             services.AddSingleton<AbstractMessageApi<SyncReverseNoticeResponse>, SyncReverseNoticeApi>();
             services.AddHostedService<SyncReverseNoticeConsumer>();
            
             services.AddSingleton<AbstractMessageApi<SyncPDDTrackNotifyResponse>, SyncPDDTrackNotifyApi>();
             services.AddHostedService<SyncPDDTrackNotifyConsumer>();

             services.AddSingleton<AbstractMessageApi<SyncLogisticsTicketResponse>, SyncPDDTicketGetApi>();
             services.AddHostedService<SyncPDDTicketGetConsumer>();

             services.AddSingleton<AbstractMessageApi<SyncPDDTicketNoticeResponse>, SyncPDDTicketNoticeApi>();
             services.AddHostedService<SyncPDDTicketNoticeConsumer>();

             services.AddSingleton<AbstractMessageApi<SyncPDDDeleteNotifyResponse>, SyncPDDDeleteNotifyApi>();
             services.AddHostedService<SyncPDDDeleteNotifyConsumer>();

             services.AddSingleton<AbstractMessageApi<PopProcessingTaskResponse>, PopProcessingTaskApi>();
             services.AddHostedService<PopProcessingTaskConsumer>();

             services.AddSingleton<AbstractMessageApi<PopAutoMakeUpTaskResponse>, PopAutoMakeUpTaskApi>();
             services.AddHostedService<PopAutoMakeUpTaskConsumer>();

             // The three log-sync pairs use three different response types, so each consumer is
             // matched to its own API.
             services.AddSingleton<AbstractMessageApi<MainlinePopInterfaceResponse>, SyncPopInterfaceLogApi>();
             services.AddHostedService<SyncPopInterfaceLogConsumer>();

             services.AddSingleton<AbstractMessageApi<MainlinePopTrackResponse>, SyncPopTrackLogApi>();
             services.AddHostedService<SyncPopTrackLogConsumer>();

             services.AddSingleton<AbstractMessageApi<MainlineInterfaceResponse>, SyncInterfaceLogApi>();
             services.AddHostedService<SyncInterfaceLogConsumer>();

             services.AddSingleton<AbstractMessageApi<SyncPlatformBeginPickResponse>, SyncPlatformBeginPickApi>();
             services.AddHostedService<SyncPlatformBeginPickConsumer>();

             services.AddSingleton<AbstractMessageApi<SyncPlatformOutboundApplyResponse>, SyncPlatformOutboundApplyApi>();
             services.AddHostedService<SyncPlatformOutboundApplyConsumer>();

             services.AddSingleton<AbstractMessageApi<SyncPlatformWarehouseArriveResponse>, SyncPlatformWarehouseArriveApi>();
             services.AddHostedService<SyncPlatformWarehouseArriveConsumer>();

             // This is the last pair. Hosted services start in registration order, so this
             // consumer starts after all the ones above.
             services.AddSingleton<AbstractMessageApi<SyncExpressStatusResponse>, SyncExpressStatusApi>();
             services.AddHostedService<SyncExpressStatusConsumer>();

             return services;
        }
    }
}
