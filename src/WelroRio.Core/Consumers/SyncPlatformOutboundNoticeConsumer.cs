/*
 * Takes string messages bound through the SyncCombinedBagInfo exchange, queue and routing key, and
 * hands each one to the injected message API. The response is judged by IsError. An error response
 * is raised as an ArgumentException inside the try, so it shares the catch path with call
 * failures. That path logs the error in red and rethrows to the base consumer.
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
    /// 同步PDD合包信息
    /// </summary>
    public class SyncPlatformOutboundNoticeConsumer : BaseMessageConsumer<string>
    {
        /// <summary>
        /// Its SendMessageAsync returns a SyncPlatformOutboundNoticeResponse exposing IsError,
        /// ErrCode, ErrMsg and Message.
        /// </summary>
        private readonly AbstractMessageApi<SyncPlatformOutboundNoticeResponse> _message;

        public SyncPlatformOutboundNoticeConsumer(ILogger<SyncPlatformOutboundNoticeConsumer> logger, AbstractMessageApi<SyncPlatformOutboundNoticeResponse> messageApi, IOptions<RabbitMQAppSettings> options) : base(RabbitMqExchangeAndKeyConst.SyncCombinedBagInfo.Exchange, RabbitMqExchangeAndKeyConst.SyncCombinedBagInfo.Queue, RabbitMqExchangeAndKeyConst.SyncCombinedBagInfo.RoutingKey, logger, options)
        {
            _message = messageApi;
        }

        protected override async Task HandleMessageAsync(string message)
        {
            try
            {
                Console.WriteLine(message);
                _logger.LogInformation("同步PDD合包信息{0}", message);

                // Logging precedes this call, so the payload is recorded even if the send throws.
                SyncPlatformOutboundNoticeResponse result = await _message.SendMessageAsync(message);

                if (result.IsError)
                {
                    // Caught by the catch below and rethrown. ErrCode "C2" with ErrMsg "dup"
                    // yields a message ending "(C2/dup)", which is then embedded in the error
                    // line.
                    throw new ArgumentException("消费返回提示:(" + result.ErrCode + "/" + result.ErrMsg + ")");
                }

                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine("【{0}】", result.Message);
                _logger.LogInformation("【{0}】", result.Message);
            }
            catch (Exception ex)
            {
                string errorMessage = $"{typeof(SyncPlatformOutboundNoticeConsumer)}消费异常:({ex.Message}/{ex.InnerException}/【{message}】)";
                _logger.LogError(errorMessage);
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine(errorMessage);
                // The exception, either from the send or from the error check, propagates after it
                // is logged.
                throw;
            }
            finally
            {
                // Executes whether the handler succeeded or is rethrowing, leaving the console in
                // white.
                Console.ForegroundColor = ConsoleColor.White;
                Console.WriteLine();
            }
        }
    }
}
