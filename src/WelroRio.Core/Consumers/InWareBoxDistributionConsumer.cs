/*
 * Consumes string messages from the InWarehouseBoxDistributionService exchange and passes each one
 * unchanged to the injected message API for InWareBoxDistributionResponse. The payload is echoed
 * to the console and the log first, so it is on record even when the send fails. A response with
 * IsError set yields a yellow warning listing Message, ErrCode and ErrMsg, followed by a normal
 * return. Any exception is logged in red with the payload and rethrown. The console colour is
 * reset on every path.
 */
using System;
using System.Collections.Generic;
using WelroRio.Core.Api;
using static WelroRio.Core.Api.InWareBoxDistributionApi;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Yee.Api;

namespace WelroRio.Core.Consumers
{
    public sealed class InWareBoxDistributionConsumer : BaseMessageConsumer<string>
    {
        /// <summary>
        /// Readonly reference to the API supplied through the constructor; every message goes
        /// through its SendMessageAsync.
        /// </summary>
        private readonly AbstractMessageApi<InWareBoxDistributionResponse> _api;

        public InWareBoxDistributionConsumer(IOptions<RabbitMQAppSettings> options,
            ILogger<InWareBoxDistributionConsumer> logger, 
            AbstractMessageApi<InWareBoxDistributionResponse> api):
            base(RabbitMqExchangeAndKeyConst.InWarehouseBoxDistributionService.Exchange, 
                RabbitMqExchangeAndKeyConst.InWarehouseBoxDistributionService.Queue,
                RabbitMqExchangeAndKeyConst.InWarehouseBoxDistributionService.Queue,
                logger, options)
        {
            _api = api;
        }

        protected override async System.Threading.Tasks.Task HandleMessageAsync(string message)
        {
            try
            {
                Console.WriteLine("在库箱子定制服务，收到消息：" + message);
                _logger.LogInformation("在库箱子定制服务，收到消息：{0}", message);

                var rs = await _api.SendMessageAsync(message);
                if (rs.IsError)
                {
                    Console.ForegroundColor = ConsoleColor.Yellow;
                    var logMsg = $"{this.GetType()}消费返回提示:({rs.Message}/{rs.ErrCode}/{rs.ErrMsg})";
                    Console.WriteLine(logMsg);
                    _logger.LogWarning(logMsg);
                    return;
                }
                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine($"【{rs.Message}】");
                _logger.LogInformation($"【{rs.Message}】");
            }
            catch (Exception ex)
            {
                var logMsg = $"{this.GetType()}消费异常:({ex.Message}/{ex.InnerException}/【{message}】)";
                _logger.LogError(logMsg);
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine(logMsg);
                // Rethrowing after logging means each failure is recorded here and is still
                // reported to the caller.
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
