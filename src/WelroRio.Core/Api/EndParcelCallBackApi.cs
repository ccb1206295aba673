using System.Collections.Generic;
using System.Threading.Tasks;
using WelroRio.Core.Api;
using Newtonsoft.Json;
using System.Linq;
using Yee.Api.Eto;
using Yee.Api.Enums.EndParcel;
using System.Runtime.Serialization;

namespace WelroRio.Core.Api
{
    public class EndParcelCallBackApi : AbstractMessageApi<EndParcelCallBackResponse>
    {
        private SecureHttpClient _client;
        public EndParcelCallBackApi(SecureHttpClient client)
        {
            _client = client;
        }

        public override async Task<EndParcelCallBackResponse> SendMessageAsync(string modelString)
        {
            // A null modelString throws, input "null" gives a null obj, and a missing Items list
            // makes Select throw, so the payload must carry Items.
            var obj = JsonConvert.DeserializeObject<EndParcelStatusCallBackEto>(modelString);
            // Only OrderNumber, OrderType, ToStatus and Success are copied to the outgoing
            // request. Any other field in the incoming payload is not sent.
            var req = new EndParcelCallBackRequestDto
            {
                Items = obj.Items.Select(x => new EndParcelCallBackRequest
                {
                    OrderNumber = x.OrderNumber,
                    OrderType = x.OrderType,
                    ToStatus = x.ToStatus
                }).ToList(),
                Success = obj.Success
            };
            // The response is returned unchecked, so callers must inspect IsError, ErrCode or
            // Message themselves.
            var response = await _client.SendHttpClient<EndParcelCallBackRequestDto, EndParcelCallBackResponse>(req);
            return response;
        }
    }
    public class EndParcelCallBackRequestDto : SecureRequest
    {
        /// <summary>
        /// The endpoint path this request type supplies. Changing it changes where the callback is
        /// posted.
        /// </summary>
        public override string ApiPath => "api/EndParcelStatusCallBack";

        [DataMember]
        public List<EndParcelCallBackRequest> Items { get; set; }
        [DataMember]
        public bool Success { get; set; }
    }
    public class EndParcelCallBackRequest
    {
        /// <summary>
        /// 显示编码
        /// </summary>
        [DataMember]
        public string OrderNumber { get; set; }
        /// <summary>
        /// 可选值 DEL_BACK返仓转运  DEL_DEL配送  RH_IN_WAREHOUSE 退货入库  DEL_ORDER_REDELIVERY 改约转二派 ORDER_REDELIVERY_STAY_IN 改约待入仓  DEL_ORDER_REFUSED 收件人拒识单
        /// </summary>
        [DataMember]
        public string OrderType { get; set; }
        /// <summary>
        /// 请填写对应单据的 <see cref="DeliveryOrderStatus"/> ，或者 <see cref="LastMileOrderStatus"/> 状态 <see cref="RightHandOrderStatus"/>  或 <see cref="StayInWarehouseOrderStatus"/> <see cref="RedeliveryOrderStatus"/>
        /// </summary>
        [DataMember]
        public int ToStatus { get; set; }
    }
    /// <summary>
    /// A Message of "ok" marks success. Otherwise it holds the failure reason.
    /// </summary>
    public class EndParcelCallBackResponse
    {
        /// <summary>
        /// 反馈信息
        /// <para>处理成功：ok；处理失败：具体失败原因</para>
        /// <para>示例：成功案例： {"message":"ok","errCode":"符号"，"errMsg":"符号"}</para>
        /// <para>失败案例： {"message":"This app is not registered in yee system.","errCode":"E01","errMsg":"符号"}
        /// </para>
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// 错误码
        /// </summary>
        public string ErrCode { get; set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        public string ErrMsg { get; set; }

        /// <summary>
        /// 子错误码
        /// </summary>
        public string SubErrCode { get; set; }

        /// <summary>
        /// 子错误信息
        /// </summary>
        public string SubErrMsg { get; set; }

        public string YeeForbiddenFields { get; set; }
        public string Body { get; set; }
        public string ReqUrl { get; set; }
        /// <summary>
        /// 是否错误
        /// </summary>
        public bool IsError { get; set; }
    }
}
