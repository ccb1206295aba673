/*
 * Forwards each string message taken from the EndParcelMaubhoairlineCallback exchange, queue and
 * routing key to the injected message API and records the outcome on the console and in the log.
 * The API arrives through the constructor parameter endParcelMaubhoairlineCallbackApi and is kept
 * in _message, the only field this class declares. A rejected response (Success false) ends in a
 * yellow warning and a normal return. An exception ends in a red error line and is rethrown.
 */
using System;
using System.Threading.Tasks;
using WelroRio.Core.Api;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Yee.Api;

namespace WelroRio.Core.Consumers
{
    public class EndParcelMaubhoairlineCallbackConsumer : BaseMessageConsumer<string>
    {
        /// <summary>
        /// Assigned once in the constructor and read in HandleMessageAsync; because it is readonly,
        /// the reference cannot be replaced afterwards.
        /// </summary>
        private readonly AbstractMessageApi<SynotiaMaubhoairlineResponse> _message;

        public EndParcelMaubhoairlineCallbackConsumer(IOptions<RabbitMQAppSettings> options, 
            ILogger<EndParcelMaubhoairlineCallbackConsumer> logger, 
            AbstractMessageApi<SynotiaMaubhoairlineResponse> endParcelMaubhoairlineCallbackApi) : 
            base(RabbitMqExchangeAndKeyConst.EndParcelMaubhoairlineCallback.Exchange, 
                RabbitMqExchangeAndKeyConst.EndParcelMaubhoairlineCallback.Queue, 
                RabbitMqExchangeAndKeyConst.EndParcelMaubhoairlineCallback.RoutingKey,
                logger,
                options)
        {
            _message = endParcelMaubhoairlineCallbackApi;
        }

        protected override async Task HandleMessageAsync(string message)
        {
            try
            {
                Console.WriteLine(message);
                _logger.LogInformation("末端包裹提单交航{0}", message);

                var rs = await _message.SendMessageAsync(message);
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
                // The payload is appended in 【】 so the failing message can be found from the error
                // log alone.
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
