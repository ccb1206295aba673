/*
 * Reports a linehaul exception for a big bag or a logistics order. ReturnToSc and ExceptionStatus
 * are nullable, so either can be absent.
 */
using Yee.Api.Enums.EndParcel;

namespace Yee.Api.Eto
{
    /// <summary>
    /// 干线异常信息回传消息
    /// </summary>
    public class LinehaulCommonExceptionCallbackEto
    {
        public string BigBagID { get; set; }

        public string LogisticsOrderCode { get; set; }

        public bool? ReturnToSc { get; set; }

        public ExceptionCode? ExceptionStatus { get; set; }
    }
}
