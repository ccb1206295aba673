/*
 * Reads string messages from the POS queue and relays each one, along with the configured customer
 * code, to the POS message API. HandleMessageAsync echoes the message to the console and the log.
 * It treats any Status other than 200 as a failure by throwing with the response Message. Every
 * exception is logged and then rethrown, and a finally block resets the console colour after each
 * outcome.
 */
using System;
using System.Threading.Tasks;
using RabbitMQConsumer.Core;
using WelroRio.Core.Api;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace WelroRio.Core.Consumers
{
    /// <summary>
    /// POS消息消费
    /// </summary>
    public sealed class POSMessageConsumer : BaseMessageConsumer<string>
    {
        private readonly AbstractMessageApi<POSMessageResponse> _dealPOSMessageApi;
        public POSMessageConsumer(IOptions<RabbitMQAppSettings> options,
            ILogger<POSMessageConsumer> logger, 
            AbstractMessageApi<POSMessageResponse> dealPOSMessageApi)
            : base(RabbitMQExchangeConsts.POSConsts.Exchange, RabbitMQExchangeConsts.POSConsts.QueueName, RabbitMQExchangeConsts.POSConsts.RoutingKey, logger, options)
        {
            _dealPOSMessageApi = dealPOSMessageApi;
        }

        protected override async Task HandleMessageAsync(string message)
        {
            try
            {
                Console.WriteLine(message);
                _logger.LogInformation(message);
                // The customer code comes from the shared RabbitMQ settings, so every message on
                // this queue is sent with the same code.
                var result = await _dealPOSMessageApi.SendMessageAsync(message,_options.Value.customerCode);
                if (result.Status != 200)
                {
                    throw new Exception(result.Message);
                }
                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine("【" + result.Message + "】");
            }
            catch (Exception ex)
            {
                string errorMessage = $"{typeof(POSMessageConsumer)}消费异常:({ex.Message}/{ex.InnerException}/【{message}】)";
                _logger.LogError(errorMessage);
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine(errorMessage);
                // A bare throw rethrows with the original stack trace, so the base consumer still
                // sees the failure after it has been logged here.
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
