/*
 * Reads reverse-notice messages and passes each string to the injected API. A response with
 * IsError set is turned into an ArgumentException carrying ErrCode and ErrMsg, so it joins the
 * same log-and-rethrow path as exceptions from the call. On success the response Message is
 * printed in green and logged.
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
    /// 售后逆向转发
    /// </summary>
    public class SyncReverseNoticeConsumer : BaseMessageConsumer<string>
    {
        private readonly AbstractMessageApi<SyncReverseNoticeResponse> _message;

        public SyncReverseNoticeConsumer(ILogger<SyncReverseNoticeConsumer> logger, AbstractMessageApi<SyncReverseNoticeResponse> messageApi, IOptions<RabbitMQAppSettings> options)
            : base(RabbitMqExchangeAndKeyConst.SyncReverseNotice.Exchange, RabbitMqExchangeAndKeyConst.SyncReverseNotice.Queue, RabbitMqExchangeAndKeyConst.SyncReverseNotice.RoutingKey, logger, options, false)
        {
            _message = messageApi;
        }

        protected override async Task HandleMessageAsync(string message)
        {
            try
            {
                Console.WriteLine(message);
                _logger.LogInformation("PDD同步售后逆向通知{0}", message);
                var result = await _message.SendMessageAsync(message);
                if (result.IsError)
                {
                    // Unlike the Success-based consumers, an API-reported error here propagates as
                    // a failure rather than as a warning.
                    throw new ArgumentException($"消费返回提示:({result.ErrCode}/{result.ErrMsg})");
                }

                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine("【{0}】", result.Message);
                _logger.LogInformation("【{0}】", result.Message);
            }
            catch (Exception ex)
            {
                // The text combines the consumer type name, the exception message, the inner
                // exception (empty when null) and the raw message, so the failed payload can be
                // traced from the log alone.
                string errorMessage =
                    $"{typeof(SyncReverseNoticeConsumer)}消费异常:({ex.Message}/{ex.InnerException}/【{message}】)";
                _logger.LogError(errorMessage);
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine(errorMessage);
                // A bare throw keeps the original stack trace for the base consumer.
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
