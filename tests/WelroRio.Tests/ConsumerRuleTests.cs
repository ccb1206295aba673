/*
 * Exercises the consumer jobs end to end against RabbitMQ and the shared ConsumerHostFixture. A
 * test publishes a message, the hosted consumer calls the BackEndListener, and the listener
 * records each request and replies with the status and body scripted for a marker. The test then
 * checks request counts, paths, bodies and the fixture's captured logs. The fixture, its listener
 * and its log list are shared by every test in the "consumers" collection, so each test finds its
 * own traffic by a fresh marker and counts log entries relative to what was already there. The
 * probe tests instead run a private ProbeConsumer on vhost "/" and delete its queue and exchange
 * before and after.
 */
using System.Reflection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using RabbitMQ.Client;
using RabbitMQConsumer.Core;
using WelroRio.Core;
using WelroRio.Core.Consumers;
using WelroRio.Web.HangfireTasks;
using Const = Yee.Api.RabbitMqExchangeAndKeyConst;

namespace WelroRio.Tests;

/// <summary>
/// The rules the consumer jobs rest on: retry and requeue, how each consumer treats the back end's
/// answer, the Apis' branches, and the consumer monitor.
/// </summary>
[Collection("consumers")]
public class ConsumerRuleTests(ConsumerHostFixture fixture)
{
    private BackEndListener BackEnd => fixture.BackEnd;

    [Fact]
    public async Task Failed_message_is_requeued_until_the_retry_limit_then_rejected()
    {
        // 首次投递，再由 quorum 队列的 x-delivery-count 计 1 至 RetryMaxCount 次
        var tries = ConsumerHostFixture.RetryMaxCount + 1;
        var marker = BackEndListener.NewMarker();
        // Every attempt is answered with status 500, so no try can succeed and the message is
        // redelivered up to the limit.
        BackEnd.Answer(marker, Enumerable.Repeat((500, "{}"), tries).ToArray());
        Func<(string, LogLevel Level, string Message), bool> rejected = l => l.Level == LogLevel.Error && l.Message.Contains("超过最大重试次数");
        // The log list is shared, so the rejection count is taken before publishing and the
        // assertion below expects exactly one more.
        var rejections = fixture.Logs.Count(rejected);
        fixture.Publish(Const.CreateFeeService.Exchange, Const.CreateFeeService.Queue, $$"""{"FeeNo":"{{marker}}"}""");
        await BackEnd.WaitFor(r => r.Text.Contains(marker), tries);
        // Waiting after the expected count has arrived gives a retry beyond the limit time to show
        // up in the count below.
        await Task.Delay(1500);
        Assert.Equal(tries, BackEnd.All(r => r.Text.Contains(marker)).Count);
        Assert.Equal(rejections + 1, fixture.Logs.Count(rejected));
    }

    /// <summary>A consumer of the tests' own queue on the vhost "/", whose default queue type is classic: each message fails, and so does its restart where restartFails.</summary>
    private sealed class ProbeConsumer(bool restartFails = false) : BaseMessageConsumer<string>(ProbeQueue, ProbeQueue, ProbeQueue, NullLogger.Instance, ProbeOptions())
    {
        /// <summary>
        /// Written by the consumer's message handling and read by the test, hence the Interlocked
        /// increment.
        /// </summary>
        public int Tries;

        /// <summary>
        /// Every delivery fails, so Tries counts exactly how many times the message was handed to
        /// the handler.
        /// </summary>
        protected override Task HandleMessageAsync(string message)
        {
            Interlocked.Increment(ref Tries);
            throw new InvalidOperationException(message);
        }

        /// <summary>
        /// Only the stop step is made to fail; without restartFails the base consumer stops
        /// normally.
        /// </summary>
        public override Task StopAsync(CancellationToken cancellationToken) =>
            restartFails ? throw new InvalidOperationException("restart failed") : base.StopAsync(cancellationToken);
    }

    /// <summary>
    /// Passed three times to the base constructor and used as both exchange and routing key when
    /// publishing, so the probe needs no other names.
    /// </summary>
    private const string ProbeQueue = "WelroRio.Tests.Probe";

    /// <summary>
    /// Reuses the fixture's settings and replaces only the virtual host with "/", so the probe
    /// consumer connects to that vhost rather than the fixture's.
    /// </summary>
    private static IOptions<RabbitMQAppSettings> ProbeOptions()
    {
        var settings = ConsumerHostFixture.Settings("http://127.0.0.1:1");
        settings["RabbitMQAppSettings:VirtualHost"] = "/";
        return Options.Create(new ConfigurationBuilder().AddInMemoryCollection(settings!).Build().GetSection("RabbitMQAppSettings").Get<RabbitMQAppSettings>());
    }

    /// <summary>
    /// Removes the probe exchange and queue on vhost "/" so each probe test starts with no
    /// leftovers. QueueDelete returns how many messages the queue still held, which the
    /// channel-closed test checks.
    /// </summary>
    private static uint DeleteProbeQueue()
    {
        using var connection = new ConnectionFactory { HostName = "127.0.0.1", VirtualHost = "/" }.CreateConnection();
        using var channel = connection.CreateModel();
        channel.ExchangeDelete(ProbeQueue);
        return channel.QueueDelete(ProbeQueue);
    }

    /// <summary>
    /// Clears leftovers, starts a new probe consumer and publishes one "probe" message to it on
    /// vhost "/". The caller owns the returned consumer and disposes it.
    /// </summary>
    private async Task<ProbeConsumer> ProbeWithOneMessage()
    {
        DeleteProbeQueue();
        var consumer = new ProbeConsumer();
        await consumer.StartAsync(CancellationToken.None);
        fixture.Publish(ProbeQueue, ProbeQueue, "probe", "/");
        return consumer;
    }

    /// <summary>
    /// Reaches the base class's private _connection by reflection and closes it, breaking the
    /// consumer's link to the broker without calling StopAsync. This depends on the field keeping
    /// that name.
    /// </summary>
    private static void CloseConnection(BaseMessageConsumer<string> consumer) =>
        ((IConnection)typeof(BaseMessageConsumer<string>).GetField("_connection", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(consumer)).Close();

    [Fact]
    public async Task Retry_limit_holds_on_a_vhost_whose_default_queue_type_is_classic()
    {
        using var consumer = await ProbeWithOneMessage();
        // 2.5 seconds is allowed for the first delivery plus every retry. Afterwards exactly
        // RetryMaxCount + 1 handler runs must have happened, no more and no fewer.
        await Task.Delay(2500);
        Assert.Equal(ConsumerHostFixture.RetryMaxCount + 1, consumer.Tries);
        // The consumer is stopped before the queue is deleted, so nothing is still consuming when
        // the queue goes.
        await consumer.StopAsync(CancellationToken.None);
        DeleteProbeQueue();
    }

    [Fact]
    public async Task Channel_closed_during_the_retry_interval_leaves_the_message_to_the_broker()
    {
        using var consumer = await ProbeWithOneMessage();
        // Spins until the first failure has been handled, so the connection is closed while the
        // message waits out its retry interval.
        while (consumer.Tries == 0)
        {
            await Task.Delay(10);
        }
        CloseConnection(consumer);
        await Task.Delay(1000);
        // One remaining message means the unacknowledged delivery went back to the queue when the
        // connection closed, rather than being lost.
        Assert.Equal(1u, DeleteProbeQueue());
    }

    /// <summary>
    /// Each case answers with HTTP 200 but with an error body in the format that consumer reads. A
    /// retried consumer must call twice and log an Error; the others must call once and log a
    /// Warning.
    /// </summary>
    public static TheoryData<string, string, string, string, bool> BadAnswers => new()
    {
        // exchange, routing key, message, first answer, retried (else warned and acknowledged)
        { Const.SyncEndParcel.Exchange, Const.SyncEndParcel.RoutingKey, """{"TrackingNumber":"MARKER"}""", """{"isError":true,"errCode":"E01","errMsg":"MARKER"}""", true },
        { RabbitMQExchangeConsts.POSConsts.Exchange, RabbitMQExchangeConsts.POSConsts.RoutingKey, """{"OrderNo":"MARKER"}""", """{"status":500,"message":"MARKER"}""", true },
        { Const.SyncBusinessExpressStatus.Exchange, Const.SyncBusinessExpressStatus.Queue, """{"ExpressNo":"MARKER"}""", """{"isError":true,"message":"MARKER"}""", false },
        { Const.SyncWarehouseToThirdParty.Exchange, Const.SyncWarehouseToThirdParty.RoutingKey, """{"Code":"MARKER"}""", """{"success":false,"msg":"MARKER"}""", false },
        { Const.CreateFeeService.Exchange, Const.CreateFeeService.Queue, """{"FeeNo":"MARKER"}""", """{"status":500,"message":"MARKER"}""", false },
    };

    [Theory, MemberData(nameof(BadAnswers))]
    public async Task Consumer_retries_or_warns_on_a_failed_answer(string exchange, string routingKey, string message, string answer, bool retried)
    {
        var marker = BackEndListener.NewMarker();
        // Only one answer is scripted for the marker: the failed one that the first request
        // receives.
        BackEnd.Answer(marker, (200, answer.Replace("MARKER", marker)));
        fixture.Publish(exchange, routingKey, message.Replace("MARKER", marker));
        await BackEnd.WaitFor(r => r.Text.Contains(marker), retried ? 2 : 1);
        // The extra pause lets any unexpected further request arrive before the count is checked.
        await Task.Delay(1500);
        Assert.Equal(retried ? 2 : 1, BackEnd.All(r => r.Text.Contains(marker)).Count);
        var level = retried ? LogLevel.Error : LogLevel.Warning;
        // Each error body carries the marker, so the expected log entry can be told apart from
        // other tests' entries.
        Assert.Contains(fixture.Logs, l => l.Level == level && l.Message.Contains(marker));
    }

    [Fact]
    public async Task Lastmile_statuses_are_sent_in_order_and_dispatch_failures_split_by_deliveries()
    {
        var marker = BackEndListener.NewMarker();
        // Three statuses and two order codes give four requests. The first request carries both
        // codes. The dispatch-failure status is split, so the code delivered twice goes alone to
        // the redelivering callback and the code delivered once goes alone to the Hoout callback.
        var message = $$"""
            {"Status":[5,0,3],"TransportType":100,"OpLocation":{"Country":"CN","Province":"GD","City":"SZ"},
             "LogisticsOrderCodes":[{"LogisticsOrderCode":"{{marker}}-A","DeliveriedTimes":2},{"LogisticsOrderCode":"{{marker}}-B","DeliveriedTimes":1}]}
            """;
        fixture.Publish(Const.EndParcelLastmileStatusCallback.Exchange, Const.EndParcelLastmileStatusCallback.RoutingKey, message);
        var requests = await BackEnd.WaitFor(r => r.Text.Contains(marker), 4, 40);
        Assert.Equal(
            new[] { "LastmileGtmsAcceptCallback", "LastmileGtmsRedeliveringCallback", "LastmileHooutCallback", "LastmileGtmsignCallback" },
            requests.Select(r => r.Path.Replace("Galrenex/Lastmile/", "")));
        // OpLocation is sent as country, province and city joined without separators.
        Assert.Equal("CNGDSZ", (string)requests[0].Body["OpLocation"]);
        Assert.Equal(2, requests[0].Body["LogisticsOrderCodes"].AsArray().Count);
        Assert.Equal($"{marker}-A", (string)requests[1].Body["LogisticsOrderCodes"].AsArray().Single()["LogisticsOrderCode"]);
        Assert.Equal($"{marker}-B", (string)requests[2].Body["LogisticsOrderCodes"].AsArray().Single()["LogisticsOrderCode"]);
    }

    /// <summary>
    /// Platform 4 sends the inbound to the TaoBao path with the express number under MailNo, and
    /// platform 1 sends it to the ForwardCall path under ExpressNo. Both go to the "synotia" back
    /// end.
    /// </summary>
    [Theory]
    [InlineData(4, "Galrenex/TaoBao/WarehouseInbound", "MailNo")]
    [InlineData(1, "Galrenex/ForwardCall/Inbound", "ExpressNo")]
    public async Task Warehouse_inbound_goes_to_TaoBao_or_PDD_by_platform(int platformType, string path, string expressField)
    {
        var marker = BackEndListener.NewMarker();
        var message = $$"""{"PlatformType":{{platformType}},"ExpressNo":"{{marker}}","ExecuteTime":"2026-12-01T08:00:00","WarehouseId":7,"FailCode":2,"Weight":300}""";
        fixture.Publish(Const.SendPopConsoInbound.Exchange, Const.SendPopConsoInbound.RoutingKey, message);
        var request = (await BackEnd.WaitFor(r => r.Text.Contains(marker))).Single();
        Assert.Equal(("synotia", path), (request.BackEnd, request.Path));
        Assert.Equal((marker, 300), ((string)request.Body[expressField], (int)request.Body["Weight"]));
    }

    /// <summary>
    /// Platform 4 splits by BizAction, 0 to ParcelDestroy and 1 to WarehouseSign, while platform 1
    /// with BizAction 0 goes to FirstBizActionNotice. WarehouseId must arrive as the integer 7.
    /// </summary>
    [Theory]
    [InlineData(4, 0, "Galrenex/TaoBao/ParcelDestroy", "MailNo")]
    [InlineData(4, 1, "Galrenex/TaoBao/WarehouseSign", "MailNo")]
    [InlineData(1, 0, "Galrenex/ForwardCall/FirstBizActionNotice", "ExpressNo")]
    public async Task Warehouse_sign_goes_to_TaoBao_or_PDD_by_platform_and_action(int platformType, int bizAction, string path, string expressField)
    {
        var marker = BackEndListener.NewMarker();
        var message = $$"""{"PlatformType":{{platformType}},"BizAction":{{bizAction}},"ExpressNo":"{{marker}}","ExecuteTime":"2026-12-01T08:00:00","WarehouseId":7,"RejectCode":2}""";
        fixture.Publish(Const.SendActionNotice.Exchange, Const.SendActionNotice.RoutingKey, message);
        var request = (await BackEnd.WaitFor(r => r.Text.Contains(marker))).Single();
        Assert.Equal(("synotia", path), (request.BackEnd, request.Path));
        Assert.Equal((marker, 7L), ((string)request.Body[expressField], (long)request.Body["WarehouseId"]));
    }

    [Fact]
    public async Task Monitor_restarts_a_consumer_whose_connection_was_closed()
    {
        // Uses the consumer the shared host runs. The monitor restarts it, so later tests in the
        // collection still find it consuming.
        var consumer = fixture.Host.Services.GetServices<IHostedService>().OfType<SyncReverseNoticeConsumer>().Single();
        CloseConnection(consumer);
        Assert.False(consumer.IsActive());

        // One direct run of the monitor task's ExecuteAsync must find the inactive consumer and
        // reconnect it.
        await ActivatorUtilities.CreateInstance<RabbitMQConsumerMonitorTask>(fixture.Host.Services).ExecuteAsync();

        Assert.Contains(fixture.Logs, l => l.Level == LogLevel.Warning && l.Message == "消费者 SyncReverseNoticeConsumer 已重新连接");
        var marker = BackEndListener.NewMarker();
        // A new message must reach api/SyncReverseNotice, which shows the reconnected consumer
        // actually consumes.
        fixture.Publish(Const.SyncReverseNotice.Exchange, Const.SyncReverseNotice.RoutingKey, $$"""{"OrderCode":"{{marker}}"}""");
        var request = (await BackEnd.WaitFor(r => r.Text.Contains(marker))).Single();
        Assert.Equal("api/SyncReverseNotice", request.Path);
    }

    [Fact]
    public async Task Monitor_goes_on_to_the_next_consumer_when_a_restart_fails()
    {
        DeleteProbeQueue();
        // A separate host holds two probe consumers on the same queue, leaving the shared fixture
        // untouched; the first is built so that its restart fails.
        var builder = Microsoft.Extensions.Hosting.Host.CreateApplicationBuilder();
        builder.Services.AddSingleton<RabbitMQConsumerMonitor>();
        builder.Services.AddSingleton<IHostedService>(_ => new ProbeConsumer(restartFails: true));
        builder.Services.AddSingleton<IHostedService>(_ => new ProbeConsumer());
        using var host = builder.Build();
        var consumers = host.Services.GetServices<IHostedService>().OfType<ProbeConsumer>().ToList();
        // Both connections are closed so that the monitor finds both consumers inactive.
        consumers.ForEach(CloseConnection);

        await host.Services.GetRequiredService<RabbitMQConsumerMonitor>().StartMonitor();

        // Polls for up to 50 × 100 ms = 5 s for the second consumer to come back.
        for (var waited = 0; !consumers[1].IsActive() && waited < 50; waited++)
        {
            await Task.Delay(100);
        }
        // The first consumer stays down and the second is restarted, so one failed restart does
        // not end the monitor's pass.
        Assert.Equal((false, true), (consumers[0].IsActive(), consumers[1].IsActive()));
        await consumers[1].StopAsync(CancellationToken.None);
        DeleteProbeQueue();
    }
}
