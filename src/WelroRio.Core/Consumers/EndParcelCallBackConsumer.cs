/*
 * Consumes string messages from the queue bound to the EndParcelStatusCallBack exchange and
 * routing key, and forwards each one unchanged to the injected message API. The constructor passes
 * the exchange, queue and routing key to the base class. HandleMessageAsync logs the payload,
 * awaits SendMessageAsync and turns an error response into an exception, so every failure leaves
 * through the same catch block and is rethrown.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System;
using Yee.Api;
using WelroRio.Core.Api;
using System.Threading.Tasks;

namespace WelroRio.Core.Consumers
{
    public class EndParcelCallBackConsumer : BaseMessageConsumer<string>
    {
        private readonly AbstractMessageApi<EndParcelCallBackResponse> _message;

        public EndParcelCallBackConsumer(IOptions<RabbitMQAppSettings> options,
            ILogger<EndParcelCallBackConsumer> logger,
            AbstractMessageApi<EndParcelCallBackResponse> messageApi):
            base(RabbitMqExchangeAndKeyConst.EndParcelStatusCallBack.Exchange, 
                RabbitMqExchangeAndKeyConst.EndParcelStatusCallBack.Queue, 
                RabbitMqExchangeAndKeyConst.EndParcelStatusCallBack.RoutingKey, 
                logger,
                options)
        {
            _message = messageApi;
        }

        protected override async Task HandleMessageAsync(string message)
        {
            try
            {
                Console.WriteLine(message);
                _logger.LogInformation("同步末端包裹{0}", message);
                var rs = await _message.SendMessageAsync(message);
                if (rs.IsError)
                {
                    // An error response is thrown here rather than returned, so the catch below
                    // logs it and it reaches the caller as a failure, unlike the consumers that
                    // only warn.
                    throw new ArgumentException($"消费返回提示:({rs.ErrCode}/{rs.ErrMsg})");
                }
                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine("【{0}】", rs.Message);
                _logger.LogInformation("【{0}】", rs.Message);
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
                // Console.ForegroundColor is process-wide, so it is reset on both the success and
                // the failure path.
                Console.ForegroundColor = ConsoleColor.White;
                Console.WriteLine();
            }
        }
    }
}
