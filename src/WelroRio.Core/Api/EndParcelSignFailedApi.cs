/*
 * Reports failed signatures. The message is a JSON array of GUIDs, which is deserialized, wrapped
 * in EndParcelSignFailedRequestDto and sent through the injected SecureHttpClient to the
 * api/EndParcelSignFailed path. The client's result comes back as EndParcelSignFailedResponse.
 */
using WelroRio.Core;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Yee.Api.Eto;

namespace WelroRio.Core.Api
{
    public class EndParcelSignFailedApi : AbstractMessageApi<EndParcelSignFailedApi.EndParcelSignFailedResponse>
    {
        private SecureHttpClient _signFailedClient;
        public EndParcelSignFailedApi(SecureHttpClient client)
        {
            _signFailedClient = client;
        }
        /// <summary>
        /// SendMessageAsync
        /// </summary>
        /// <param name="modelString">Guid序列化数据</param>
        /// <returns></returns>
        public override async Task<EndParcelSignFailedResponse> SendMessageAsync(string modelString)
        {
            //反序列化
            var signFailedIds = JsonConvert.DeserializeObject<List<Guid>>(modelString);
            // An empty array yields an empty list, and a JSON null leaves SignFailedIds null;
            // either way the request is still sent.
            var requestDto = new EndParcelSignFailedRequestDto
            {
               SignFailedIds = signFailedIds
            };
            return await _signFailedClient.SendHttpClient<EndParcelSignFailedRequestDto, EndParcelSignFailedResponse>(requestDto);
        }
        public class EndParcelSignFailedRequestDto : SecureRequest
        {
            public override string ApiPath => "api/EndParcelSignFailed";
            /// <summary>
            /// The list of failed-signature identifiers is marked DataMember.
            /// </summary>
            [DataMember]
            public List<Guid> SignFailedIds { get; set; }
        }
        /// <summary>
        /// EndParcelSignFailedResponse
        /// </summary>
        public class EndParcelSignFailedResponse
        {
            public string Message { get; set; }
            public string ErrCode { get; set; }
            public string ErrMsg { get; set; }
            /// <summary>
            /// IsError, ErrCode and ErrMsg hold the outcome reported by the called endpoint.
            /// </summary>
            public bool IsError { get; set; }
        }
    }
}
