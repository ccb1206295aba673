/*
 * Consumes logistic status messages from the flash delivery exchange on the unsuffixed
 * FlashDeliveryUpdateLogisticStatus queue. Each message string is forwarded unchanged to the
 * injected API. HandleMessageAsync echoes the message to console and log and awaits
 * SendMessageAsync. It logs Message at information level when Status is 200, or as a warning with
 * Status otherwise. Exceptions are logged with the raw message and rethrown.
 */
using WelroRio.Core.Api;
using WelroRio.Core.Consumers;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using RabbitMQConsumer.Core;

using System;
using System.Threading.Tasks;
using Yee.Api;

namespace WelroRio.Core.Consumers;


/// <summary>
/// 实现外部快递状态消息队列 = 快递100 推送过来
/// </summary>
public sealed class FlashDeliveryMessageConsumer_Old : BaseMessageConsumer<string>
{
    private readonly AbstractMessageApi<FlashDeliveryMessageResponse> _dealFlashDeliveryMessageApi;

    public FlashDeliveryMessageConsumer_Old(IOptions<RabbitMQAppSettings> options, ILogger<FlashDeliveryMessageConsumer_Old> logger
        , AbstractMessageApi<FlashDeliveryMessageResponse> dealFlashDeliveryMessageApi)
        : base(RabbitMQExchangeConsts.POSConsts.FlashDeliveryExchange,
            RabbitMQExchangeConsts.POSConsts.FlashDeliveryUpdateLogisticStatus,
            RabbitMQExchangeConsts.POSConsts.FlashDeliveryUpdateLogisticStatus,
            logger, options)
    {
        _dealFlashDeliveryMessageApi = dealFlashDeliveryMessageApi;
    }
    protected override async Task HandleMessageAsync(string message)
    {
        try
        {
            Console.WriteLine(message);
            _logger.LogInformation(message);
            var flashDeliveryMessageResponse = await _dealFlashDeliveryMessageApi.SendMessageAsync(message);
            // A non-200 Status, such as 500 or 0, leads only to a warning, and the handler then
            // returns normally.
            if (flashDeliveryMessageResponse.Status != 200)
            {
                Console.ForegroundColor = ConsoleColor.Yellow;
                var msg = $"{typeof(FlashDeliveryMessageConsumer)}消费返回提示:({flashDeliveryMessageResponse.Message}/{flashDeliveryMessageResponse.Status})";
                Console.WriteLine(msg);
                _logger.LogWarning(msg);
            }
            else
            {
                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine("【" + flashDeliveryMessageResponse.Message + "】");
                _logger.LogInformation("【" + flashDeliveryMessageResponse.Message + "】");
            }
        }
        catch (Exception ex)
        {
            string errorMessage = $"{typeof(FlashDeliveryMessageConsumer)}消费异常:({ex.Message}/{ex.InnerException}/【{message}】)";
            _logger.LogError(errorMessage);
            Console.ForegroundColor = ConsoleColor.Red;
            Console.WriteLine(errorMessage);
            // Rethrowing after the error log passes the exception on to the caller with its stack
            // trace.
            throw;
        }
        finally
        {
            // Runs on every path to restore white text and print a blank line.
            Console.ForegroundColor = ConsoleColor.White;
            Console.WriteLine();
        }
    }

    public Task HandleMessageTestAsync( )
    {
        var message = new Yee.Api.Eto.FlashDeliveryStatusNodeEto
        {
            FlashDeliveryNO = "J02325010223170",
            StatusNodeType = 30,
            StatusNodeValue = new Yee.Api.Eto.FlashDeliveryStatusNodeValueObjectEto { ValueString = DateTime.Now.ToString(), DeliverName = "qweqwe234234" },
            CreatedOn = DateTime.Now
        };
        var messageJson = Newtonsoft.Json.JsonConvert.SerializeObject(message);
        return Task.CompletedTask;
    }

}
