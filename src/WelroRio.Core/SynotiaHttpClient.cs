/*
 * Sends signed POST requests to the service at SynotiaBaseUrl. Each request carries the app key, a
 * millisecond timestamp and an MD5 signature computed from the lowercased, sorted parameters
 * wrapped by the app secret. A semaphore caps how many calls run at once, and a compare-and-swap
 * on the last start time keeps starts at least MinRequestIntervalMs apart. Parameters are read
 * from the request by reflection and signed, the results are copied back onto the model, and the
 * model is serialized as the body.
 */
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace WelroRio.Core
{

    public class SynotiaHttpClient
    {

        private readonly string _appKey;
        private readonly string _appSecret;
        private readonly string _baseUrl;

        private readonly HttpClient _httpClient;

        private readonly SemaphoreSlim _rateLimiter;
        /// <summary>
        /// Start time of the most recent request in ticks, shared by all callers and changed only
        /// by CompareExchange.
        /// </summary>
        private long _lastRequestTicks;
        private readonly TimeSpan _minInterval;

        public SynotiaHttpClient(IOptions<RabbitMQAppSettings> options)
        {
            var settings = options.Value;
            _appKey = settings.appKey;
            _appSecret = settings.appSecret;
            _baseUrl = settings.SynotiaBaseUrl;
            _httpClient = new HttpClient();

            // 初始化流控参数
            _rateLimiter = new SemaphoreSlim(settings.MaxConcurrency);
            _lastRequestTicks = DateTime.UtcNow.Ticks;
            _minInterval = TimeSpan.FromMilliseconds(settings.MinRequestIntervalMs);
        }





        /// <summary>
        /// 发送秘钥请求-返回数据
        /// </summary>
        /// <typeparam name="TRequest"></typeparam>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="model"></param>
        /// <returns></returns>
        /// <exception cref="InvalidOperationException"></exception>
        public async Task<TResult> SendHttpClient<TRequest, TResult>(TRequest model) where TRequest : SecureRequest
        {
            // The permit is released in finally, so a throw from the URL check, the signing or the
            // HTTP call still frees the slot.
            await _rateLimiter.WaitAsync(); // 获取许可信号灯
            try
            {
                // Example with a 100 ms interval: a call 30 ms after the last start sleeps 70 ms,
                // then rechecks. A caller that loses the compare-and-swap rereads the timestamp
                // and loops again.
                while (true)
                {
                    var now = DateTime.UtcNow.Ticks;
                    var originalTicks = Volatile.Read(ref _lastRequestTicks);
                    var elapsed = now - originalTicks;
                    var minIntervalTicks = _minInterval.Ticks;

                    if (elapsed >= minIntervalTicks)
                    {
                        // Succeeds for only one caller per observed timestamp, so two callers
                        // cannot start inside the same interval.
                        if (Interlocked.CompareExchange(ref _lastRequestTicks, now, originalTicks) == originalTicks)
                            break;

                        elapsed = (now - Volatile.Read(ref _lastRequestTicks));
                        if (elapsed < minIntervalTicks)
                            continue;
                    }
                    else
                    {
                        await Task.Delay(new TimeSpan(minIntervalTicks - elapsed));
                        continue;
                    }
                }
                //处理地址
                string requestUrl;
                // Joins the base and path with exactly one slash, trimming a trailing or leading
                // slash where present.
                if (_baseUrl.EndsWith("/") || model.ApiPath.StartsWith("/"))
                {
                    requestUrl = _baseUrl.TrimEnd('/') + '/' + model.ApiPath.TrimStart('/');
                }
                else
                {
                    requestUrl = _baseUrl + '/' + model.ApiPath;
                }

                if (string.IsNullOrWhiteSpace(requestUrl))
                {
                    throw new InvalidOperationException("URL cannot be null or empty.");
                }
                //计算签名
                var parameters = ConvertRequestToParameters(model);
                var signature = CalculateSignature(parameters);
                parameters.Add("signature", signature);
                // 设置模型属性
                model.Key = _appKey;
                model.TimeStamp = parameters["timestamp"];
                model.Signature = signature;
                //请求
                var jsonModel = Newtonsoft.Json.JsonConvert.SerializeObject(model);
                var request = new HttpRequestMessage(HttpMethod.Post, requestUrl)
                {
                    Content = new StringContent(jsonModel, Encoding.UTF8, "application/json")
                };

                request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                var response = await _httpClient.SendAsync(request);
                return await HandleResponse<TResult>(response);
            }
            finally
            {
                _rateLimiter.Release();
            }
        }


        #region 辅助方法


        /// <summary>
        /// Every non-null public instance property except Signature and ApiPath is added under its
        /// lowercased name. A Key or TimeStamp property with a value overrides the defaults above.
        /// </summary>
        private IDictionary<string, string> ConvertRequestToParameters(SecureRequest request)
        {
            var parameters = new Dictionary<string, string>
            {
                ["key"] = _appKey,
                ["timestamp"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString(),
            };

            foreach (var prop in request.GetType().GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)
            .Where(p => p.GetValue(request) != null
                     && !p.Name.Equals("Signature", StringComparison.OrdinalIgnoreCase)
                    && !p.Name.Equals("ApiPath", StringComparison.OrdinalIgnoreCase) // 过滤掉名字是ApiPath的属性
                    ))
            {
                parameters[prop.Name.ToLower()] = FormatParameterValue(prop.GetValue(request));
            }

            return parameters;
        }



        /// <summary>
        /// Example: {key: "AB", timestamp: "99"} gives "keyabtimestamp99". The secret is placed on
        /// both sides and the result is hashed with MD5. If two keys collide after lowercasing,
        /// ToDictionary throws.
        /// </summary>
        private string CalculateSignature(IDictionary<string, string> parameters)
        {
            var sortedParams =
                parameters.ToDictionary(p => p.Key.ToLower(), p => p.Value?.ToString().ToLower() ?? string.Empty);
            // Keys are ordered by the default culture-aware string comparer.
            var sortedParamsString = string.Concat(new SortedDictionary<string, string>(sortedParams).Select(p => p.Key + p.Value));
            return GetUtf8Md5(_appSecret + sortedParamsString + _appSecret);
        }

        private string GetUtf8Md5(string input)
        {
            using (var md5 = MD5.Create())
            {
                var inputByteArray = Encoding.UTF8.GetBytes(input);
                var hashedByteArray = md5.ComputeHash(inputByteArray);
                return BitConverter.ToString(hashedByteArray).Replace("-", "").ToLower();
            }
        }
        /// <summary>
        /// Decimals are formatted with two places (3m becomes "3.00"). Everything else is
        /// lowercased, and CalculateSignature lowercases the values again.
        /// </summary>
        private string FormatParameterValue(object value)
        {
            if (value is decimal)
            {
                return ((decimal)value).ToString("0.00");
            }
            return value.ToString().ToLower();
        }

        /// <summary>
        /// Deserializes a successful body into T. A failed status throws HttpRequestException with
        /// the body text, and bad JSON throws InvalidOperationException.
        /// </summary>
        private static async Task<T> HandleResponse<T>(HttpResponseMessage response)
        {
            if (response.IsSuccessStatusCode)
            {
                var jsonString = await response.Content.ReadAsStringAsync();
                try
                {
                    return JsonConvert.DeserializeObject<T>(jsonString);
                }
                catch (JsonException ex)
                {
                    throw new InvalidOperationException("未能反序列化响应。Failed to deserialize the response.", ex);
                }
            }
            else
            {
                var errorContent = await response.Content.ReadAsStringAsync();
                throw new HttpRequestException($"Request error: {response.StatusCode}. Response: {errorContent}");
            }
        }
        #endregion
    }
}
