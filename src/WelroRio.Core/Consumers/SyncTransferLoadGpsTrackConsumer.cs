/*
 * Reads transfer-load GPS track messages and forwards each string to the injected API. A response
 * with IsError set is turned into an ArgumentException holding ErrCode and ErrMsg, which falls
 * into the catch block. That block logs it with the raw message and rethrows. A clean response is
 * printed and logged in green with its Message.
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
    /// 转运干线Gps轨迹消费
    /// </summary>
    public class SyncTransferLoadGpsTrackConsumer : BaseMessageConsumer<string>
    {
        private readonly AbstractMessageApi<SyncLoadGpsTrackResponse> _message;

        /// <summary>
        /// The base receives this queue's exchange, queue and routing key constants, then the
        /// logger and options, then false.
        /// </summary>
        public SyncTransferLoadGpsTrackConsumer(IOptions<RabbitMQAppSettings> options,
            ILogger<SyncTransferLoadGpsTrackConsumer> logger,
            AbstractMessageApi<SyncLoadGpsTrackResponse> messageApi)
            : base(RabbitMqExchangeAndKeyConst.AsyncTransferLoadGpsTrack.Exchange, RabbitMqExchangeAndKeyConst.AsyncTransferLoadGpsTrack.Queue, RabbitMqExchangeAndKeyConst.AsyncTransferLoadGpsTrack.RoutingKey, logger, options, false)
        {
            _message = messageApi;
        }

        protected override async Task HandleMessageAsync(string message)
        {
            try
            {
                Console.WriteLine(message);
                _logger.LogInformation("同步装车车辆Gps轨迹{0}", message);
                var result = await _message.SendMessageAsync(message);
                // Throwing here means the base consumer sees API-reported errors as failures, just
                // as it sees network or deserialisation exceptions.
                if (result.IsError)
                {
                    throw new ArgumentException($"消费返回提示:({result.ErrCode}/{result.ErrMsg})");
                }

                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine("【{0}】", result.Message);
                _logger.LogInformation("【{0}】", result.Message);
            }
            catch (Exception ex)
            {
                // A null InnerException contributes an empty string to the text, so only the
                // exception message and the raw message remain.
                string errorMessage =
                    $"{typeof(SyncTransferLoadGpsTrackConsumer)}消费异常:({ex.Message}/{ex.InnerException}/【{message}】)";
                _logger.LogError(errorMessage);
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine(errorMessage);
                throw;
            }
            finally
            {
                // Because Console.ForegroundColor is global to the process, it is reset here after
                // every outcome.
                Console.ForegroundColor = ConsoleColor.White;
                Console.WriteLine();
            }
        }
    }
}
