/*
 * Reads express-status messages and forwards each string to the injected status API. An IsError
 * response is only reported, unlike in the consumers that throw. The handler prints a yellow
 * warning with Message, ErrCode and ErrMsg, logs it at warning level and returns normally. Only
 * exceptions raised while handling the message reach the catch, which logs them and rethrows.
 */
using System;
using RabbitMQConsumer.Core;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System.Threading.Tasks;
using WelroRio.Core.Api;
using Yee.Api;

namespace WelroRio.Core.Consumers
{
    /// <summary>
    /// Model推送状态
    /// </summary>
    public sealed class SyncExpressStatusConsumer : BaseMessageConsumer<string>
    {
        private readonly AbstractMessageApi<SyncExpressStatusResponse> _api;

        /// <summary>
        /// The third base argument, which the other consumers fill with a RoutingKey constant, is
        /// the Queue constant here. No trailing flag is passed either, as in the POS consumer.
        /// </summary>
        public SyncExpressStatusConsumer(IOptions<RabbitMQAppSettings> options, ILogger<SyncExpressStatusConsumer> logger, AbstractMessageApi<SyncExpressStatusResponse> api)
            : base(RabbitMqExchangeAndKeyConst.SyncBusinessExpressStatus.Exchange, RabbitMqExchangeAndKeyConst.SyncBusinessExpressStatus.Queue, RabbitMqExchangeAndKeyConst.SyncBusinessExpressStatus.Queue, logger, options)
        {
            _api = api;
        }

        protected override async Task HandleMessageAsync(string message)
        {
            try
            {
                Console.WriteLine(message);
                _logger.LogInformation("本土快递状态同步{0}", message);
                var result = await _api.SendMessageAsync(message);
                if (result.IsError)
                {
                    Console.ForegroundColor = ConsoleColor.Yellow;
                    var warnMessage =
                        $"{typeof(SyncExpressStatusConsumer)}消费返回提示:({result.Message}/{result.ErrCode}/{result.ErrMsg})";
                    Console.WriteLine(warnMessage);
                    _logger.LogWarning(warnMessage);
                    // Returning still runs the finally block. The handler then completes without
                    // an exception, so the base consumer does not see an API-reported error as a
                    // failure.
                    return;
                }
                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine("【" + result.Message + "】");
                _logger.LogInformation("【" + result.Message + "】");
            }
            catch (Exception ex)
            {
                string errorMessage = $"{typeof(SyncExpressStatusConsumer)}消费异常:({ex.Message}/{ex.InnerException}/【{message}】)";
                _logger.LogError(errorMessage);
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine(errorMessage);
                throw;
            }
            finally
            {
                // This resets the colour whichever of the green, yellow or red paths ran.
                Console.ForegroundColor = ConsoleColor.White;
                Console.WriteLine();
            }
        }
    }
}
