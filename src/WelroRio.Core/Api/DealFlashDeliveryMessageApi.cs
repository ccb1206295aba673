/*
 * Sends a serialized model string to a remote endpoint through the injected SecureHttpClient and
 * returns the decoded reply. DealFlashDeliveryMessageApi places the string in a
 * FlashDeliveryMessageRequest, whose ApiPath gives the relative route. The client's generic
 * PostAsync then produces a FlashDeliveryMessageResponse with Message and Status.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace WelroRio.Core.Api
{
    public sealed class DealFlashDeliveryMessageApi : AbstractMessageApi<FlashDeliveryMessageResponse>
    {
        private SecureHttpClient _client;

        public DealFlashDeliveryMessageApi(SecureHttpClient client)
        {
            _client = client;
        }

        /// <summary>
        /// The customer-code overload is not overridden, so it keeps the base behaviour of
        /// returning the default response without any request.
        /// </summary>
        public override async Task<FlashDeliveryMessageResponse> SendMessageAsync(string modelString)
        {
            var result =
                await _client.PostAsync<FlashDeliveryMessageRequest, FlashDeliveryMessageResponse>(
                    new FlashDeliveryMessageRequest()
                    {
                        ModelString = modelString
                    });
            return result;
        }
    }

    class FlashDeliveryMessageRequest : SecureRequest
    {
        public override string ApiPath
        {
            get
            {
                return @"api/DealFlashDeliveryMessage";
            }
        }

        /// <summary>
        /// 序列化后的对象
        /// </summary>
        public string ModelString { get; set; }
    }

    public class FlashDeliveryMessageResponse
    {
        public string Message { get; set; }
        public int Status { get; set; }
    }
}
