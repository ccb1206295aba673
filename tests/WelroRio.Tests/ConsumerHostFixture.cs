/*
 * Builds one generic host that runs the program's consumer registrations against a local broker,
 * with in-memory settings whose three back-end base URLs point at the in-process BackEndListener.
 * xUnit shares this fixture across the "consumers" collection, so the host, listener and captured
 * logs are created once and every test must tell its own requests apart by a marker. Publish waits
 * for the target queue to have a consumer before sending, since a message published before its
 * queue exists and is bound would not reach it. Every log entry of every level and category is
 * kept in Logs.
 */
using System.Collections.Concurrent;
using System.Text;
using Microsoft.Extensions.Hosting;
using RabbitMQ.Client;
using RabbitMQ.Client.Exceptions;
using WelroRio.Web;

namespace WelroRio.Tests;

/// <summary>
/// The consumers as the program registers them (AddConsumerServices), on the test virtual host
/// created by stubs/rabbitmq/start.sh, with the three base URLs pointing at the tests' own listener.
/// </summary>
public sealed class ConsumerHostFixture : IAsyncLifetime
{
    public const string VirtualHost = "welrorio-tests";
    /// <summary>
    /// Public constant fed into the RetryMaxCount setting below, so any test reading it sees the
    /// value the consumers run with.
    /// </summary>
    public const int RetryMaxCount = 3;

    /// <summary>
    /// Created during construction, before InitializeAsync, so its Url is already known when
    /// Settings builds the base URLs.
    /// </summary>
    public BackEndListener BackEnd { get; } = new();
    /// <summary>
    /// Null until InitializeAsync has run.
    /// </summary>
    public IHost Host { get; private set; }
    public ConcurrentQueue<(string Category, LogLevel Level, string Message)> Logs { get; } = new();

    public static Dictionary<string, string> Settings(string backEndUrl) => new()
    {
        ["RabbitMQAppSettings:Hostname"] = "127.0.0.1",
        ["RabbitMQAppSettings:Username"] = "guest",
        ["RabbitMQAppSettings:Password"] = "guest",
        ["RabbitMQAppSettings:VirtualHost"] = VirtualHost,
        ["RabbitMQAppSettings:appKey"] = "test-key",
        ["RabbitMQAppSettings:appSecret"] = "test-secret",
        ["RabbitMQAppSettings:customerCode"] = "1600",
        ["RabbitMQAppSettings:baseUrl"] = backEndUrl + "/erp",
        ["RabbitMQAppSettings:SynotiaBaseUrl"] = backEndUrl + "/synotia",
        ["RabbitMQAppSettings:FinanceBaseUrl"] = backEndUrl + "/finance",
        ["RabbitMQAppSettings:MaxConcurrency"] = "8",
        ["RabbitMQAppSettings:MinRequestIntervalMs"] = "0",
        ["RabbitMQAppSettings:RetryMaxCount"] = RetryMaxCount.ToString(),
        ["RabbitMQAppSettings:RetryIntevalMilliSecond"] = "200",
        ["RabbitMQAppSettings:MqQos"] = "10",
        ["RabbitMQAppSettings:CronExpression"] = "*/5 * * * *",
        ["RabbitMQAppSettings:RabbitMQDefaultBatch"] = ".Tests",
    };

    public async Task InitializeAsync()
    {
        var builder = Microsoft.Extensions.Hosting.Host.CreateApplicationBuilder();
        builder.Configuration.AddInMemoryCollection(Settings(BackEnd.Url)!);
        // Clearing providers first means log output goes only to the capturing provider, not the
        // console.
        builder.Logging.ClearProviders();
        builder.Logging.AddProvider(new CapturingLoggerProvider(Logs));
        builder.Services.AddConsumerServices(builder.Configuration);
        Host = builder.Build();
        // Publish does not rely on StartAsync having finished queue setup; it polls for a consumer
        // itself.
        await Host.StartAsync();
    }

    /// <summary>Publishes to the exchange once the queue named by the routing key has its consumer.</summary>
    public void Publish(string exchange, string routingKey, string message, string virtualHost = VirtualHost)
    {
        using var connection = new ConnectionFactory { HostName = "127.0.0.1", VirtualHost = virtualHost }.CreateConnection();
        // The queue is checked before each wait: at most 100 waits of 200 ms (about 20 s), then
        // one last check, then TimeoutException.
        for (var attempt = 0; !HasConsumer(connection, routingKey); attempt++)
        {
            if (attempt == 100)
            {
                throw new TimeoutException($"no consumer on queue {routingKey}");
            }
            Thread.Sleep(200);
        }
        using var channel = connection.CreateModel();
        // No basic properties and no mandatory flag, so the body is plain UTF-8 bytes and nothing
        // reports an unroutable message.
        channel.BasicPublish(exchange, routingKey, null, Encoding.UTF8.GetBytes(message));
    }

    private static bool HasConsumer(IConnection connection, string queue)
    {
        // A fresh channel per probe, because a failed passive declare closes the channel it ran
        // on.
        using var probe = connection.CreateModel();
        try
        {
            return probe.QueueDeclarePassive(queue).ConsumerCount > 0;
        }
        catch (OperationInterruptedException)
        {
            return false; // 队列尚未声明
        }
    }

    /// <summary>
    /// The host stops before the listener is disposed, so consumers still finishing a request do
    /// not hit a closed back end.
    /// </summary>
    public async Task DisposeAsync()
    {
        await Host.StopAsync();
        Host.Dispose();
        await BackEnd.DisposeAsync();
    }

    private sealed class CapturingLoggerProvider(ConcurrentQueue<(string, LogLevel, string)> logs) : ILoggerProvider
    {
        public ILogger CreateLogger(string categoryName) => new CapturingLogger(categoryName, logs);
        public void Dispose() { }
    }

    private sealed class CapturingLogger(string category, ConcurrentQueue<(string, LogLevel, string)> logs) : ILogger
    {
        /// <summary>
        /// Scopes are ignored and every level is enabled; each entry stores its category, level and
        /// formatted text.
        /// </summary>
        public IDisposable BeginScope<TState>(TState state) where TState : notnull => null;
        public bool IsEnabled(LogLevel logLevel) => true;
        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter) =>
            logs.Enqueue((category, logLevel, formatter(state, exception)));
    }
}

/// <summary>
/// xUnit creates one ConsumerHostFixture for every class marked [Collection("consumers")] and does
/// not run those classes in parallel.
/// </summary>
[CollectionDefinition("consumers")]
public class ConsumerCollection : ICollectionFixture<ConsumerHostFixture>
{
}
