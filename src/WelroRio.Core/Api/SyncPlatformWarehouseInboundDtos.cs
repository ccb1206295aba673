using System;
using Yee.Api.Enums;

namespace WelroRio.Core.Api
{
    /// <summary>
    /// Inbound notice for the PDD path, posted to Galrenex/ForwardCall/Inbound. Weights are whole
    /// grams and dimensions whole centimetres, e.g. 1.2 kg is sent as 1200. ExecuteTime is not
    /// nullable and reads DateTime.MinValue if never set.
    /// </summary>
    public class SyncPDDInboundRequestDto : SecureRequest
    {

        public override string ApiPath { get { return "Galrenex/ForwardCall/Inbound"; } }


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
        /// 揽件员上报重量，单位g
        /// </summary>
        public int? ActualWeight { get; set; }

        /// <summary>
        /// 重量，单位g
        /// </summary>
        public int? Weight { get; set; }

        /// <summary>
        /// 长度，单位cm
        /// </summary>
        public int? Length { get; set; }

        /// <summary>
        /// 宽度，单位cm
        /// </summary>
        public int? Width { get; set; }

        /// <summary>
        /// 高度，单位cm
        /// </summary>
        public int? Height { get; set; }
    }

    /// <summary>
    /// Inbound notice for the TaoBao path, posted to Galrenex/TaoBao/WarehouseInbound. WarehouseId
    /// is a non-nullable long, while TargetWarehouseId may be null.
    /// </summary>
    public class SyncTaoBaoInboundRequestDto : SecureRequest
    {
        public override string ApiPath { get { return "Galrenex/TaoBao/WarehouseInbound"; } }

        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime OccurTime { get; set; }

        /// <summary>
        /// 邮件号
        /// </summary>
        public string MailNo { get; set; } = string.Empty;

        /// <summary>
        /// 揽件员所属站点Id
        /// </summary>
        public long WarehouseId { get; set; }

        /// <summary>
        /// 目的仓Id
        /// </summary>
        public long? TargetWarehouseId { get; set; }
        /// <summary>
        /// 操作方式
        /// </summary>
        public TaoBaoRejectInboundCode Code { get; set; }
        /// <summary>
        /// 材料特征
        /// </summary>
        public string CategoryFeature { get; set; } = "00";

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

        /// <summary>
        /// 揽件包裹的图片路径（逗号分隔，如image1,image2,image3）
        /// </summary>
        public string ImgUrls { get; set; }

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
    /// Shared result type for both inbound requests. The ToString override only forwards to
    /// SynotiaResponse.
    /// </summary>
    public class SyncWarehouseInboundResponse : SynotiaResponse
    {
        public override string ToString()
        {
            return base.ToString();
        }
    }
}
