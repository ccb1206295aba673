/*
 * Takes string messages bound through the SendPopTrackNotify exchange, queue and routing key, and
 * hands each one unchanged to the injected message API. The handler distinguishes three outcomes:
 * success, logged in green; a response with Success false, logged as a warning before a normal
 * return; and an exception, logged as an error and rethrown. Console color changes mark each
 * outcome and are undone in the finally block.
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
    /// PDD推送物流轨迹
    /// </summary>
    public class SyncPDDTrackNotifyConsumer : BaseMessageConsumer<string>
    {
        /// <summary>
        /// Its SendMessageAsync returns a SyncPDDTrackNotifyResponse with Success, Msg and Code.
        /// </summary>
        private readonly AbstractMessageApi<SyncPDDTrackNotifyResponse> _message;

        public SyncPDDTrackNotifyConsumer(ILogger<SyncPDDTrackNotifyConsumer> logger, AbstractMessageApi<SyncPDDTrackNotifyResponse> messageApi, IOptions<RabbitMQAppSettings> options) : base(RabbitMqExchangeAndKeyConst.SendPopTrackNotify.Exchange, RabbitMqExchangeAndKeyConst.SendPopTrackNotify.Queue, RabbitMqExchangeAndKeyConst.SendPopTrackNotify.RoutingKey, logger, options)
        {
            _message = messageApi;
        }

        protected override async Task HandleMessageAsync(string message)
        {
            try
            {
                Console.WriteLine(message);
                _logger.LogInformation("PDD推送物流轨迹{0}", message);

                // The message was logged just above, so even a throwing call leaves the raw
                // payload on record.
                SyncPDDTrackNotifyResponse result = await _message.SendMessageAsync(message);
                if (!result.Success)
                {
                    Console.ForegroundColor = ConsoleColor.Yellow;
                    string tipMessage = $"{typeof(SyncPDDTrackNotifyConsumer)}消费返回提示:({result.Msg}/{result.Code})";
                    Console.WriteLine(tipMessage);
                    _logger.LogWarning(tipMessage);
                    // No exception is raised for a false Success, so the base consumer sees this
                    // message as handled.
                    return;
                }
                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine("【{0}】", result.Msg);
                _logger.LogInformation("【{0}】", result.Msg);
            }
            catch (Exception ex)
            {
                // The payload is appended in brackets so the failing message can be identified
                // from the log line alone.
                string errorMessage = $"{typeof(SyncPDDTrackNotifyConsumer)}消费异常:({ex.Message}/{ex.InnerException}/【{message}】)";
                _logger.LogError(errorMessage);
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine(errorMessage);
                // Plain throw preserves the stack trace while passing the failure on to the base
                // consumer.
                throw;
            }
            finally
            {
                // Restores white text and adds a blank line whichever branch ran.
                Console.ForegroundColor = ConsoleColor.White;
                Console.WriteLine();
            }
        }
    }
}
