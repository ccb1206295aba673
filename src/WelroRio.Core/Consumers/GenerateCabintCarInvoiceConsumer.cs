/*
 * Forwards each message from the GenerateCabintCarInvoiceDetails queue unchanged to the injected
 * API and logs the outcome. HandleMessageAsync prints the message, logs it through a template and
 * awaits SendMessageAsync. It reports a yellow warning with Message, ErrCode and ErrMsg when
 * IsError is set, or a green info line otherwise. Exceptions are logged with the message and
 * rethrown.
 */
using System;
using System.Threading.Tasks;
using WelroRio.Core.Api;
using WelroRio.Core.Consumers;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace WelroRio.Core.Consumers;

using static WelroRio.Core.Api.GenerateCabintCarInvoiceApi;
using Yee.Api;
/// <summary>
/// 生成报关单数据
/// </summary>
public sealed class GenerateCabintCarInvoiceConsumer : BaseMessageConsumer<string>
{
    private readonly AbstractMessageApi<CabintCarInvoiceDetailResponse> _api;

    /// <summary>
    /// The GenerateCabintCarInvoiceDetails queue constant fills both the second and third base
    /// arguments.
    /// </summary>
    public GenerateCabintCarInvoiceConsumer(IOptions<RabbitMQAppSettings> options,
        ILogger<GenerateCabintCarInvoiceConsumer> logger,
        AbstractMessageApi<CabintCarInvoiceDetailResponse> api)
        : base(
            RabbitMqExchangeAndKeyConst.GenerateCabintCarInvoiceDetails.Exchange,
            RabbitMqExchangeAndKeyConst.GenerateCabintCarInvoiceDetails.Queue,
            RabbitMqExchangeAndKeyConst.GenerateCabintCarInvoiceDetails.Queue,
            logger, options)
    {
        _api = api;
    }

    protected override async Task HandleMessageAsync(string message)
    {
        try
        {
            Console.WriteLine(message);
            _logger.LogInformation("生成报关单明细数据{0}", message);
            var generateCabintCarInvoiceResponse = await _api.SendMessageAsync(message);
            // An error flagged by IsError is only logged, and the handler still completes without
            // throwing.
            if (generateCabintCarInvoiceResponse.IsError)
            {
                Console.ForegroundColor = ConsoleColor.Yellow;
                var msg = $"{typeof(GenerateCabintCarInvoiceConsumer)}消费返回提示:({generateCabintCarInvoiceResponse.Message}/{generateCabintCarInvoiceResponse.ErrCode}/{generateCabintCarInvoiceResponse.ErrMsg})";
                Console.WriteLine(msg);
                _logger.LogWarning(msg);
            }
            else
            {
                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine("【" + generateCabintCarInvoiceResponse.Message + "】");
                _logger.LogInformation("【" + generateCabintCarInvoiceResponse.Message + "】");
            }
        }
        catch (Exception ex)
        {
            var msg = $"{typeof(GenerateCabintCarInvoiceConsumer)}消费异常:({ex.Message}/{ex.InnerException}/【{message}】)";
            _logger.LogError(msg);
            Console.ForegroundColor = ConsoleColor.Red;
            Console.WriteLine(msg);
            // Rethrows with the original stack trace after logging the message that failed.
            throw;
        }
        finally
        {
            // Always restores white console text and adds a blank line, even after the rethrow.
            Console.ForegroundColor = ConsoleColor.White;
            Console.WriteLine();
        }
    }
}
