/*
 * Sets up the console and the global Serilog logger for the consumer host, then hands that logger
 * to the host. Each of the three file sinks takes a single level, and their paths come from the
 * RabbitMQAppSettings section. The method must run before the builder is built, because UseSerilog
 * changes how the host is set up.
 */
using Serilog;

namespace WelroRio.Web;

public static class GalrenexErpBuilderServicesExtensions
{
    public static IHostApplicationBuilder AddLogServices(this WebApplicationBuilder iBuilder)
    {
        // UTF-8 output is set before anything is printed so the Chinese title and banner text show
        // correctly.
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Console.Title = "RabbitMQ消费端程序";

        // A missing key in the RabbitMQAppSettings section prints as an empty value here rather
        // than failing.
        Console.WriteLine($"MQ版本批次号{iBuilder.Configuration.GetSection("RabbitMQAppSettings")["RabbitMQDefaultBatch"]} | MQ服务器环境[{iBuilder.Configuration.GetSection("RabbitMQAppSettings")["VirtualHost"]}] | MQ服务器地址[{iBuilder.Configuration.GetSection("RabbitMQAppSettings")["Hostname"]}]");
        // The minimum level is Debug, but each sub-logger passes one exact level, so Debug and
        // Fatal events reach none of these files. A missing path key throws during startup. Each
        // file rolls daily, keeps 31 files and is capped at 1024*1024*1024 = 1,073,741,824 bytes.
        // Because rollOnFileSizeLimit is false, events past that cap are dropped until the next
        // day's file.
        Log.Logger = new LoggerConfiguration()
            .MinimumLevel.Debug()
            // 警告日志
            .WriteTo.Logger(lc => lc
                .Filter.ByIncludingOnly(e => e.Level == Serilog.Events.LogEventLevel.Warning)
                .WriteTo.File(iBuilder.Configuration["RabbitMQAppSettings:logUrlWarning"] ?? throw new Exception("配置文件未指定日志路径，请检查！"), restrictedToMinimumLevel: Serilog.Events.LogEventLevel.Verbose,
                    outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss} [{Level}] {Message}{NewLine}{Exception}",
                    rollOnFileSizeLimit: false, fileSizeLimitBytes: 1024 * 1024 * 1024,
                    rollingInterval: Serilog.RollingInterval.Day,
                    retainedFileCountLimit: 31
                ))
            // Information
            .WriteTo.Logger(lc => lc
                .Filter.ByIncludingOnly(e =>
                    e.Level == Serilog.Events.LogEventLevel.Information &&
                    e.Properties.TryGetValue("SourceContext", out var ctx) &&
                    ctx.ToString().Contains("Consumer"))
                .WriteTo.File(iBuilder.Configuration["RabbitMQAppSettings:logUrlInformation"] ?? throw new Exception("配置文件未指定日志路径，请检查！"),
                    restrictedToMinimumLevel: Serilog.Events.LogEventLevel.Verbose,
                    outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss} [{Level}] {Message}{NewLine}{Exception}",
                    rollOnFileSizeLimit: false, fileSizeLimitBytes: 1024 * 1024 * 1024,
                    rollingInterval: Serilog.RollingInterval.Day,
                    retainedFileCountLimit: 31
                ))
            // 错误日志
            .WriteTo.Logger(lc => lc
                .Filter.ByIncludingOnly(e => e.Level == Serilog.Events.LogEventLevel.Error)
                .WriteTo.File(iBuilder.Configuration["RabbitMQAppSettings:logUrlError"] ?? throw new Exception("配置文件未指定日志路径，请检查！"),
                    restrictedToMinimumLevel: Serilog.Events.LogEventLevel.Verbose,
                    outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss} [{Level}] {Message}{NewLine}{Exception}",
                    rollOnFileSizeLimit: false, fileSizeLimitBytes: 1024 * 1024 * 1024,
                    rollingInterval: Serilog.RollingInterval.Day,
                    retainedFileCountLimit: 31
                ))
            .CreateLogger();
        // With no arguments, UseSerilog routes host logging to the static Log.Logger, so the
        // assignment above must come first. ILogger<T> categories become SourceContext, which the
        // Information filter checks for "Consumer".
        iBuilder.Host.UseSerilog();
        return iBuilder;
    }
}
