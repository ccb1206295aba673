/*
 * Carries a linehaul exception callback for a big bag or logistics order, with a nullable
 * return-to-sort-center flag and a nullable exception status.
 */
using Yee.Api.Enums.EndParcel;

namespace WelroRio.Core.Api
{
    public class LinehaulCommonExceptionCallbackDto : SecureRequest
    {
        public override string ApiPath => "Galrenex/Linehaul/LinehaulCommonExceptionCallback";

        public string BigBagID { get; set; }

        public string LogisticsOrderCode { get; set; }

        public bool? ReturnToSc { get; set; }

        public ExceptionCode? ExceptionStatus { get; set; }
    }
}
