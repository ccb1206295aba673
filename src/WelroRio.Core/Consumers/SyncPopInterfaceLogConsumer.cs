/*
 * Takes string messages bound through the MainlinePopInterfaceRequestRecord exchange, queue and
 * routing key, and hands each one unchanged to the injected message API. The constructor forwards
 * those constants, the logger and the options to the base consumer. A false Success is warned
 * about and ends the handler normally. Exceptions are logged in red and rethrown. The console
 * color is restored in all cases.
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
    /// 同步Pop接口日志消费
    /// </summary>
    public class SyncPopInterfaceLogConsumer : BaseMessageConsumer<string>
    {
        /// <summary>
        /// Its SendMessageAsync returns a MainlinePopInterfaceResponse with Success, Msg and Code.
        /// </summary>
        private readonly AbstractMessageApi<MainlinePopInterfaceResponse> _message;

        public SyncPopInterfaceLogConsumer(ILogger<SyncPopInterfaceLogConsumer> logger, AbstractMessageApi<MainlinePopInterfaceResponse> messageApi, IOptions<RabbitMQAppSettings> options) : base(RabbitMqExchangeAndKeyConst.MainlinePopInterfaceRequestRecord.Exchange, RabbitMqExchangeAndKeyConst.MainlinePopInterfaceRequestRecord.Queue, RabbitMqExchangeAndKeyConst.MainlinePopInterfaceRequestRecord.RoutingKey, logger, options)
        {
            _message = messageApi;
        }

        protected override async Task HandleMessageAsync(string message)
        {
            try
            {
                Console.WriteLine(message);
                _logger.LogInformation("同步接口日志{0}", message);

                // Logged beforehand, so a throwing call still leaves the raw message in the logs.
                MainlinePopInterfaceResponse result = await _message.SendMessageAsync(message);
                if (!result.Success)
                {
                    Console.ForegroundColor = ConsoleColor.Yellow;
                    string tipMessage = $"{typeof(SyncPopInterfaceLogConsumer)}消费返回提示:({result.Msg}/{result.Code})";
                    Console.WriteLine(tipMessage);
                    _logger.LogWarning(tipMessage);
                    // Exits without throwing, so only exceptions, not unsuccessful responses,
                    // reach the base consumer as failures.
                    return;
                }
                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine("【{0}】", result.Msg);
                _logger.LogInformation("【{0}】", result.Msg);
            }
            catch (Exception ex)
            {
                // The type name is taken from typeof rather than the log category, so it also
                // appears in the console copy.
                string errorMessage = $"{typeof(SyncPopInterfaceLogConsumer)}消费异常:({ex.Message}/{ex.InnerException}/【{message}】)";
                _logger.LogError(errorMessage);
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine(errorMessage);
                // The failure continues to the base consumer after being logged here.
                throw;
            }
            finally
            {
                // Runs after success, warning or exception to reset the console to white and add a
                // blank line.
                Console.ForegroundColor = ConsoleColor.White;
                Console.WriteLine();
            }
        }
    }
}
