/*
 * Sends a list of box numbers for in-warehouse distribution through the injected SecureHttpClient.
 * SendMessageAsync reads the message as a JSON string array and places it in the nested request,
 * whose ApiPath gives the endpoint. It returns the nested response type as the client produces it.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using WelroRio.Core.Api;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Yee.Api.Eto;

namespace WelroRio.Core.Api
{
    public class InWareBoxDistributionApi : AbstractMessageApi<InWareBoxDistributionApi.InWareBoxDistributionResponse>
    {
        private SecureHttpClient _client;
        public InWareBoxDistributionApi(SecureHttpClient client)
        {
            _client = client;
        }

        public override async Task<InWareBoxDistributionResponse> SendMessageAsync(string modelString)
        {
            // The list is passed through as read: duplicates and empty strings are kept, and an
            // empty array sends an empty BoxNos.
            var details = JsonConvert.DeserializeObject<List<string>>(modelString);
            var requestDto = new InWareBoxDistributionRequestDto
            {
                BoxNos = details
            };
            return await _client.SendHttpClient<InWareBoxDistributionRequestDto, InWareBoxDistributionResponse>(requestDto);
            
        }
        /// <summary>
        /// The request is nested in the API class, so other code refers to it as
        /// InWareBoxDistributionApi.InWareBoxDistributionRequestDto.
        /// </summary>
        public class InWareBoxDistributionRequestDto : SecureRequest
        {
            public override string ApiPath => "api/InWareBoxDistribution";
            /// <summary>
            /// 箱子编号集合
            /// </summary>
            [DataMember]
            public List<string> BoxNos { get; set; }
        }
        /// <summary>
        /// The caller decides success from IsError, with ErrCode and ErrMsg describing the failure.
        /// </summary>
        public class InWareBoxDistributionResponse
        {
            public string Message { get; set; }
            public string ErrCode { get; set; }

            public string ErrMsg { get; set; }

            /// <summary>
            /// 是否错误
            /// </summary>
            public bool IsError { get; set; }
        }
    }
}
