using System.Collections.Generic;

namespace WelroRio.Core.Api
{
    /// <summary>
    /// Body posted to api/EndParcels and built field by field in SyncEndParcelApi. Sender and
    /// receiver data are flat, while parcel and products are nested.
    /// </summary>
    public class SyncEndParcelRequestDto : SecureRequest
    {
        /// <summary>
        /// Each request type fixes its own relative path. SyncPlatformOutboundNoticeRequestDto and
        /// SyncReverseNoticeRequestDto use the other api/ paths.
        /// </summary>
        public override string ApiPath { get { return "api/EndParcels"; } }

        /// <summary>
        /// 渠道类型 1拼多多 2京东 3淘宝 4蘑菇街 5苏宁 6波克 7有赞
        /// </summary>
        public int PlatformType { get; set; }

        /// <summary>
        /// 包裹类型（1正向2换新3逆向，默认1）
        /// </summary>
        public int ParcelType { get; set; }

        /// <summary>
        /// 运输方式 1陆运2海运3空运4铁路5摩托车6自取
        /// </summary>
        public int TransportCode { get; set; }

        /// <summary>
        /// 物流订单号
        /// </summary>
        public string LogisticsOrderCode { get; set; }
        /// <summary>
        /// 母单
        /// </summary>
        public string ParentOrder { get; set; }
        /// <summary>
        /// 站点编码
        /// </summary>
        public string StationCode { get; set; }

        /// <summary>
        /// 揽件频次
        /// </summary>
        public int DeliveryFrequency { get; set; }

        /// <summary>
        /// 跟踪号
        /// </summary>
        public string TrackingNumber { get; set; }

        /// <summary>
        /// 服务类型: 1快递包裹2预约送达3 定时常规4 特殊入仓
        /// </summary>
        public int ServiceType { get; set; }
        /// <summary>
        /// 配送类型: 1站点直派2站点转单3私包揽件4站点自提5站点寄件
        /// </summary>
        public int DeliveryType { get; set; }
        /// <summary>
        /// 揽件备注
        /// </summary>
        public string Remark { get; set; }


        /// <summary>
        /// Measurements and prices are nullable, so an absent value stays null rather than becoming
        /// 0. Each has a separate unit string beside it, and nothing here checks that a value and
        /// its unit are both present.
        /// </summary>
        public decimal? Weight { get; set; }
        public string WeightUnit { get; set; }
        public decimal? Price { get; set; }
        public string PriceUnit { get; set; }
        public string PriceCurrency { get; set; }

        public decimal? Length { get; set; }
        public decimal? Width { get; set; }
        public decimal? Height { get; set; }

        public string DimensionUnit { get; set; }

        public decimal? Volume { get; set; }
        public string VolumeUnit { get; set; }

        public string Size { get; set; }

        public string SenderName { get; set; }// 始发地-寄件人姓名

        public string SenderPhone { get; set; }// 始发地--寄件人手机号

        public string SenderMobile { get; set; }// 始发地-寄件人座机号

        public string SenderCountry { get; set; }// 始发地-寄件人所属国家

        public string SenderProvince { get; set; }// 始发地-寄件人所属省

        public string SenderCity { get; set; }// 始发地-寄件人所属市

        public string SenderDistrict { get; set; }// 始发地-寄件人所属区/县

        public string SenderStreet { get; set; }// 始发地-寄件人所属乡/镇/街道

        public string SenderAddress { get; set; }// 始发地-寄件人详细地址

        public string SenderLat { get; set; }// 始发地-发件人地址所在纬度

        public string SenderLng { get; set; }// 始发地-发件人地址所在经度

        public string ReceiverName { get; set; }// 目的地-收件人姓名-渠道透传

        public string ReceiverPhone { get; set; }// 目的地-收件人手机号-有赞云仓座机号

        public string ReceiverMobile { get; set; }// 目的地-收件人座机号

        public string ReceiverCountry { get; set; }// 目的地-收件人所属国家

        public string? ReceiverProvince { get; set; }// 目的地-收件人所属省

        public string? ReceiverCity { get; set; }// 目的地-收件人所属市

        public string? ReceiverDistrict { get; set; }// 目的地-收件人所属区/县

        public string? ReceiverStreet { get; set; }// 目的地-收件人所属乡/镇/街道

        /// <summary>
        /// The district and street ids are numeric codes alongside the text names above. Both forms
        /// are copied, and neither is derived from the other.
        /// </summary>
        public long? ReceiverDistrictId { get; set; }// 目的地-收件人所属区/县-编码

        public long? ReceiverStreetId { get; set; }// 目的地-收件人所属乡/镇/街道-编码

        public string ReceiverAddress { get; set; }// 目的地-收件人详细地址

        public string? ReceiverLat { get; set; }// 目的地-收件人地址所在纬度

        public string? ReceiverLng { get; set; }// 目的地-收件人地址所在经度

        public string OrderNo { get; set; }    // 外部单号
        /// <summary>
        /// Never null when built by SyncEndParcelApi, which starts it as an empty EndParcelDto.
        /// </summary>
        public EndParcelDto Parcel { get; set; }
    }

    /// <summary>
    /// Container details for the end parcel. BigBagID is string.Empty only when the object is
    /// created without setting it.
    /// </summary>
    public class EndParcelDto
    {        
        /// <summary>
        /// 包裹容器编码
        /// </summary>
        public string BigBagID { get; set; } = string.Empty;

        /// <summary>
        /// 揽件包裹长度
        /// </summary>
        public decimal? BigBagLength { get; set; }

        /// <summary>
        /// 揽件包裹宽度
        /// </summary>
        public decimal? BigBagWidth { get; set; }

        /// <summary>
        /// 揽件包裹高度
        /// </summary>
        public decimal? BigBagHeight { get; set; }

        /// <summary>
        /// 包裹外包装单位:1mm,2cm,3m
        /// </summary>
        public string? BigBagDimensionUnit { get; set; }

        /// <summary>
        /// 包内裹件数
        /// </summary>
        public long? ParcelQuantity { get; set; }

        /// <summary>
        /// 重量,小数点后2位，没有值传null，不能传0
        /// </summary>
        public decimal? BigBagWeight { get; set; }

        /// <summary>
        /// 物品外包装单位:0 g 1kg 2 oz 3lb 4mg 5t
        /// </summary>
        public string? BigBagWeightUnit { get; set; }

        /// <summary>
        /// 商品集合
        /// </summary>
        public List<EndParcelProductDto> Products { get; set; }
    }

    /// <summary>
    /// One product line in a parcel. Price and ItemPrice are both copied from the message, and
    /// nothing here checks that Price equals ItemPrice times Quantity, e.g. 2 × 4.50 = 9.00.
    /// </summary>
    public class EndParcelProductDto
    {
        /// <summary>
        /// 英文名
        /// </summary>
        public string? Name { get; set; }

        /// <summary>
        /// 中文名称
        /// </summary>
        public string? CnName { get; set; }

        /// <summary>
        /// 本地化品名：越南文 印尼文 泰文
        /// </summary>
        public string? LocalName { get; set; }

        /// <summary>
        /// 商品总价,精度小数点后两位
        /// </summary>
        public decimal? Price { get; set; }

        /// <summary>
        /// 商品单价,精度小数点后两位
        /// </summary>
        public decimal? ItemPrice { get; set; }

        /// <summary>
        /// 价格单位
        /// </summary>
        public string? PriceUnit { get; set; }

        /// <summary>
        /// 币种:USD RMB
        /// </summary>
        public string? PriceCurrency { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public long? Quantity { get; set; }
    }
    /// <summary>
    /// Result of the api/EndParcels call. Unlike the warehouse and log responses, it does not
    /// derive from SynotiaResponse. IsError is a non-nullable bool, so it reads false unless set.
    /// </summary>
    public class SyncEndParcelResponse
    {
        public string? Message { get; set; }
        public string? ErrCode { get; set; }
        public string? ErrMsg { get; set; }
        public string? SubErrCode { get; set; }
        public string? SubErrMsg { get; set; }
        public string? YeeForbiddenFields { get; set; }
        public string? Body { get; set; }
        public string? ReqUrl { get; set; }
        public bool IsError { get; set; }
    }
}
