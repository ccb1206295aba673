/*
 * Takes string messages bound through the SendActionNotice exchange, queue and routing key, and
 * hands each one to the injected message API. The constructor passes those constants, the logger
 * and the options to the base consumer. A response with Success false produces a warning built
 * from Msg and Code, and the handler returns normally. Thrown exceptions are logged as errors and
 * rethrown.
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
    /// 平台-仓库签收通知
    /// </summary>
    public class SyncPlatformWarehouseSignConsumer : BaseMessageConsumer<string>
    {
        /// <summary>
        /// Its SendMessageAsync returns a SyncWarehouseSignResponse with Success, Msg and Code.
        /// </summary>
        private readonly AbstractMessageApi<SyncWarehouseSignResponse> _message;

        public SyncPlatformWarehouseSignConsumer(ILogger<SyncPlatformWarehouseSignConsumer> logger, AbstractMessageApi<SyncWarehouseSignResponse> messageApi, IOptions<RabbitMQAppSettings> options) : base(RabbitMqExchangeAndKeyConst.SendActionNotice.Exchange, RabbitMqExchangeAndKeyConst.SendActionNotice.Queue, RabbitMqExchangeAndKeyConst.SendActionNotice.RoutingKey, logger, options)
        {
            _message = messageApi;
        }

        protected override async Task HandleMessageAsync(string message)
        {
            try
            {
                Console.WriteLine(message);
                _logger.LogInformation("平台-仓库签收通知{0}", message);

                // The payload is logged first, so it is on record even if this call throws.
                SyncWarehouseSignResponse result = await _message.SendMessageAsync(message);
                if (!result.Success)
                {
                    Console.ForegroundColor = ConsoleColor.Yellow;
                    string tipMessage = $"{typeof(SyncPlatformWarehouseSignConsumer)}消费返回提示:({result.Msg}/{result.Code})";
                    Console.WriteLine(tipMessage);
                    _logger.LogWarning(tipMessage);
                    // Returning instead of throwing means a rejected response does not raise an
                    // exception from the handler.
                    return;
                }
                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine("【{0}】", result.Msg);
                _logger.LogInformation("【{0}】", result.Msg);
            }
            catch (Exception ex)
            {
                // A null InnerException is interpolated as an empty string, leaving two adjacent
                // slashes in the text.
                string errorMessage = $"{typeof(SyncPlatformWarehouseSignConsumer)}消费异常:({ex.Message}/{ex.InnerException}/【{message}】)";
                _logger.LogError(errorMessage);
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine(errorMessage);
                // Rethrowing after logging passes the failure to the base consumer with its stack
                // trace intact.
                throw;
            }
            finally
            {
                // Resets the color set in the green, yellow or red branch and prints a blank
                // separator.
                Console.ForegroundColor = ConsoleColor.White;
                Console.WriteLine();
            }
        }
    }
}
