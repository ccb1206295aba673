/*
 * Relays each string message from the ExpressGenerateCodDetail queue to the injected
 * AbstractMessageApi and reports what comes back. The base class receives the exchange and queue
 * constants and passes deliveries to HandleMessageAsync. That method writes the message to console
 * and log, awaits SendMessageAsync, and reports either a yellow warning or a green info line
 * depending on the response's IsError flag.
 */
using System;
using System.Threading.Tasks;
using WelroRio.Core.Api;
using WelroRio.Core.Consumers;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace WelroRio.Core.Consumers;

using Yee.Api;
/// <summary>
/// 物流生成代收货款
/// </summary>
public sealed class ExpressGenerateCodDetailConsumer : BaseMessageConsumer<string>
{
    private readonly AbstractMessageApi<GenerateCodDetailResponse> _api;

    /// <summary>
    /// The queue constant fills both the second and third base arguments.
    /// </summary>
    public ExpressGenerateCodDetailConsumer(IOptions<RabbitMQAppSettings> options,
        ILogger<ExpressGenerateCodDetailConsumer> logger,
        AbstractMessageApi<GenerateCodDetailResponse> api)
        : base(
            RabbitMqExchangeAndKeyConst.ExpressGenerateCodDetail.Exchange,
            RabbitMqExchangeAndKeyConst.ExpressGenerateCodDetail.Queue,
            RabbitMqExchangeAndKeyConst.ExpressGenerateCodDetail.Queue,
            logger, options)
    {
        _api = api;
    }

    protected override async Task HandleMessageAsync(string message)
    {
        try
        {
            Console.WriteLine(message);
            _logger.LogInformation(message);
            var generateCodDetailResponse = await _api.SendMessageAsync(message);
            // A reported error is only logged, with Message, ErrCode and ErrMsg; the handler still
            // returns without an exception.
            if (generateCodDetailResponse.IsError)
            {
                Console.ForegroundColor = ConsoleColor.Yellow;
                var msg =
                    $"{typeof(FeeServiceMessageConsumer)}消费返回提示:({generateCodDetailResponse.Message}/{generateCodDetailResponse.ErrCode}/{generateCodDetailResponse.ErrMsg})";
                Console.WriteLine(msg);
                _logger.LogWarning(msg);
            }
            else
            {
                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine("【" + generateCodDetailResponse.Message + "】");
                _logger.LogInformation("【" + generateCodDetailResponse.Message + "】");
            }
        }
        catch (Exception ex)
        {
            var msg = $"{typeof(FeeServiceMessageConsumer)}消费异常:({ex.Message}/{ex.InnerException}/【{message}】)";
            _logger.LogError(msg);
            Console.ForegroundColor = ConsoleColor.Red;
            Console.WriteLine(msg);
            // After the raw message is logged, the exception is rethrown with its stack trace
            // intact, so it propagates to the caller.
            throw;
        }
        finally
        {
            Console.ForegroundColor = ConsoleColor.White;
            Console.WriteLine();
        }
    }
}
