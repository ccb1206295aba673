/*
 * Forwards a batch of express record ids for quotation processing through the injected
 * SecureHttpClient. The message body must be a JSON array of GUIDs, which SendMessageAsync puts
 * into ExpressIds unchanged. The request's ApiPath picks the endpoint, and the typed reply is
 * returned as is.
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
    /// <summary>
    /// EXPRESS处理报价消息
    /// </summary>
    public class ExpressQuotationsApi : AbstractMessageApi<ExpressQuotationsResponse>
    {
        private SecureHttpClient _client;
        public ExpressQuotationsApi(SecureHttpClient client)
        {
            _client = client;
        }
        public override async Task<ExpressQuotationsResponse> SendMessageAsync(string modelString)
        {
            // A JSON null yields a null list, which is sent as ExpressIds without any check.
            var s = JsonConvert.DeserializeObject<List<Guid>>(modelString);
            var requestDto = new ExpressQuotationsRequestDto
            {
                ExpressIds = s,
            };
            return await _client.SendHttpClient<ExpressQuotationsRequestDto, ExpressQuotationsResponse>(requestDto);
        }
    }
    public class ExpressQuotationsRequestDto : SecureRequest
    {
        public override string ApiPath => "api/ExpressQuotations";

        public List<Guid> ExpressIds { get; set; }
    }
    /// <summary>
    /// This reply inherits Success (true by default), Code and Msg from SynotiaResponse, alongside
    /// its own Message, ErrCode, ErrMsg and IsError.
    /// </summary>
    public class ExpressQuotationsResponse : SynotiaResponse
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
