/*
 * Handles string messages from the PopAutoMakeUpExceptionTask exchange, queue and routing key by
 * sending each one to the injected message API and reporting the response. It is the only consumer
 * among these whose constructor passes two further arguments, true and 10, to BaseMessageConsumer.
 * For each message, a false Success logs Msg and Code as a warning and returns normally. An
 * exception is logged with the payload and rethrown.
 */
using WelroRio.Core.Api;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;
using System.Threading.Tasks;
using Yee.Api;

namespace WelroRio.Core.Consumers
{
    public class PopAutoMakeUpTaskConsumer : BaseMessageConsumer<string>
    {
        private readonly AbstractMessageApi<PopAutoMakeUpTaskResponse> _message;

        public PopAutoMakeUpTaskConsumer(
            ILogger<PopAutoMakeUpTaskConsumer> logger, 
            AbstractMessageApi<PopAutoMakeUpTaskResponse> messageApi, IOptions<RabbitMQAppSettings> options
            ) 
            : base(RabbitMqExchangeAndKeyConst.PopAutoMakeUpExceptionTask.Exchange, 
                  RabbitMqExchangeAndKeyConst.PopAutoMakeUpExceptionTask.Queue, 
                  RabbitMqExchangeAndKeyConst.PopAutoMakeUpExceptionTask.RoutingKey, 
                  logger, options, true, 10)
        {
            _message = messageApi;
        }

        protected override async Task HandleMessageAsync(string message)
        {
            try
            {
                Console.WriteLine(message);
                _logger.LogInformation("拼多多自动补偿异常任务{0}", message);

                var rs = await _message.SendMessageAsync(message);
                // A false Success is not thrown, so this path ends the message without any error
                // reaching the caller.
                if (!rs.Success)
                {
                    Console.ForegroundColor = ConsoleColor.Yellow;
                    var logMsg = $"{this.GetType()}消费返回提示:({rs.Msg}/{rs.Code})";
                    Console.WriteLine(logMsg);
                    _logger.LogWarning(logMsg);
                    return;
                }
                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine("【{0}】", rs.Msg);
                _logger.LogInformation("【{0}】", rs.Msg);
            }
            catch (Exception ex)
            {
                var logMsg = $"{this.GetType()}消费异常:({ex.Message}/{ex.InnerException}/【{message}】)";
                _logger.LogError(logMsg);
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine(logMsg);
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
