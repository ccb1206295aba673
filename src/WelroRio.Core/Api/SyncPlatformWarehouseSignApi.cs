/*
 * Reports a warehouse sign or reject action through the Synotia HTTP client, using one of three
 * request shapes. After PlatformWarehouseSignEto is deserialized, PlatformType 4 leads to a TaoBao
 * request: a SendParcelRejectInbound action becomes a parcel-destroy call, and any other action
 * becomes a sign call. Every other platform gets a PDD action notice. Each branch awaits the same
 * client and returns a SyncWarehouseSignResponse.
 */
using Newtonsoft.Json;
using Yee.Api.Enums;
using Yee.Api.Eto;
using System.Threading.Tasks;

namespace WelroRio.Core.Api
{
    public class SyncPlatformWarehouseSignApi : AbstractMessageApi<SyncWarehouseSignResponse>
    {
        private SynotiaHttpClient httpClient;

        public SyncPlatformWarehouseSignApi(SynotiaHttpClient client)
        {
            httpClient = client;
        }

        public async override Task<SyncWarehouseSignResponse> SendMessageAsync(string modelString)
        {
            var eto = JsonConvert.DeserializeObject<PlatformWarehouseSignEto>(modelString);
            if (eto.PlatformType == 4)
            {
                // Only this one action value reaches the destroy endpoint. DestroyType is set to
                // "other", the same value as the DTO's default, and no dimensions or reject code
                // are sent.
                if (eto.BizAction == PDDBizActionEnum.SendParcelRejectInbound)
                {
                    var request = new SyncTaoBaoWarehouseDestroyDto
                    {
                        MailNo = eto.ExpressNo,
                        OccurTime = eto.ExecuteTime,
                        WarehouseId = eto.WarehouseId,
                        DestroyType = "other",
                        OperatorId = eto.ExecuteUserId,
                        OperatorName = eto.ExecuteUser
                    };
                    return await httpClient.SendHttpClient<SyncTaoBaoWarehouseDestroyDto, SyncWarehouseSignResponse>(request);
                }
                else
                {
                    // TargetWarehouseId and IsOmp are sent as null and ImgUrls as empty.
                    // RejectCode is cast to TaoBaoRejectSignCode with no check that the value is a
                    // defined member.
                    var request = new SyncTaoBaoWarehouseSignDto
                    {
                        MailNo = eto.ExpressNo,
                        OccurTime = eto.ExecuteTime,
                        WarehouseId = eto.WarehouseId,
                        TargetWarehouseId = null,
                        Code = (TaoBaoRejectSignCode)eto.RejectCode,
                        ImgUrls = "",
                        IsOmp = null,
                        OperatorId = eto.ExecuteUserId,
                        OperatorName = eto.ExecuteUser,
                        Length = eto.Length,
                        Width = eto.Width,
                        Height = eto.Height,
                        Weight = eto.Weight
                    };
                    return await httpClient.SendHttpClient<SyncTaoBaoWarehouseSignDto, SyncWarehouseSignResponse>(request);
                }
            }
            else
            {
                // BizAction is sent as text from the enum's ToString, which gives the member name
                // for a defined value, for example SendParcelRejectInbound. RejectCode is cast to
                // the PDD enum, not the TaoBao one, and TargetWarehouseId is sent as null.
                var request = new SyncPDDActionNoticeRequestDto
                {
                    ExecuteTime = eto.ExecuteTime,
                    ExecuteUser = eto.ExecuteUser,
                    ExpressNo = eto.ExpressNo,
                    BizAction = eto.BizAction.ToString(),
                    RejectCode = (PDDRejectSignCode)eto.RejectCode,
                    WarehouseId = eto.WarehouseId,
                    TargetWarehouseId = null
                };
                return await httpClient.SendHttpClient<SyncPDDActionNoticeRequestDto, SyncWarehouseSignResponse>(request);
            }
        }
    }
}
