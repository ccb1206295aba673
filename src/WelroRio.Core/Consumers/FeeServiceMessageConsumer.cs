/*
 * Relays string messages from the CreateFeeService queue to the injected fee API and reports the
 * result by its status code. HandleMessageAsync echoes the message to console and log, awaits
 * SendMessageAsync, and treats the response's Status field as the outcome. An exception from the
 * call is logged together with the message text and rethrown.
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
/// 创建费用消息队列
/// </summary>
public sealed class FeeServiceMessageConsumer : BaseMessageConsumer<string>
{
    private readonly AbstractMessageApi<FeeServiceMessageResponse> _abstractMessageApi;

    public FeeServiceMessageConsumer(IOptions<RabbitMQAppSettings> options,
        ILogger<FeeServiceMessageConsumer> logger, 
        AbstractMessageApi<FeeServiceMessageResponse> abstractMessageApi)
        : base(RabbitMqExchangeAndKeyConst.CreateFeeService.Exchange,
            RabbitMqExchangeAndKeyConst.CreateFeeService.Queue,
            RabbitMqExchangeAndKeyConst.CreateFeeService.Queue,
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
            var feeServiceMessageResponse = await _abstractMessageApi.SendMessageAsync(message);
            // Only a Status of exactly 200 counts as success. A value of 201, 0 or anything else
            // takes the yellow warning branch, which logs Message and Status without throwing.
            if (feeServiceMessageResponse.Status != 200)
            {
                Console.ForegroundColor = ConsoleColor.Yellow;
                var msg = $"{typeof(FeeServiceMessageConsumer)}消费返回提示:({feeServiceMessageResponse.Message}/{feeServiceMessageResponse.Status})";
                Console.WriteLine(msg);
                _logger.LogWarning(msg);
            }
            else
            {
                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine("【" + feeServiceMessageResponse.Message + "】");
                _logger.LogInformation("【" + feeServiceMessageResponse.Message + "】");
            }
        }
        catch (Exception ex)
        {
            string errorMessage = $"{typeof(FeeServiceMessageConsumer)}消费异常:({ex.Message}/{ex.InnerException}/【{message}】)";
            _logger.LogError(errorMessage);
            Console.ForegroundColor = ConsoleColor.Red;
            Console.WriteLine(errorMessage);
            // Rethrowing keeps the stack trace, so the failure propagates after it has been
            // logged.
            throw;
        }
        finally
        {
            // Resets the colour that either branch or the catch block changed.
            Console.ForegroundColor = ConsoleColor.White;
            Console.WriteLine();
        }
    }


}
