/*
 * Checks the three signed HTTP clients against a BackEndListener owned by each test instance and
 * disposed afterwards. Settings points the erp, synotia and finance base URLs at that listener,
 * optionally with a trailing slash. Send picks the client by name and posts a
 * CabintCarInvoiceDetailRequestDto. ExpectedSignature recomputes the signature from the parameters
 * as they arrived, so each test compares it with what the client sent.
 */
using System.Security.Cryptography;
using System.Text;
using Microsoft.Extensions.Options;
using WelroRio.Core;
using WelroRio.Core.Api;
using static WelroRio.Core.Api.GenerateCabintCarInvoiceApi;

namespace WelroRio.Tests;

/// <summary>
/// The three signed HTTP clients: signature, URL joining and failed statuses.
/// </summary>
public class SignedHttpClientTests : IAsyncLifetime
{
    private readonly BackEndListener _backEnd = new();

    public Task InitializeAsync() => Task.CompletedTask;

    public async Task DisposeAsync() => await _backEnd.DisposeAsync();

    /// <summary>
    /// The /erp, /synotia and /finance prefixes let each recorded request be matched to the client
    /// that sent it.
    /// </summary>
    private IOptions<RabbitMQAppSettings> Settings(string trailing = "") => Options.Create(new RabbitMQAppSettings
    {
        appKey = "test-key",
        appSecret = "test-secret",
        baseUrl = _backEnd.Url + "/erp" + trailing,
        SynotiaBaseUrl = _backEnd.Url + "/synotia" + trailing,
        FinanceBaseUrl = _backEnd.Url + "/finance" + trailing,
        MaxConcurrency = 1
    });

    private Task<CabintCarInvoiceDetailResponse> Send(string backEnd, CabintCarInvoiceDetailRequestDto request, string trailing = "") => backEnd switch
    {
        "erp" => new SecureHttpClient(Settings(trailing)).SendHttpClient<CabintCarInvoiceDetailRequestDto, CabintCarInvoiceDetailResponse>(request),
        "synotia" => new SynotiaHttpClient(Settings(trailing)).SendHttpClient<CabintCarInvoiceDetailRequestDto, CabintCarInvoiceDetailResponse>(request),
        _ => new FinanceHttpClient(Settings(trailing)).SendHttpClient<CabintCarInvoiceDetailRequestDto, CabintCarInvoiceDetailResponse>(request),
    };

    // MD5(appSecret + 按名称排序的小写 名称值 + appSecret)
    private static string ExpectedSignature(IEnumerable<(string Name, string Value)> parameters) =>
        Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(
            "test-secret" + string.Concat(parameters.OrderBy(p => p.Name, StringComparer.Ordinal).Select(p => p.Name + p.Value.ToLower())) + "test-secret"))).ToLower();

    [Theory]
    [InlineData("erp", "")]
    [InlineData("erp", "/")]
    [InlineData("synotia", "")]
    [InlineData("synotia", "/")]
    [InlineData("finance", "")]
    [InlineData("finance", "/")]
    public async Task Request_model_is_signed_and_sent_to_base_url_and_path(string backEnd, string trailing)
    {
        // The Guid travels in the body, so this test's request can be picked out.
        var id = Guid.NewGuid();
        // With or without a trailing slash on the base URL, the request must reach the same path.
        await Send(backEnd, new CabintCarInvoiceDetailRequestDto { OutCarRecordId = id, AllAmount = 12.5m, AllNumber = 3, AllWeight = 7m, PickNo = "PK-" + id }, trailing);

        var request = (await _backEnd.WaitFor(r => r.Text.Contains(id.ToString()))).Single();
        Assert.Equal((backEnd, "api/GenerateCabintCarInvoice"), (request.BackEnd, request.Path));
        var body = request.Body;
        Assert.Equal("test-key", (string)body["Key"]);
        // Names are lower-cased and decimals are signed with two places, 12.5 as "12.50" and 7 as
        // "7.00". The timestamp is taken from the body because the client sets it.
        var expected = ExpectedSignature(new[]
        {
            ("key", "test-key"), ("timestamp", (string)body["TimeStamp"]), ("outcarrecordid", id.ToString()),
            ("allamount", "12.50"), ("allnumber", "3"), ("allweight", "7.00"), ("pickno", "PK-" + id)
        });
        Assert.Equal(expected, (string)body["Signature"]);
    }

    [Theory]
    [InlineData("erp")]
    [InlineData("finance")]
    public async Task Posted_parameters_carry_their_signature(string backEnd)
    {
        var marker = BackEndListener.NewMarker();
        var message = $$"""{"FeeNo":"{{marker}}"}""";
        // erp and finance are reached through the fee and finance message APIs, which post the
        // message as parameters.
        if (backEnd == "erp")
        {
            await new DealFeeServiceMessageApi(new SecureHttpClient(Settings())).SendMessageAsync(message);
        }
        else
        {
            await new DealFinanceServiceMessageApi(new FinanceHttpClient(Settings())).SendMessageAsync(message);
        }

        var body = (await _backEnd.WaitFor(r => r.Text.Contains(marker))).Single().Body;
        // Every parameter except signature itself goes into the recomputed signature.
        var signed = body.Where(p => p.Key != "signature").Select(p => (p.Key, p.Value.GetValue<string>()));
        Assert.Equal(ExpectedSignature(signed), (string)body["signature"]);
        Assert.Equal(message, (string)body["modelstring"]);
    }

    [Theory]
    [InlineData("erp")]
    [InlineData("synotia")]
    [InlineData("finance")]
    public async Task Failed_status_becomes_HttpRequestException(string backEnd)
    {
        var marker = BackEndListener.NewMarker();
        // 503 is scripted for the marker, which the PickNo field carries into the body.
        _backEnd.Answer(marker, (503, "{}"));
        // A non-success status must surface as HttpRequestException from each of the three
        // clients.
        await Assert.ThrowsAsync<HttpRequestException>(() => Send(backEnd, new CabintCarInvoiceDetailRequestDto { PickNo = marker }));
    }
}
