/*
 * Reports a warehouse inbound scan through the Synotia HTTP client and picks the request shape by
 * platform. SendMessageAsync deserializes a PlatformWarehouseInboundEto, then builds either a
 * SyncTaoBaoInboundRequestDto or a SyncPDDInboundRequestDto from the same fields. Each DTO targets
 * its own ApiPath, and both share SyncWarehouseInboundResponse as the reply type.
 */
using Newtonsoft.Json;
using Yee.Api.Enums;
using Yee.Api.Eto;
using System.Threading.Tasks;

namespace WelroRio.Core.Api
{
    public class SyncPlatformWarehouseInboundApi : AbstractMessageApi<SyncWarehouseInboundResponse>
    {
        private SynotiaHttpClient httpClient;

        public SyncPlatformWarehouseInboundApi(SynotiaHttpClient client)
        {
            httpClient = client;
        }

        public async override Task<SyncWarehouseInboundResponse> SendMessageAsync(string modelString)
        {
            var eto = JsonConvert.DeserializeObject<PlatformWarehouseInboundEto>(modelString);
            // PlatformType 4 takes the TaoBao route, and every other value takes the PDD route.
            if (eto.PlatformType == 4)
            {
                // FailCode is cast explicitly to TaoBaoRejectInboundCode, and the cast does not
                // check that the number is a defined member. A null CategoryFeature falls back to
                // "00", and ImgUrls is always sent empty.
                var request = new SyncTaoBaoInboundRequestDto
                {
                    MailNo = eto.ExpressNo,
                    OccurTime = eto.ExecuteTime,
                    WarehouseId = eto.WarehouseId,
                    TargetWarehouseId = eto.TargetWarehouseId,
                    Code = (TaoBaoRejectInboundCode)eto.FailCode,
                    CategoryFeature = eto.CategoryFeature ?? "00",
                    Length = eto.Length,
                    Width = eto.Width,
                    Height = eto.Height,
                    Weight = eto.Weight,
                    ImgUrls = string.Empty,
                    OperatorId = eto.ExecuteUserId,
                    OperatorName = eto.ExecuteUser
                };
                return await httpClient.SendHttpClient<SyncTaoBaoInboundRequestDto, SyncWarehouseInboundResponse>(request);
            }
            else
            {
                // The PDD request has no separate measured weight, so eto.Weight fills both
                // ActualWeight and Weight. Fail code, warehouse ids and operator id are not sent
                // on this path.
                var request = new SyncPDDInboundRequestDto
                {
                    ExecuteTime = eto.ExecuteTime,
                    ExecuteUser = eto.ExecuteUser,
                    ExpressNo = eto.ExpressNo,
                    ActualWeight = eto.Weight,
                    Weight = eto.Weight,
                    Length = eto.Length,
                    Width = eto.Width,
                    Height = eto.Height
                };
                return await httpClient.SendHttpClient<SyncPDDInboundRequestDto, SyncWarehouseInboundResponse>(request);
            }
        }
    }
}
