// Stand-in for the three HTTP back ends that the consumers call: the ERP API (/erp),
// the logistics API (/synotia) and the finance API (/finance). It is not the real
// back end: it checks the key and signature, records each request as one JSON line
// in the file that RecordFile names (and prints it), and answers with one JSON object
// that every response type of the project reads.
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

var app = WebApplication.CreateBuilder(args).Build();
var appKey = app.Configuration["AppKey"];
var appSecret = app.Configuration["AppSecret"];
var recordFile = app.Configuration["RecordFile"]!;
var recordLock = new object();

app.MapPost("/{backEnd:regex(^(erp|synotia|finance)$)}/{**path}", async (string backEnd, string path, HttpRequest request) =>
{
    var body = JsonNode.Parse(await new StreamReader(request.Body).ReadToEndAsync())!.AsObject();
    var error = Check(body);
    var line = new JsonObject
    {
        ["time"] = DateTime.Now.ToString("O"),
        ["backEnd"] = backEnd,
        ["path"] = path,
        ["status"] = error == null ? 200 : 401,
        ["body"] = body.DeepClone()
    }.ToJsonString();
    lock (recordLock)
    {
        File.AppendAllText(recordFile, line + Environment.NewLine);
    }
    Console.WriteLine(line);
    return error == null
        ? Results.Json(new { status = 200, isError = false, success = true, message = "ok", msg = "ok", code = "200" })
        : Results.Json(new { status = 401, isError = true, success = false, message = error, errCode = "401", errMsg = error, msg = error, code = "401" });
});

app.Run();

// 返回拒绝原因，通过时返回 null
string? Check(JsonObject body)
{
    // PostAsync：签名后的参数字典，字段均为平铺字符串，可按客户端的算法重算签名
    if (body.ContainsKey("signature"))
    {
        if ((string?)body["key"] != appKey)
        {
            return "invalid key";
        }
        var sorted = new SortedDictionary<string, string>(body
            .Where(p => p.Key != "signature")
            .ToDictionary(p => p.Key.ToLower(), p => p.Value?.GetValue<string>().ToLower() ?? string.Empty));
        var expected = Md5(appSecret + string.Concat(sorted.Select(p => p.Key + p.Value)) + appSecret);
        return (string?)body["signature"] == expected ? null : "invalid signature";
    }
    // SendHttpClient：请求模型本身（Key、TimeStamp、Signature 与业务字段）
    if ((string?)body["Key"] != appKey)
    {
        return "invalid key";
    }
    return string.IsNullOrEmpty((string?)body["Signature"]) ? "invalid signature" : null;
}

static string Md5(string input) =>
    Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLower();
