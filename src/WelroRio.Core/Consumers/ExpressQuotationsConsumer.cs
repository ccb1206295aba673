/*
 * Passes every message from the LocalBusinessExpressQuotations queue, unparsed, to the injected
 * quotation API and logs what comes back. HandleMessageAsync prints the incoming message with a
 * fixed label and awaits SendMessageAsync. It then reports a yellow warning when IsError is set,
 * or a green info line with Message otherwise. Exceptions it catches are logged with the message
 * and rethrown.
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
/// 本土快递报价
/// </summary>
public sealed class ExpressQuotationsConsumer : BaseMessageConsumer<string>
{
    private readonly AbstractMessageApi<ExpressQuotationsResponse> _api;

    /// <summary>
    /// Binding uses LocalBusinessExpressQuotations for the exchange, and its queue constant for
    /// both remaining base arguments.
    /// </summary>
    public ExpressQuotationsConsumer(IOptions<RabbitMQAppSettings> options,
        ILogger<ExpressQuotationsConsumer> logger,
        AbstractMessageApi<ExpressQuotationsResponse> api)
        : base(
            RabbitMqExchangeAndKeyConst.LocalBusinessExpressQuotations.Exchange,
            RabbitMqExchangeAndKeyConst.LocalBusinessExpressQuotations.Queue,
            RabbitMqExchangeAndKeyConst.LocalBusinessExpressQuotations.Queue,
            logger, options)
    {
        _api = api;
    }

    protected override async Task HandleMessageAsync(string message)
    {
        try
        {
            Console.WriteLine($"本土快递报价队列，收到消息：{message}");
            // The message goes in as the {0} argument of the log template rather than as the
            // template itself.
            _logger.LogInformation("本土快递报价队列，收到消息：{0}",message);
            var expressQuotationsResponse = await _api.SendMessageAsync(message);
            if (expressQuotationsResponse.IsError)
            {
                Console.ForegroundColor = ConsoleColor.Yellow;
                var msg =
                    $"{typeof(ExpressQuotationsConsumer)}消费返回提示:({expressQuotationsResponse.Message}/{expressQuotationsResponse.ErrCode}/{expressQuotationsResponse.ErrMsg})";
                Console.WriteLine(msg);
                _logger.LogWarning(msg);
            }
            else
            {
                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine("【" + expressQuotationsResponse.Message + "】");
                _logger.LogInformation("【" + expressQuotationsResponse.Message + "】");
            }
        }
        catch (Exception ex)
        {
            var msg = $"{typeof(ExpressQuotationsConsumer)}消费异常:({ex.Message}/{ex.InnerException}/【{message}】)";
            _logger.LogError(msg);
            Console.ForegroundColor = ConsoleColor.Red;
            Console.WriteLine(msg);
            throw;
        }
        finally
        {
            // Whether the call succeeded, reported an error or threw, this block restores white
            // text and prints a blank line.
            Console.ForegroundColor = ConsoleColor.White;
            Console.WriteLine();
        }
    }
}
