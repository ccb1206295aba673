using System.Collections.Concurrent;
using System.Text.Json.Nodes;

namespace WelroRio.Tests;

/// <summary>
/// The tests' own HTTP endpoint standing in for the three back ends (/erp, /synotia, /finance):
/// it records every request and answers OK unless a test queued other answers for a marker.
/// </summary>
public sealed class BackEndListener : IAsyncDisposable
{
    public record Received(string BackEnd, string Path, string Text)
    {
        /// <summary>
        /// Parsed again on every access; throws when the recorded text is not a JSON object.
        /// </summary>
        public JsonObject Body => JsonNode.Parse(Text)!.AsObject();
    }

    public const string Ok = """{"status":200,"isError":false,"success":true,"message":"ok","msg":"ok","code":"200"}""";

    private readonly WebApplication _app;
    private readonly ConcurrentQueue<Received> _received = new();
    private readonly ConcurrentDictionary<string, ConcurrentQueue<(int Status, string Json)>> _answers = new();

    public BackEndListener()
    {
        var builder = WebApplication.CreateSlimBuilder();
        // Port 0 lets the system pick a free port, and the chosen address is read back into Url
        // once the app has started.
        builder.WebHost.UseUrls("http://127.0.0.1:0");
        builder.Logging.ClearProviders();
        _app = builder.Build();
        _app.MapPost("/{backEnd}/{**path}", async (string backEnd, string path, HttpRequest request) =>
        {
            var text = await new StreamReader(request.Body).ReadToEndAsync();
            _received.Enqueue(new Received(backEnd, path, text));
            // Markers are not tried in a fixed order, so a body should hold only one marker. A
            // queue that runs empty stays in place, and its marker then gets OK.
            foreach (var (marker, answers) in _answers)
            {
                if (text.Contains(marker) && answers.TryDequeue(out var answer))
                {
                    return Results.Content(answer.Json, "application/json", statusCode: answer.Status);
                }
            }
            return Results.Content(Ok, "application/json");
        });
        // Started synchronously so that Url is known when the constructor returns.
        _app.StartAsync().GetAwaiter().GetResult();
        Url = _app.Urls.First();
    }

    public string Url { get; }

    /// <summary>A value unique to one test, put into its message so that its requests can be told apart.</summary>
    public static string NewMarker() => Guid.NewGuid().ToString("N");

    /// <summary>The next requests whose body contains the marker get these answers, in order; then OK.</summary>
    public void Answer(string marker, params (int Status, string Json)[] answers) =>
        _answers[marker] = new ConcurrentQueue<(int, string)>(answers);

    public IReadOnlyList<Received> All(Func<Received, bool> match) => _received.Where(match).ToList();

    public async Task<IReadOnlyList<Received>> WaitFor(Func<Received, bool> match, int count = 1, int seconds = 20)
    {
        // Polls every 100 ms, so the default 20 seconds give 200 polls. Returns every match found,
        // which may be more than count.
        for (var waited = 0; waited < seconds * 10; waited++)
        {
            var found = All(match);
            if (found.Count >= count)
            {
                return found;
            }
            await Task.Delay(100);
        }
        throw new TimeoutException($"expected {count} matching request(s) at the back end, got {All(match).Count}");
    }

    public ValueTask DisposeAsync() => _app.DisposeAsync();
}
