/*
 * Forwards a batch of record ids for COD settlement detail generation through the injected
 * SecureHttpClient. The message body must be a JSON array of GUIDs. SendMessageAsync wraps that
 * array in the request, and the request's ApiPath selects the endpoint.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using WelroRio.Core.Api;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Yee.Api.Eto;

namespace WelroRio.Core.Api
{
    public class ExpressGenerateCodDetailApi : AbstractMessageApi<GenerateCodDetailResponse>
    {
        private SecureHttpClient _client;
        public ExpressGenerateCodDetailApi(SecureHttpClient client)
        {
            _client = client;
        }

        public override async Task<GenerateCodDetailResponse> SendMessageAsync(string modelString)
        {
            // An empty array sends an empty Ids list. A malformed GUID makes deserialization throw
            // before anything is sent.
            var s = JsonConvert.DeserializeObject<List<Guid>>(modelString);
            var requestDto = new GenerateCodDetailRequestDto
            {
                Ids = s,
            };
            return await _client.SendHttpClient<GenerateCodDetailRequestDto, GenerateCodDetailResponse>(requestDto);
        }
    }

    /// <summary>
    /// SecureRequest subtypes declare their endpoint through ApiPath and carry only payload fields.
    /// </summary>
    public class GenerateCodDetailRequestDto : SecureRequest
    {
        public override string ApiPath => "api/ExpresseCodSettlement";

        public List<Guid> Ids { get; set; }
    }

    /// <summary>
    /// The reply reports failure through IsError, with detail in ErrCode and ErrMsg.
    /// </summary>
    public class GenerateCodDetailResponse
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
