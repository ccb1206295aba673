/*
 * Forwards each message from the FinanceService queue to the injected finance API and logs how it
 * went. HandleMessageAsync writes the raw message to console and log, then awaits
 * SendMessageAsync. It logs Message at information level when Status is 200, or as a warning with
 * Status otherwise. Exceptions are logged with the raw message and rethrown.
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
/// 实现财务物流状态消息队列
/// </summary>
public sealed class FinanceServiceMessageConsumer : BaseMessageConsumer<string>
{
    private readonly AbstractMessageApi<FinanceServiceMessageResponse> _abstractMessageApi;

    /// <summary>
    /// FinanceService supplies the exchange, and its queue constant fills both the second and third
    /// base arguments.
    /// </summary>
    public FinanceServiceMessageConsumer(IOptions<RabbitMQAppSettings> options,
        ILogger<FinanceServiceMessageConsumer> logger, AbstractMessageApi<FinanceServiceMessageResponse> abstractMessageApi)
        : base(RabbitMqExchangeAndKeyConst.FinanceService.Exchange,
        RabbitMqExchangeAndKeyConst.FinanceService.Queue,
        RabbitMqExchangeAndKeyConst.FinanceService.Queue,
        logger, options)
    {
        _abstractMessageApi = abstractMessageApi;
    }

    protected override async Task HandleMessageAsync(string message)
    {
        try
        {
            Console.WriteLine(message);
            _logger.LogInformation(message);
            // A non-200 Status does not raise an exception here, so only errors thrown by this
            // call reach the catch block.
            var financeServiceMessageResponse = await _abstractMessageApi.SendMessageAsync(message);
            if (financeServiceMessageResponse.Status != 200)
            {
                Console.ForegroundColor = ConsoleColor.Yellow;
                var msg = $"{typeof(FeeServiceMessageConsumer)}消费返回提示:({financeServiceMessageResponse.Message}/{financeServiceMessageResponse.Status})";
                Console.WriteLine(msg);
                _logger.LogWarning(msg);
            }
            else
            {
                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine("【" + financeServiceMessageResponse.Message + "】");
                _logger.LogInformation("【" + financeServiceMessageResponse.Message + "】");
            }
        }
        catch (Exception ex)
        {
            string errorMessage = $"{typeof(FeeServiceMessageConsumer)}消费异常:({ex.Message}/{ex.InnerException}/【{message}】)";
            _logger.LogError(errorMessage);
            Console.ForegroundColor = ConsoleColor.Red;
            Console.WriteLine(errorMessage);
            throw;
        }
        finally
        {
            // Runs last on every path, resetting the console colour to white and printing a blank
            // separator line.
            Console.ForegroundColor = ConsoleColor.White;
            Console.WriteLine();
        }
    }
}
