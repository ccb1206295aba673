/*
 * Builds a web application with AddLogServices, with the three log paths pointed at a fresh
 * temporary folder. It writes entries through a consumer category and the Program category, then
 * reads each file back. Only the consumer category's information may reach the information file,
 * and warnings and errors each land in their own file. The second test shows that the start fails
 * when no log paths are configured.
 */
using Serilog;
using WelroRio.Web;

namespace WelroRio.Tests;

/// <summary>
/// The program's start-up logging (AddLogServices): one file each for warnings, consumer information and errors.
/// </summary>
public class LogServicesTests
{
    [Fact]
    public void Warnings_consumer_information_and_errors_go_to_their_files()
    {
        // A new folder for each run, so each file pattern matches exactly one file.
        var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        var builder = WebApplication.CreateBuilder();
        builder.Configuration.AddInMemoryCollection(new Dictionary<string, string>
        {
            ["RabbitMQAppSettings:logUrlWarning"] = Path.Combine(folder, "warning-.log"),
            ["RabbitMQAppSettings:logUrlInformation"] = Path.Combine(folder, "information-.log"),
            ["RabbitMQAppSettings:logUrlError"] = Path.Combine(folder, "error-.log"),
        }!);
        builder.AddLogServices();
        using (var app = builder.Build())
        {
            var loggers = app.Services.GetRequiredService<ILoggerFactory>();
            var consumer = loggers.CreateLogger("WelroRio.Core.Consumers.FeeServiceMessageConsumer");
            consumer.LogInformation("consumer information");
            // This entry must appear in no file, so the information file holds only the consumer's
            // line.
            loggers.CreateLogger("WelroRio.Web.Program").LogInformation("other information");
            consumer.LogWarning("a warning");
            consumer.LogError("an error");
        }
        // Disposing the app and closing Serilog's static logger make sure every entry is written
        // before the files are read.
        Log.CloseAndFlush();

        // The file names get a suffix, hence the "-*" pattern. The text after the first "] " in
        // each line is taken as the message.
        string[] Messages(string name) => File.ReadAllLines(Directory.GetFiles(folder, name + "-*.log").Single())
            .Select(line => line[(line.IndexOf("] ") + 2)..]).ToArray();
        Assert.Equal(new[] { "consumer information" }, Messages("information"));
        Assert.Equal(new[] { "a warning" }, Messages("warning"));
        Assert.Equal(new[] { "an error" }, Messages("error"));
    }

    [Fact]
    public void Missing_log_path_stops_the_start()
    {
        // A new, empty content root gives the builder no log paths, and AddLogServices must then
        // throw exactly Exception.
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = Directory.CreateTempSubdirectory().FullName });
        Assert.Throws<Exception>(() => builder.AddLogServices());
    }
}
