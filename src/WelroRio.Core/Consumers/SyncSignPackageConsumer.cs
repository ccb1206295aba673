/*
 * Reads sign-package messages and passes each string to the injected API. If IsError is set, the
 * handler throws an ArgumentException built from ErrCode and ErrMsg. The catch logs that failure,
 * or any exception from the call, with the raw message and rethrows it. Success prints and logs
 * the response Message in green, and a finally block resets the console colour every time.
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
    /// PDD快递签收包裹信息推送
    /// </summary>
    public class SyncSignPackageConsumer : BaseMessageConsumer<string>
    {
        private readonly AbstractMessageApi<SyncSignPackageResponse> _message;

        public SyncSignPackageConsumer(ILogger<SyncSignPackageConsumer> logger, AbstractMessageApi<SyncSignPackageResponse> messageApi, IOptions<RabbitMQAppSettings> options)
            : base(RabbitMqExchangeAndKeyConst.SyncPackageSignRecords.Exchange, RabbitMqExchangeAndKeyConst.SyncPackageSignRecords.Queue, RabbitMqExchangeAndKeyConst.SyncPackageSignRecords.RoutingKey, logger, options, false)
        {
            _message = messageApi;
        }

        protected override async Task HandleMessageAsync(string message)
        {
            try
            {
                Console.WriteLine(message);
                _logger.LogInformation("同步快递签收包裹{0}", message);
                var result = await _message.SendMessageAsync(message);
                if (result.IsError)
                {
                    // Converting the flag into an exception lets one catch block handle API errors
                    // and call failures alike.
                    throw new ArgumentException($"消费返回提示:({result.ErrCode}/{result.ErrMsg})");
                }

                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine("【{0}】", result.Message);
                _logger.LogInformation("【{0}】", result.Message);
            }
            catch (Exception ex)
            {
                // The typeof expression interpolates as the full namespace-qualified type name.
                string errorMessage =
                    $"{typeof(SyncSignPackageConsumer)}消费异常:({ex.Message}/{ex.InnerException}/【{message}】)";
                _logger.LogError(errorMessage);
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine(errorMessage);
                throw;
            }
            finally
            {
                // This resets the foreground colour and prints a blank line after every message,
                // whether it succeeded or failed.
                Console.ForegroundColor = ConsoleColor.White;
                Console.WriteLine();
            }
        }
    }
}
