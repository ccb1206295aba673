/*
 * Relays string messages from the EndParcelSignFailed exchange to the injected API, whose response
 * type is EndParcelSignFailedResponse. It checks IsError rather than Success and reports Message,
 * ErrCode and ErrMsg together. An error response produces only a warning, and the method then
 * returns normally. Exceptions from sending or from reading the response are logged with the
 * payload and rethrown.
 */
using System;
using System.Collections.Generic;
using WelroRio.Core.Api;
using static WelroRio.Core.Api.EndParcelSignFailedApi;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Yee.Api;

namespace WelroRio.Core.Consumers
{
    public sealed class EndParcelSignFailedConsumer : BaseMessageConsumer<string>
    {
        private readonly AbstractMessageApi<EndParcelSignFailedResponse> _api;

        public EndParcelSignFailedConsumer(IOptions<RabbitMQAppSettings> options,
            ILogger<EndParcelSignFailedConsumer> logger, 
            AbstractMessageApi<EndParcelSignFailedResponse> api):
            base(RabbitMqExchangeAndKeyConst.EndParcelSignFailed.Exchange, 
                RabbitMqExchangeAndKeyConst.EndParcelSignFailed.Queue,
                RabbitMqExchangeAndKeyConst.EndParcelSignFailed.Queue,
                logger, options)
        {
            _api = api;
        }

        protected override async System.Threading.Tasks.Task HandleMessageAsync(string message)
        {
            try
            {
                Console.WriteLine("末端包裹签收失败，收到消息：" + message);
                _logger.LogInformation("末端包裹签收失败，收到消息：{0}", message);

                var rs = await _api.SendMessageAsync(message);
                // An IsError response does not throw here, so the caller sees the message as
                // handled, whereas EndParcelCallBackConsumer throws on the same flag.
                if (rs.IsError)
                {
                    Console.ForegroundColor = ConsoleColor.Yellow;
                    var logMsg = $"{this.GetType()}消费返回提示:({rs.Message}/{rs.ErrCode}/{rs.ErrMsg})";
                    Console.WriteLine(logMsg);
                    _logger.LogWarning(logMsg);
                    return;
                }
                Console.ForegroundColor = ConsoleColor.Green;
                // Interpolation builds the final text before the logger sees it, so no structured
                // template arguments are recorded.
                Console.WriteLine($"【{rs.Message}】");
                _logger.LogInformation($"【{rs.Message}】");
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
