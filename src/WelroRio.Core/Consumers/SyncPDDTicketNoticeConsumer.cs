/*
 * Takes string messages bound through the SyncPopLogisticsTicketNotify exchange, queue and routing
 * key, and hands each one to the injected message API. The constructor wires those constants, the
 * logger and the options into the base consumer. HandleMessageAsync logs the raw message, sends it
 * and checks Success. A false result gives a yellow warning with Msg and Code and a normal return.
 * Exceptions are logged in red and rethrown.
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
    /// PDD物流工单消息回复
    /// </summary>
    public class SyncPDDTicketNoticeConsumer : BaseMessageConsumer<string>
    {
        /// <summary>
        /// Its SendMessageAsync returns a SyncPDDTicketNoticeResponse with Success, Msg and Code.
        /// </summary>
        private readonly AbstractMessageApi<SyncPDDTicketNoticeResponse> _message;

        public SyncPDDTicketNoticeConsumer(ILogger<SyncPDDTicketNoticeConsumer> logger, AbstractMessageApi<SyncPDDTicketNoticeResponse> messageApi, IOptions<RabbitMQAppSettings> options) : base(RabbitMqExchangeAndKeyConst.SyncPopLogisticsTicketNotify.Exchange, RabbitMqExchangeAndKeyConst.SyncPopLogisticsTicketNotify.Queue, RabbitMqExchangeAndKeyConst.SyncPopLogisticsTicketNotify.RoutingKey, logger, options)
        {
            _message = messageApi;
        }

        protected override async Task HandleMessageAsync(string message)
        {
            try
            {
                Console.WriteLine(message);
                _logger.LogInformation("PDD物流工单消息回复{0}", message);

                // Any exception from this await, including a failed send, is handled by the catch
                // below.
                SyncPDDTicketNoticeResponse result = await _message.SendMessageAsync(message);
                if (!result.Success)
                {
                    Console.ForegroundColor = ConsoleColor.Yellow;
                    string tipMessage = $"{typeof(SyncPDDTicketNoticeConsumer)}消费返回提示:({result.Msg}/{result.Code})";
                    Console.WriteLine(tipMessage);
                    _logger.LogWarning(tipMessage);
                    // A rejected response is only warned about. Returning keeps the handler from
                    // raising an exception for it.
                    return;
                }
                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine("【{0}】", result.Msg);
                _logger.LogInformation("【{0}】", result.Msg);
            }
            catch (Exception ex)
            {
                // The type name, exception message, inner exception and payload are combined into
                // one line. A null inner exception contributes an empty string.
                string errorMessage = $"{typeof(SyncPDDTicketNoticeConsumer)}消费异常:({ex.Message}/{ex.InnerException}/【{message}】)";
                _logger.LogError(errorMessage);
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine(errorMessage);
                throw;
            }
            finally
            {
                // The finally block ensures the console color is reset even when the catch
                // rethrows.
                Console.ForegroundColor = ConsoleColor.White;
                Console.WriteLine();
            }
        }
    }
}
