/*
 * Signs requests and sends them to the configured baseUrl. A SecureRequest's public non-null
 * properties are flattened into lowercase pairs alongside key and a millisecond Unix timestamp. An
 * MD5 signature over the sorted pairs, wrapped in appSecret, is then added. GetAsync puts the
 * signed pairs in the query string, and PostAsync posts them as a JSON object. SendHttpClient
 * instead writes key, timestamp and signature back onto the request and posts the whole request
 * object. Only SendHttpClient passes through the shared semaphore and minimum-interval gate; every
 * caller gets the reply deserialized from JSON.
 */
namespace WelroRio.Core;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Options;
using WelroRio.Core;
using Newtonsoft.Json;
using System.Security.Cryptography;

public class SecureHttpClient
{
    private readonly string _appKey;
    private readonly string _appSecret;
    private readonly string _baseUrl;
    private readonly HttpClient _httpClient;
    private readonly SemaphoreSlim _rateLimiter;

    private long _lastRequestTicks;
    private readonly TimeSpan _minInterval;

    public SecureHttpClient(IOptions<RabbitMQAppSettings> options)
    {
        var apiOptions = options.Value;

        _appKey = apiOptions.appKey;
        _appSecret = apiOptions.appSecret;
        _baseUrl = apiOptions.baseUrl;

        _httpClient = new HttpClient();

        // At most MaxConcurrency SendHttpClient calls run at once. A value of 0 leaves every call
        // waiting on WaitAsync, and a negative value throws here.
        _rateLimiter = new SemaphoreSlim(apiOptions.MaxConcurrency);
        // Because this starts at construction time, the first SendHttpClient call also waits until
        // MinRequestIntervalMs has passed since construction.
        _lastRequestTicks = DateTime.UtcNow.Ticks;
        _minInterval = TimeSpan.FromMilliseconds(apiOptions.MinRequestIntervalMs);
    }

    /// <summary>
    /// Calls made here skip the semaphore and the interval gate; the signature is added inside
    /// BuildQueryString.
    /// </summary>
    public async Task<TResponse> GetAsync<TRequest, TResponse>(TRequest request)
        where TRequest : SecureRequest
    {
        var parameters = ConvertRequestToParameters(request);
        var queryString = BuildQueryString(parameters);
        var url = $"{_baseUrl.TrimEnd('/')}/{request.ApiPath.TrimStart('/')}?{queryString}";

        var response = await _httpClient.GetAsync(url);
        return await HandleResponse<TResponse>(response);
    }

    public async Task<TResponse> PostAsync<TRequest, TResponse>(TRequest request)
        where TRequest : SecureRequest
    {
        var parameters = ConvertRequestToParameters(request);
        var signature = CalculateSignature(parameters);
        parameters.Add("signature", signature);

        var content = new StringContent(
            Newtonsoft.Json.JsonConvert.SerializeObject(parameters),
            Encoding.UTF8,
            "application/json");

        var url = $"{_baseUrl.TrimEnd('/')}/{request.ApiPath.TrimStart('/')}";
        var response = await _httpClient.PostAsync(url, content);
        return await HandleResponse<TResponse>(response);
    }

    public async Task<TResult> SendHttpClient<TRequest, TResult>(TRequest model)
        where TRequest : SecureRequest
    {
        // 速率限制
        await _rateLimiter.WaitAsync();
        try
        {
            // Claims a send slot. A caller proceeds only after moving _lastRequestTicks to now,
            // and only when at least _minInterval has passed since the last claimed slot, which
            // spaces sends across all threads.
            while (true)
            {
                var currentTicks = DateTime.UtcNow.Ticks;
                var lastRequestTicksValue = Volatile.Read(ref _lastRequestTicks);
                var difference = currentTicks - lastRequestTicksValue;

                if (difference >= _minInterval.Ticks)
                {
                    // 使用 Interlocked.CompareExchange 实现线程安全的更新
                    if (Interlocked.CompareExchange(ref _lastRequestTicks, currentTicks, lastRequestTicksValue) == lastRequestTicksValue)
                    {
                        break;
                    }

                    // 重新检查差值（可能被其他线程修改）
                    difference = currentTicks - Volatile.Read(ref _lastRequestTicks);
                    if (difference < _minInterval.Ticks)
                        continue;
                }
                else
                {
                    // Waits out the remainder. With a 200 ms interval (2,000,000 ticks) and
                    // 500,000 ticks since the last send, it waits 1,500,000 ticks (150 ms), then
                    // checks again, while still holding the semaphore slot.
                    await Task.Delay(new TimeSpan(_minInterval.Ticks - difference));
                }
            }

            // 1. 构建请求URL
            // 确保ApiPath不包含重复的斜杠
            string urlPath;
            // Joins with exactly one slash when either side already has one: base "a/" and path
            // "/b" give "a/b". When neither side has a slash, one is inserted.
            if (_baseUrl.EndsWith("/") || model.ApiPath.StartsWith("/"))
            {
                urlPath = $"{_baseUrl.TrimEnd('/')}/{model.ApiPath.TrimStart('/')}";
            }
            else
            {
                urlPath = $"{_baseUrl}/{model.ApiPath}";
            }

            // 确保URL不为空
            if (string.IsNullOrWhiteSpace(urlPath))
            {
                throw new InvalidOperationException("URL cannot be null or empty.");
            }

            // 2. 转换请求参数并添加签名
            var parameters = ConvertRequestToParameters(model);
            var signature = CalculateSignature(parameters);
            parameters.Add("signature", signature);


            // Copying key, timestamp and signature onto the model puts the exact signed values
            // into the JSON body, because the model, not the dictionary, is what gets serialized
            // below.
            model.Key = _appKey;
            model.TimeStamp = parameters["timestamp"];
            model.Signature = signature;

            // 3. 创建请求内容
            var jsonContent = Newtonsoft.Json.JsonConvert.SerializeObject(model);
            var request = new HttpRequestMessage(HttpMethod.Post, urlPath)
            {
                Content = new StringContent(jsonContent, Encoding.UTF8, "application/json")
            };

            // 4. 添加通用请求头


            request.Headers.Accept.Add(
                new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));

            // 5. 发送请求并处理响应
            var response = await _httpClient.SendAsync(request);
            return await HandleResponse<TResult>(response);
        }
        finally
        {
            // The slot is released on every path, including HTTP or deserialization errors, so a
            // failure does not shrink the concurrency limit.
            _rateLimiter.Release();
        }
    }

    #region 私有方法
    /// <summary>
    /// Starts from key and the current millisecond timestamp, then adds the runtime type's public
    /// instance properties, skipping nulls, Signature and ApiPath.
    /// </summary>
    private IDictionary<string, string> ConvertRequestToParameters(SecureRequest request)
    {
        var parameters = new Dictionary<string, string>();
        parameters["key"] = _appKey;
        parameters["timestamp"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString();

        foreach (var prop in from prop in request.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                             where prop.GetValue(request) != null &&
                                   !prop.Name.Equals("Signature", StringComparison.OrdinalIgnoreCase) &&
                                   !prop.Name.Equals("ApiPath", StringComparison.OrdinalIgnoreCase)
                             select prop)
        {
            // Names are lowercased and assigned by indexer. If a reused request already has Key or
            // TimeStamp set, those values overwrite the fresh key and timestamp entries.
            parameters[prop.Name.ToLower()] = FormatParameterValue(prop.GetValue(request));
        }

        return parameters;
    }

    private string BuildQueryString(IDictionary<string, string> parameters)
    {
        var signature = CalculateSignature(parameters);
        // This adds signature to the caller's dictionary; only values are escaped, keys are not.
        parameters.Add("signature", signature);

        return string.Join("&",
            parameters.Select(p => $"{p.Key}={Uri.EscapeDataString(p.Value)}"));
    }

    private string CalculateSignature(IDictionary<string, string> parameters)
    {
        // Keys and values are lowercased before sorting with the default string comparer. The
        // signature therefore ignores letter case in values, while the sent values keep their
        // case.
        var sortedParams = new SortedDictionary<string, string>(
            parameters.ToDictionary(
                p => p.Key.ToLower(),
                p => p.Value?.ToString().ToLower() ?? String.Empty
            )
        );


        // For example, key "K" and timestamp "17" become "keyk" + "timestamp17", and the hash
        // input is appSecret + "keyktimestamp17" + appSecret.
        var concatenated = string.Concat(sortedParams.Select(p => $"{p.Key}{p.Value}"));
        return GetUtf8Md5(_appSecret + concatenated + _appSecret);
    }

    private string GetUtf8Md5(string input)
    {
        using var md5 = MD5.Create();
        var hashBytes = Encoding.UTF8.GetBytes(input);

        byte[] hash = md5.ComputeHash(hashBytes);

        return BitConverter.ToString(hash).Replace("-", "").ToLower();
    }
    private string FormatParameterValue(object value)
    {
        if (value is decimal)
        {
            // Decimals always carry two places, so 1.5m becomes "1.50"; other types use their own
            // ToString. Null never arrives here because the caller filters out nulls.
            return ((decimal)value).ToString("0.00");
        }
        return value.ToString();
    }

    private static async Task<T> HandleResponse<T>(HttpResponseMessage response)
    {
        // Only a 2xx status is deserialized, and JSON errors are wrapped in
        // InvalidOperationException. Any other status throws HttpRequestException carrying the
        // status code and response body.
        if (response.IsSuccessStatusCode)
        {
            var content = await response.Content.ReadAsStringAsync();

            try
            {
                return JsonConvert.DeserializeObject<T>(content);
            }
            catch (JsonException ex)
            {
                throw new InvalidOperationException("未能反序列化响应。Failed to deserialize the response.", ex);
            }
        }
        else
        {
            var errorContent = await response.Content.ReadAsStringAsync();
            throw new HttpRequestException(
                $"Request error: {response.StatusCode}. Response: {errorContent}");
        }
    }
    #endregion

} 
