/*
 * Takes string messages bound through the SendPopConsoInbound exchange, queue and routing key, and
 * hands each one to the injected message API. Its base constructor call carries one extra
 * argument, true. The handler logs the message, sends it and checks Success. A false result gives
 * a yellow warning and a normal return. Exceptions are logged in red and rethrown.
 */
using WelroRio.Core.Api;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Yee.Api;

namespace WelroRio.Core.Consumers
{
    /// <summary>
    /// 同步PDD包裹入库
    /// </summary>
    public class SyncPlatformWarehouseInboundConsumer : BaseMessageConsumer<string>
    {
        /// <summary>
        /// Its SendMessageAsync returns a SyncWarehouseInboundResponse with Success, Msg and Code.
        /// </summary>
        private readonly AbstractMessageApi<SyncWarehouseInboundResponse> _message;

        /// <summary>
        /// The trailing true is passed to the base constructor after the logger and options.
        /// </summary>
        public SyncPlatformWarehouseInboundConsumer(ILogger<SyncPlatformWarehouseInboundConsumer> logger, AbstractMessageApi<SyncWarehouseInboundResponse> messageApi, IOptions<RabbitMQAppSettings> options) : base(RabbitMqExchangeAndKeyConst.SendPopConsoInbound.Exchange, RabbitMqExchangeAndKeyConst.SendPopConsoInbound.Queue, RabbitMqExchangeAndKeyConst.SendPopConsoInbound.RoutingKey, logger, options,true)
        {
            _message = messageApi;
        }

        protected override async Task HandleMessageAsync(string message)
        {
            try
            {
                Console.WriteLine(message);
                _logger.LogInformation("同步PDD包裹入库{0}", message);

                // Any exception from this await, including a failed send, is handled by the catch
                // below.
                SyncWarehouseInboundResponse result = await _message.SendMessageAsync(message);
                if (!result.Success)
                {
                    Console.ForegroundColor = ConsoleColor.Yellow;
                    string tipMessage = $"{typeof(SyncPlatformWarehouseInboundConsumer)}消费返回提示:({result.Msg}/{result.Code})";
                    Console.WriteLine(tipMessage);
                    _logger.LogWarning(tipMessage);
                    // Ends the handler without an exception, so an unsuccessful response does not
                    // fail the message from the base consumer's side.
                    return;
                }
                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine("【{0}】", result.Msg);
                _logger.LogInformation("【{0}】", result.Msg);
            }
            catch (Exception ex)
            {
                // The raw message is bracketed at the end of the error line so the failing payload
                // stays attached to the error.
                string errorMessage = $"{typeof(SyncPlatformWarehouseInboundConsumer)}消费异常:({ex.Message}/{ex.InnerException}/【{message}】)";
                _logger.LogError(errorMessage);
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine(errorMessage);
                // Plain throw keeps the original stack trace for the base consumer.
                throw;
            }
            finally
            {
                // Restores white console text and a blank line in every outcome, including the
                // rethrow.
                Console.ForegroundColor = ConsoleColor.White;
                Console.WriteLine();
            }
        }
    }
}
