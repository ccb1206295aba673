/*
 * Takes string messages bound through the SyncPopDeleteNotify exchange, queue and routing key, and
 * hands each one to the injected message API. This handler checks IsError rather than Success. An
 * error response is turned into an exception, so the handler fails instead of returning quietly.
 * Every failure is logged, printed in red and rethrown to the base consumer.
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
    /// PDD通知删除错误单据
    /// </summary>
    public class SyncPDDDeleteNotifyConsumer : BaseMessageConsumer<string>
    {
        /// <summary>
        /// Its SendMessageAsync returns a SyncPDDDeleteNotifyResponse exposing IsError, ErrCode,
        /// ErrMsg and Message.
        /// </summary>
        private readonly AbstractMessageApi<SyncPDDDeleteNotifyResponse> _message;

        public SyncPDDDeleteNotifyConsumer(ILogger<SyncPDDDeleteNotifyConsumer> logger, AbstractMessageApi<SyncPDDDeleteNotifyResponse> messageApi, IOptions<RabbitMQAppSettings> options) : base(RabbitMqExchangeAndKeyConst.SyncPopDeleteNotify.Exchange, RabbitMqExchangeAndKeyConst.SyncPopDeleteNotify.Queue, RabbitMqExchangeAndKeyConst.SyncPopDeleteNotify.RoutingKey, logger, options)
        {
            _message = messageApi;
        }

        protected override async Task HandleMessageAsync(string message)
        {
            try
            {
                Console.WriteLine(message);
                _logger.LogInformation("PDD通知删除错误单据{0}", message);

                // Exceptions from the call go to the same catch as the error response below.
                SyncPDDDeleteNotifyResponse result = await _message.SendMessageAsync(message);

                if (result.IsError)
                {
                    // Thrown inside the try, so the catch below logs and rethrows it. With ErrCode
                    // "E1" and ErrMsg "bad", ex.Message ends with "(E1/bad)" and appears in the
                    // red error line.
                    throw new ArgumentException("消费返回提示:(" + result.ErrCode + "/" + result.ErrMsg + ")");
                }

                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine("【{0}】", result.Message);
                _logger.LogInformation("【{0}】", result.Message);
            }
            catch (Exception ex)
            {
                string errorMessage = $"{typeof(SyncPDDDeleteNotifyConsumer)}消费异常:({ex.Message}/{ex.InnerException}/【{message}】)";
                _logger.LogError(errorMessage);
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine(errorMessage);
                // Plain throw keeps the original stack trace for the base consumer.
                throw;
            }
            finally
            {
                // Resets the console color after the green or red output and separates entries
                // with a blank line.
                Console.ForegroundColor = ConsoleColor.White;
                Console.WriteLine();
            }
        }
    }
}
