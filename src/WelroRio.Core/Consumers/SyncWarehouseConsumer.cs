/*
 * Reads warehouse-sync messages and passes each string to the injected API. When Success is false,
 * the handler only warns: it prints and logs Msg and Code in yellow and returns normally. When
 * Success is true, it prints and logs Msg in green. Exceptions are logged with this type's name
 * and the raw message and then rethrown, and the finally block restores the console colour.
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
    /// 同步站点信息 消费端
    /// </summary>
    public class SyncWarehouseConsumer : BaseMessageConsumer<string>
    {
        private readonly AbstractMessageApi<SyncWarehouseResponse> _message;

        /// <summary>
        /// The base receives this queue's constants, then the logger and options, then false.
        /// </summary>
        public SyncWarehouseConsumer(IOptions<RabbitMQAppSettings> options, ILogger<SyncWarehouseConsumer> logger,AbstractMessageApi<SyncWarehouseResponse> message)
            : base(RabbitMqExchangeAndKeyConst.SyncWarehouseToThirdParty.Exchange, RabbitMqExchangeAndKeyConst.SyncWarehouseToThirdParty.Queue, RabbitMqExchangeAndKeyConst.SyncWarehouseToThirdParty.RoutingKey, logger, options, false)
        {
            this._message = message;
        }

        protected override async Task HandleMessageAsync(string message)
        {
            try
            {
                Console.WriteLine(message);
                _logger.LogInformation("同步站点信息{0}", message);
                var result = await _message.SendMessageAsync(message);
                // A null result would make this read throw, which sends handling to the catch
                // block.
                if (!result.Success)
                {
                    Console.ForegroundColor = ConsoleColor.Yellow;
                    var warnMessage =
                        $"{typeof(SyncWarehouseConsumer)}消费返回提示:({result.Msg}/{result.Code})";
                    Console.WriteLine(warnMessage);
                    _logger.LogWarning(warnMessage);
                    // Returning without an exception means the base consumer treats an
                    // API-reported failure as handled.
                    return;
                }

                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine("【{0}】", result.Msg);
                _logger.LogInformation("【{0}】", result.Msg);
            }
            catch (Exception ex)
            {
                string errorMessage =
                    $"{typeof(SyncWarehouseConsumer)}消费异常:({ex.Message}/{ex.InnerException}/【{message}】)";
                _logger.LogError(errorMessage);
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine(errorMessage);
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
