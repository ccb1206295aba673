/*
 * Checks the Hangfire helper library in the ways the program relies on. Tasks added with
 * RegisterTask become recurring jobs in JobStorage once RegisterConfiguredRecurringJobs runs, and
 * types that are not tasks are refused. IHangfireTaskManager triggers one-off runs of sync and
 * async tasks, and the dashboard serves local requests only. The probe tasks report a run through
 * static TaskCompletionSource fields, since the instance that runs is resolved by the job and not
 * created by the test.
 */
using System.Net;
using Galrenex.BackgroundJobs.HangfireCore;
using Galrenex.BackgroundJobs.HangfireCore.Services;
using Hangfire;
using Hangfire.Storage;
using Microsoft.Extensions.Hosting;
using WelroRio.Web;
using WelroRio.Web.HangfireTasks;

namespace WelroRio.Tests;

/// <summary>
/// The Hangfire helper library as the program uses it, and its other calls.
/// </summary>
public class HangfireLibraryTests
{
    public class SyncProbeTask : ISyncHangfireTask
    {
        /// <summary>
        /// RunContinuationsAsynchronously keeps the awaiting test from continuing on the job
        /// worker's thread, and TrySetResult tolerates a second run.
        /// </summary>
        public static readonly TaskCompletionSource Ran = new(TaskCreationOptions.RunContinuationsAsynchronously);
        /// <summary>
        /// The cron passed to RegisterTask in the first test takes the place of this empty one.
        /// </summary>
        public string CronExpression => string.Empty;
        public void Execute() => Ran.TrySetResult();
    }

    public class AsyncProbeTask : IAsyncHangfireTask
    {
        public static readonly TaskCompletionSource Ran = new(TaskCreationOptions.RunContinuationsAsynchronously);
        public string CronExpression => string.Empty;
        public Task ExecuteAsync()
        {
            Ran.TrySetResult();
            return Task.CompletedTask;
        }
    }

    [Fact]
    public void Registered_tasks_become_recurring_jobs_with_their_cron()
    {
        // AddConsumerServices reads the fixture's settings; the back end URL is never called in
        // this test.
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(ConsumerHostFixture.Settings("http://127.0.0.1:1")!).Build();
        var services = new ServiceCollection().AddLogging();
        services.AddConsumerServices(configuration);
        services.AddGalrenexHangfireCache();
        services.RegisterTask<RabbitMQConsumerMonitorTask>();
        services.RegisterTask<SyncProbeTask>("0 3 * * *");
        services.RegisterTask<AsyncProbeTask>();
        using var provider = services.BuildServiceProvider();

        // Job ids are the task's full type name with dots replaced by underscores, a nested type
        // keeping its "+", followed by "-default".
        provider.RegisterConfiguredRecurringJobs();

        using var connection = provider.GetRequiredService<JobStorage>().GetConnection();
        var jobs = connection.GetRecurringJobs().ToDictionary(j => j.Id, j => j.Cron);
        // AsyncProbeTask is absent because it has neither a cron of its own nor one passed at
        // registration.
        Assert.Equal(new Dictionary<string, string>
        {
            ["WelroRio_Web_HangfireTasks_RabbitMQConsumerMonitorTask-default"] = "*/5 * * * *",
            ["WelroRio_Tests_HangfireLibraryTests+SyncProbeTask-default"] = "0 3 * * *"
        }, jobs);
    }

    [Fact]
    public void A_type_that_is_no_task_is_refused()
    {
        // HangfireLibraryTests implements neither task interface, so registration throws at once.
        Assert.Throws<ArgumentException>(() => new ServiceCollection().RegisterTask<HangfireLibraryTests>());
    }

    [Fact]
    public async Task Triggered_jobs_run_their_task()
    {
        var builder = Host.CreateApplicationBuilder();
        builder.Services.AddGalrenexHangfireCache();
        builder.Services.AddScoped<SyncProbeTask>();
        builder.Services.AddScoped<AsyncProbeTask>();
        using var host = builder.Build();
        await host.StartAsync();

        var manager = host.Services.GetRequiredService<IHangfireTaskManager>();
        // Both kinds are triggered; the probe types are registered as scoped services for the jobs
        // to resolve.
        manager.TriggerSyncJob<SyncProbeTask>();
        manager.TriggerAsyncJob<AsyncProbeTask>();

        // The 30-second limit turns a job that never runs into a failure instead of a hung test.
        await Task.WhenAll(SyncProbeTask.Ran.Task, AsyncProbeTask.Ran.Task).WaitAsync(TimeSpan.FromSeconds(30));
        await host.StopAsync();
    }

    [Fact]
    public async Task Dashboard_answers_requests_from_this_machine_only()
    {
        var builder = WebApplication.CreateSlimBuilder();
        // Port 0 lets the system pick a free port, which is read back from app.Urls.
        builder.WebHost.UseUrls("http://127.0.0.1:0");
        builder.Logging.ClearProviders();
        builder.Services.AddGalrenexHangfireCache();
        await using var app = builder.Build();
        // 另一台机器的请求：远端地址取自测试的请求头
        app.Use((context, next) =>
        {
            // This middleware must be added before the dashboard so that the dashboard sees the
            // rewritten address.
            if (context.Request.Headers.TryGetValue("X-Test-Remote", out var remote))
            {
                context.Connection.RemoteIpAddress = IPAddress.Parse(remote);
            }
            return next();
        });
        app.UseGalrenexHangfireDashboard();
        await app.StartAsync();

        using var client = new HttpClient { BaseAddress = new Uri(app.Urls.First()) };
        Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("/hangfire")).StatusCode);
        var fromElsewhere = new HttpRequestMessage(HttpMethod.Get, "/hangfire/recurring") { Headers = { { "X-Test-Remote", "192.0.2.7" } } };
        Assert.Equal(HttpStatusCode.Unauthorized, (await client.SendAsync(fromElsewhere)).StatusCode);
        await app.StopAsync();
    }
}
