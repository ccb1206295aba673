/*
 * Posts a serialized POS model together with a customer code through the injected
 * SecureHttpClient, and returns the POSMessageResponse that the client decodes.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace WelroRio.Core.Api
{
    public sealed class DealPOSMessageApi : AbstractMessageApi<POSMessageResponse>
    {
        private SecureHttpClient _client;

        public DealPOSMessageApi(SecureHttpClient client)
        {
            _client = client;
        }

        /// <summary>
        /// Only the two-argument overload is overridden, so a call without a customer code returns
        /// the base default.
        /// </summary>
        public override async Task<POSMessageResponse> SendMessageAsync(string modelString,string customerCode)
        {
            var result =
                await _client.PostAsync<POSMessageRequest, POSMessageResponse>(
                    new POSMessageRequest()
                    {
                        ModelString = modelString,
                        CustomerCode=customerCode
                    });
            return result;
        }
    }
}
