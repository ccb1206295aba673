/*
 * Defines a typed request and reply for syncing one express status. Unlike the ModelString
 * wrappers, the request carries the express id, number, numeric status and picture URLs as
 * separate properties.
 */
using System;
using System.Collections.Generic;

namespace WelroRio.Core.Api
{
    public class SyncExpressStatusRequestDto : SecureRequest
    {
        public override string ApiPath { get { return "api/SyncExpressStatus"; } }

        /// <summary>
        /// 快递Id
        /// </summary>
        public Guid ExpressId { get; set; }

        /// <summary>
        /// 快递单号
        /// </summary>
        public string ExpressNo { get; set; }

        /// <summary>
        /// 快递状态
        /// </summary>
        public int ExpressStatus { get; set; }

        /// <summary>
        /// 图片地址
        /// </summary>
        public List<string> PicUrls { get; set; }
    }

    public class SyncExpressStatusResponse
    {
        /// <summary>
        /// These strings are nullable-annotated, so the reply may leave them unset without a
        /// nullability warning.
        /// </summary>
        public string? Message { get; set; }
        public string? ErrCode { get; set; }
        public string? ErrMsg { get; set; }
        public bool IsError { get; set; }
    }
}
