using System;
using Yee.Api.Enums;

namespace WelroRio.Core.Api
{
    /// <summary>
    /// Action notice for the PDD path, posted to Galrenex/ForwardCall/FirstBizActionNotice.
    /// BizAction is a string, filled from an enum member name by SyncPlatformWarehouseSignApi.
    /// </summary>
    public class SyncPDDActionNoticeRequestDto : SecureRequest
    {

        public override string ApiPath { get { return "Galrenex/ForwardCall/FirstBizActionNotice"; } }


        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime ExecuteTime { get; set; }

        /// <summary>
        /// 执行人
        /// </summary>
        public string ExecuteUser { get; set; }

        /// <summary>
        /// 邮件号
        /// </summary>
        public string ExpressNo { get; set; }

        /// <summary>
        /// 业务动作
        /// </summary>
        public string BizAction { get; set; }

        /// <summary>
        /// 拒签编码
        /// </summary>
        public PDDRejectSignCode RejectCode { get; set; }

        /// <summary>
        /// 站点Id
        /// </summary>
        public long WarehouseId { get; set; }

        /// <summary>
        /// 退回站点id
        /// </summary>
        public long? TargetWarehouseId { get; set; }
    }

    /// <summary>
    /// Sign result for the TaoBao path, posted to Galrenex/TaoBao/WarehouseSign. Measurements are
    /// nullable whole numbers, and SyncPlatformWarehouseSignApi always leaves ImgUrls empty.
    /// </summary>
    public class SyncTaoBaoWarehouseSignDto : SecureRequest
    {
        public override string ApiPath { get { return "Galrenex/TaoBao/WarehouseSign"; } }

        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime OccurTime { get; set; }

        /// <summary>
        /// Defaults to string.Empty, but SyncPlatformWarehouseSignApi always overwrites it with the
        /// message's ExpressNo.
        /// </summary>
        public string MailNo { get; set; } = string.Empty;

        /// <summary>
        /// 站点Id
        /// </summary>
        public long WarehouseId { get; set; }

        /// <summary>
        /// 目的站点Id
        /// </summary>
        public long? TargetWarehouseId { get; set; }

        /// <summary>
        /// 拒签编码
        /// </summary>
        public TaoBaoRejectSignCode Code { get; set; }

        /// <summary>
        /// 图片路径（逗号分隔，如image1,image2,image3），非妥投不能为空
        /// </summary>
        public string ImgUrls { get; set; }

        /// <summary>
        /// 是否需要提醒
        /// </summary>
        public bool? IsOmp { get; set; }

        /// <summary>
        /// 操作人员ID
        /// </summary>
        public string OperatorId { get; set; }

        /// <summary>
        /// 操作人员姓名
        /// </summary>
        public string OperatorName { get; set; }


        /// <summary>
        /// 揽件长度
        /// </summary>
        public int? Length { get; set; }

        /// <summary>
        /// 揽件宽度
        /// </summary>
        public int? Width { get; set; }

        /// <summary>
        /// 揽件高度
        /// </summary>
        public int? Height { get; set; }

        /// <summary>
        /// 揽件重量
        /// </summary>
        public int? Weight { get; set; }
    }

    /// <summary>
    /// Destroy report for the TaoBao path, posted to Galrenex/TaoBao/ParcelDestroy.
    /// SyncPlatformWarehouseSignApi builds it only for SendParcelRejectInbound and sets DestroyType
    /// to "other", the same as the default.
    /// </summary>
    public class SyncTaoBaoWarehouseDestroyDto : SecureRequest
    {
        public override string ApiPath { get { return "Galrenex/TaoBao/ParcelDestroy"; } }

        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime OccurTime { get; set; }

        public string MailNo { get; set; } = string.Empty;

        /// <summary>
        /// 站点Id
        /// </summary>
        public long WarehouseId { get; set; }

        /// <summary>
        /// 毁损类型
        /// </summary>
        public string DestroyType { get; set; } = "other";

        /// <summary>
        /// 操作人员ID
        /// </summary>
        public string OperatorId { get; set; }

        /// <summary>
        /// 操作人员姓名
        /// </summary>
        public string OperatorName { get; set; }

    }

    /// <summary>
    /// Shared result type for all three sign requests. ToString only forwards to SynotiaResponse.
    /// </summary>
    public class SyncWarehouseSignResponse : SynotiaResponse
    {
        public override string ToString()
        {
            return base.ToString();
        }
    }
}
