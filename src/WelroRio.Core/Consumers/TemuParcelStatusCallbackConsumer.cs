/*
 * Reads parcel-status callback messages and forwards each string to the injected API. A false
 * Success is reported as a yellow warning with Msg and Code, and the handler then returns
 * normally. A true Success prints and logs Msg in green. Any exception is logged with this type's
 * name and the raw message, then rethrown, and a finally block resets the console colour.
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
    /// TEMU包裹状态回写
    /// </summary>
    public class TemuParcelStatusCallbackConsumer : BaseMessageConsumer<string>
    {
        private readonly AbstractMessageApi<TemuParcelStatusResponse> _message;

        /// <summary>
        /// The base receives this queue's exchange, queue and routing key constants, then the
        /// logger and options, then false.
        /// </summary>
        public TemuParcelStatusCallbackConsumer(IOptions<RabbitMQAppSettings> options, ILogger<TemuParcelStatusCallbackConsumer> logger, AbstractMessageApi<TemuParcelStatusResponse> message)
            : base(RabbitMqExchangeAndKeyConst.TemuParcelStatusCallBack.Exchange, RabbitMqExchangeAndKeyConst.TemuParcelStatusCallBack.Queue, RabbitMqExchangeAndKeyConst.TemuParcelStatusCallBack.RoutingKey, logger, options, false)
        {
            _message = message;
        }

        protected override async Task HandleMessageAsync(string message)
        {
            try
            {
                Console.WriteLine(message);
                _logger.LogInformation("TEMU包裹状态回写{0}", message);
                var result = await _message.SendMessageAsync(message);
                // Only exceptions propagate from this handler. A response with Success false ends
                // in the warning branch below and does not surface as a failure.
                if (!result.Success)
                {
                    Console.ForegroundColor = ConsoleColor.Yellow;
                    var warnMessage =
                        $"{typeof(TemuParcelStatusCallbackConsumer)}消费返回提示:({result.Msg}/{result.Code})";
                    Console.WriteLine(warnMessage);
                    _logger.LogWarning(warnMessage);
                    return;
                }

                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine("【{0}】", result.Msg);
                _logger.LogInformation("【{0}】", result.Msg);
            }
            catch (Exception ex)
            {
                string errorMessage =
                    $"{typeof(TemuParcelStatusCallbackConsumer)}消费异常:({ex.Message}/{ex.InnerException}/【{message}】)";
                _logger.LogError(errorMessage);
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine(errorMessage);
                throw;
            }
            finally
            {
                // This runs on the success, warning and rethrow paths alike, so the colour chosen
                // in any of them is reset before the next message.
                Console.ForegroundColor = ConsoleColor.White;
                Console.WriteLine();
            }
        }
    }
}
