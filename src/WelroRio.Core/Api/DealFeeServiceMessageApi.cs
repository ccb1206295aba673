/*
 * Sends a serialized model string to a remote endpoint through the injected SecureHttpClient and
 * returns the decoded reply. DealFeeServiceMessageApi wraps the string in a
 * FeeServiceMessageRequest, whose ApiPath supplies the relative route. It hands that request to
 * the client's generic PostAsync, which yields a FeeServiceMessageResponse carrying Message and
 * Status.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace WelroRio.Core.Api
{
    public sealed class DealFeeServiceMessageApi : AbstractMessageApi<FeeServiceMessageResponse>
    {
        private SecureHttpClient _client;

        public DealFeeServiceMessageApi(SecureHttpClient client)
        {
            _client = client;
        }

        /// <summary>
        /// Only the single-argument overload is overridden here, so the overload that takes a
        /// customer code still returns the base class default.
        /// </summary>
        public override async Task<FeeServiceMessageResponse> SendMessageAsync(string modelString)
        {
            var result =
                await _client.PostAsync<FeeServiceMessageRequest, FeeServiceMessageResponse>(
                    new FeeServiceMessageRequest()
                    {
                        ModelString = modelString
                    });
            return result;
        }
    }

    class FeeServiceMessageRequest : SecureRequest
    {
        public override string ApiPath
        {
            get
            {
                return @"api/DealFeeServiceMessage";
            }
        }

        /// <summary>
        /// 序列化后的对象
        /// </summary>
        public string ModelString { get; set; }
    }

    public class FeeServiceMessageResponse
    {
        public string Message { get; set; }
        public int Status { get; set; }
    }
}
