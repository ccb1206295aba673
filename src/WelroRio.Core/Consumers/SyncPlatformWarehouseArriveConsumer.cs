/*
 * Reads warehouse-arrive messages and forwards each string unchanged to the injected API. If
 * Success is false, the handler writes a yellow warning built from Msg and Code to the console and
 * the log, then returns normally. A successful result prints and logs Msg in green. Exceptions are
 * logged with this type's name and the original message text, then rethrown.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;
using System.Threading.Tasks;
using WelroRio.Core.Api;
using Yee.Api;

namespace WelroRio.Core.Consumers
{
    /// <summary>
    /// PDD包裹入库消费
    /// </summary>
    public class SyncPlatformWarehouseArriveConsumer : BaseMessageConsumer<string>
    {
        private readonly AbstractMessageApi<SyncPlatformWarehouseArriveResponse> _message;

        /// <summary>
        /// The base receives this queue's exchange, queue and routing key constants, then the
        /// logger and options, then true, as the begin-pick and outbound-apply consumers do.
        /// </summary>
        public SyncPlatformWarehouseArriveConsumer(ILogger<SyncPlatformWarehouseArriveConsumer> logger, AbstractMessageApi<SyncPlatformWarehouseArriveResponse> messageApi, IOptions<RabbitMQAppSettings> options)
            : base(RabbitMqExchangeAndKeyConst.SendPlatformWarehouseArrive.Exchange, RabbitMqExchangeAndKeyConst.SendPlatformWarehouseArrive.Queue, RabbitMqExchangeAndKeyConst.SendPlatformWarehouseArrive.RoutingKey, logger, options, true)
        {
            _message = messageApi;
        }

        protected override async Task HandleMessageAsync(string message)
        {
            try
            {
                Console.WriteLine(message);
                _logger.LogInformation("同步PDD包裹入库{0}", message);
                // If the API returns null, reading Success throws, and that exception takes the
                // catch path below.
                var result = await _message.SendMessageAsync(message);
                if (!result.Success)
                {
                    Console.ForegroundColor = ConsoleColor.Yellow;
                    var warnMessage =
                        $"{typeof(SyncPlatformWarehouseArriveConsumer)}消费返回提示:({result.Msg}/{result.Code})";
                    Console.WriteLine(warnMessage);
                    _logger.LogWarning(warnMessage);
                    // Returning here ends the handler without an exception. The yellow colour set
                    // above is still reset by the finally block.
                    return;
                }

                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine("【{0}】", result.Msg);
                _logger.LogInformation("【{0}】", result.Msg);
            }
            catch (Exception ex)
            {
                string errorMessage =
                    $"{typeof(SyncPlatformWarehouseArriveConsumer)}消费异常:({ex.Message}/{ex.InnerException}/【{message}】)";
                _logger.LogError(errorMessage);
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine(errorMessage);
                throw;
            }
            finally
            {
                Console.ForegroundColor = ConsoleColor.White;
                Console.WriteLine();
            }
        }
    }
}
