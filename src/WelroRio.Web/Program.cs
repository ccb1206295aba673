/*
 * Builds the web host in order: consumer services, Serilog, Hangfire storage and the monitor task
 * are registered first. After Build, the recurring jobs are scheduled from the built services, and
 * the root and dashboard endpoints are mapped before Run blocks.
 */
using WelroRio.Web;
using Galrenex.BackgroundJobs.HangfireCore;
using WelroRio.Web.HangfireTasks;

namespace WelroRio.Web;

public class Program
{
    public static void Main(string[] args)
    {
        WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
        builder.Services.AddConsumerServices(builder.Configuration);
        builder.AddLogServices();
        builder.Services.AddGalrenexHangfireCache();
        builder.Services.RegisterTask<RabbitMQConsumerMonitorTask>();

        WebApplication app = builder.Build();
        app.Services.RegisterConfiguredRecurringJobs();
        app.MapGet("/",() => "This is a Erp RabbitMq Consumer WebApplication,go to url '/hangfire' to see Tasks " );
        app.UseGalrenexHangfireDashboard();
        app.Run();
    }
}
