/*
 * Defines the reverse-notice request, whose three string members carry DataMember, and the reply
 * shape with error codes, messages and an IsError flag.
 */
using System.Runtime.Serialization;

namespace WelroRio.Core.Api
{
    public class SyncReverseNoticeRequestDto : SecureRequest
    {
        public override string ApiPath { get { return "api/SyncReverseNotice"; } }

        [DataMember]
        public string OrderType { get; set; }
        [DataMember]
        public string OrderCode { get; set; }
        [DataMember]
        public string Status { get; set; }

    }

    public class SyncReverseNoticeResponse
    {
        public string? Message { get; set; }
        public string? ErrCode { get; set; }
        public string? ErrMsg { get; set; }
        public string? SubErrCode { get; set; }
        public string? SubErrMsg { get; set; }
        public string? YeeForbiddenFields { get; set; }
        public string? Body { get; set; }
        public string? ReqUrl { get; set; }
        /// <summary>
        /// IsError stays false unless the reply sets it, while the error code and message pairs are
        /// nullable strings.
        /// </summary>
        public bool IsError { get; set; }
    }
}
