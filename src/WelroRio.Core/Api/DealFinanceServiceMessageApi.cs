/*
 * Sends a serialized model string to a remote endpoint through the injected FinanceHttpClient and
 * returns the decoded reply. DealFinanceServiceMessageApi wraps the string in a
 * FinanceServiceMessageRequest, a SecureRequest whose ApiPath names the route. The client's
 * generic PostAsync turns that request into a FinanceServiceMessageResponse holding Message and
 * Status.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace WelroRio.Core.Api
{
    public sealed class DealFinanceServiceMessageApi : AbstractMessageApi<FinanceServiceMessageResponse>
    {
        private FinanceHttpClient _client;

        public DealFinanceServiceMessageApi(FinanceHttpClient client)
        {
            _client = client;
        }

        /// <summary>
        /// Only this single-argument overload is overridden, so calling the overload with a
        /// customer code returns the base class default instead of posting.
        /// </summary>
        public override async Task<FinanceServiceMessageResponse> SendMessageAsync(string modelString)
        {
            var result =
                await _client.PostAsync<FinanceServiceMessageRequest, FinanceServiceMessageResponse>(
                    new FinanceServiceMessageRequest()
                    {
                        ModelString = modelString
                    });
            return result;
        }
    }

    class FinanceServiceMessageRequest : SecureRequest
    {
        public override string ApiPath
        {
            get
            {
                return @"api/DealFinanceServiceMessage";
            }
        }

        /// <summary>
        /// 序列化后的对象
        /// </summary>
        public string ModelString { get; set; }
    }

    public class FinanceServiceMessageResponse
    {
        public string Message { get; set; }
        public int Status { get; set; }
    }
}
