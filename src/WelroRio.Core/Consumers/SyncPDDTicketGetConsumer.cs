/*
 * Takes string messages bound through the SyncPopLogisticsTicket exchange, queue and routing key,
 * and hands each one to the injected message API. The result is judged by IsError. An error
 * response is converted into an ArgumentException, which the handler's own catch logs and
 * rethrows. A call failure follows the same path, so both end with an exception raised to the base
 * consumer.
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
    /// PDD推送物流工单
    /// </summary>
    public class SyncPDDTicketGetConsumer : BaseMessageConsumer<string>
    {
        /// <summary>
        /// Its SendMessageAsync returns a SyncLogisticsTicketResponse exposing IsError, ErrCode,
        /// ErrMsg and Message.
        /// </summary>
        private readonly AbstractMessageApi<SyncLogisticsTicketResponse> _message;

        public SyncPDDTicketGetConsumer(ILogger<SyncPDDTicketGetConsumer> logger, AbstractMessageApi<SyncLogisticsTicketResponse> messageApi, IOptions<RabbitMQAppSettings> options) : base(RabbitMqExchangeAndKeyConst.SyncPopLogisticsTicket.Exchange, RabbitMqExchangeAndKeyConst.SyncPopLogisticsTicket.Queue, RabbitMqExchangeAndKeyConst.SyncPopLogisticsTicket.RoutingKey, logger, options)
        {
            _message = messageApi;
        }

        protected override async Task HandleMessageAsync(string message)
        {
            try
            {
                Console.WriteLine(message);
                _logger.LogInformation("PDD推送物流工单{0}", message);

                // The payload is logged first, so it appears in the logs whether this call
                // succeeds, reports an error or throws.
                SyncLogisticsTicketResponse result = await _message.SendMessageAsync(message);

                if (result.IsError)
                {
                    // The catch below receives this exception. For ErrCode "T9" and ErrMsg
                    // "missing", its message ends "(T9/missing)".
                    throw new ArgumentException("消费返回提示:(" + result.ErrCode + "/" + result.ErrMsg + ")");
                }

                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine("【{0}】", result.Message);
                _logger.LogInformation("【{0}】", result.Message);
            }
            catch (Exception ex)
            {
                string errorMessage = $"{typeof(SyncPDDTicketGetConsumer)}消费异常:({ex.Message}/{ex.InnerException}/【{message}】)";
                _logger.LogError(errorMessage);
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine(errorMessage);
                // Rethrowing lets the base consumer see the failure after it has been logged here.
                throw;
            }
            finally
            {
                // Restores white console text and prints an empty line after every message,
                // whatever the outcome.
                Console.ForegroundColor = ConsoleColor.White;
                Console.WriteLine();
            }
        }
    }
}
