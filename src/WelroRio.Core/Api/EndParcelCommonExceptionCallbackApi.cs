/*
 * Converts a queued JSON exception message into a linehaul exception-callback request and sends it
 * through the injected SynotiaHttpClient. SendMessageAsync deserializes the string, copies four
 * fields onto the request, and awaits the client's typed reply. The request type supplies its own
 * endpoint path, so this class holds no routing.
 */
using System.Threading.Tasks;
using WelroRio.Core.Api;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Yee.Api.Enums.EndParcel;
using Yee.Api.Eto;

namespace WelroRio.Core.Api
{
    /// <summary>
    /// 最后一公里异常信息订阅回传入参
    /// </summary>
    public class EndParcelCommonExceptionCallbackApi : AbstractMessageApi<SynotiaCommonExceptionResponse>
    {
        private SynotiaHttpClient _client;
        public EndParcelCommonExceptionCallbackApi(SynotiaHttpClient client)
        {
            _client = client;
        }
        public override async Task<SynotiaCommonExceptionResponse> SendMessageAsync(string modelString)
        {
            // If modelString is the JSON literal null, obj is null and the property copies below
            // throw a NullReferenceException.
            var obj = JsonConvert.DeserializeObject<LinehaulCommonExceptionCallbackEto>(modelString);
            var requestDto = new LinehaulCommonExceptionCallbackDto
            {
                BigBagID = obj.BigBagID,
                LogisticsOrderCode = obj.LogisticsOrderCode,
                ReturnToSc = obj.ReturnToSc,
                ExceptionStatus = obj.ExceptionStatus
            };
            // The response type is a SynotiaResponse subtype, so callers read its Success, Code
            // and Msg.
            var response = await _client.SendHttpClient<LinehaulCommonExceptionCallbackDto, SynotiaCommonExceptionResponse>(requestDto);
            return response;
        }
    }
}
