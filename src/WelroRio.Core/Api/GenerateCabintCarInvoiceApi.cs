/*
 * Sends warehouse-to-driver invoice totals for one out-car record through the injected
 * SecureHttpClient. SendMessageAsync deserializes the message into its totals, copies the record
 * id, amount, count, weight and pick number into the nested request type, and awaits the nested
 * response type. Both DTOs are nested classes, so the generic base type names the response as
 * GenerateCabintCarInvoiceApi.CabintCarInvoiceDetailResponse.
 */
using System;
using System.Net.Http;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using WelroRio.Core.Api;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Yee.Api.Eto;

namespace WelroRio.Core.Api
{
    /// <summary>
    /// 仓转司机
    /// </summary>
    public class GenerateCabintCarInvoiceApi : AbstractMessageApi<GenerateCabintCarInvoiceApi.CabintCarInvoiceDetailResponse>
    {
        private SecureHttpClient _client;
        public GenerateCabintCarInvoiceApi( SecureHttpClient client) 
        {
            _client = client;
        }
        /// <summary>
        /// The message is sent as one request. Any exception from deserialization or from the
        /// client reaches the caller.
        /// </summary>
        public override async Task<CabintCarInvoiceDetailResponse> SendMessageAsync(string modelString)
        {
            // If modelString is the JSON literal null, val is null and the initializer below
            // throws a NullReferenceException.
            var val = JsonConvert.DeserializeObject<CabintCarInvoiceDetailEto>(modelString);
            var requestDto = new CabintCarInvoiceDetailRequestDto
            {
                OutCarRecordId = val.OutCarRecordId,
                AllAmount = val.AllAmount,
                AllNumber = val.AllNumber,
                AllWeight = val.AllWeight,
                PickNo =val.PickNo
            };
            return await _client.SendHttpClient<CabintCarInvoiceDetailRequestDto, CabintCarInvoiceDetailResponse>(requestDto);
        }
        /// <summary>
        /// The DataMember attributes mark the fields that take part in data-contract serialization.
        /// </summary>
        public class CabintCarInvoiceDetailRequestDto : SecureRequest
        {
            /// <summary>
            /// Each request class returns a fixed relative path, and the shared client uses it to
            /// choose the endpoint.
            /// </summary>
            public override string ApiPath => "api/GenerateCabintCarInvoice";

            /// <summary>
            /// 出车记录Id
            /// </summary>
            [DataMember]
            public Guid OutCarRecordId { get; set; }

            /// <summary>
            /// pick货阶段总金额
            /// </summary>
            [DataMember]
            public decimal AllAmount { get; set; }

            /// <summary>
            /// AllNumber is sent as an int, unlike the decimal amount and weight.
            /// </summary>
            [DataMember]
            public int AllNumber { get; set; }


            /// <summary>
            /// PICK货阶段重量
            /// </summary>
            [DataMember]
            public decimal AllWeight { get; set; }

            /// <summary>
            /// pick
            /// </summary>
            [DataMember]
            public string PickNo { get; set; } = string.Empty;
        }
        /// <summary>
        /// Failure is shown by IsError, with ErrCode and ErrMsg as detail.
        /// </summary>
        public class CabintCarInvoiceDetailResponse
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
