namespace Yee.Api.Enums.EndParcel
{
    /// <summary>
    /// 末端物流状态，按流程先后排列（回传时按此顺序发送）
    /// </summary>
    public enum LogisStatus
    {
        /// <summary>
        /// 已生成单号
        /// </summary>
        TrackingNumberGenerateDone,
        /// <summary>
        /// 已发货
        /// </summary>
        ScArrive,
        /// <summary>
        /// 面单重打
        /// </summary>
        ParcelReLabel,
        /// <summary>
        /// 联系不上收件人
        /// </summary>
        DispatchFailed,
        /// <summary>
        /// 妥投
        /// </summary>
        InjectDomesticSortingCenter,
        /// <summary>
        /// 妥投
        /// </summary>
        Arrived,
        /// <summary>
        /// 拒收
        /// </summary>
        UnreachablereturnSigned,
        /// <summary>
        /// 拒收
        /// </summary>
        Refused,
        /// <summary>
        /// 退件中
        /// </summary>
        Unreachablereturn,
        /// <summary>
        /// 无法退件/丢弃
        /// </summary>
        UnreachablereturnDiscard
    }

    /// <summary>
    /// 配送类型(100-普通件，110-党政件,200-大件)
    /// </summary>
    public enum TransportType
    {
        /// <summary>
        /// These explicit values are what the field carries, 100, 110 and 200. A message that
        /// leaves a TransportType field unset gets 0, which is none of them, so renumbering a
        /// member changes every message that uses this enum.
        /// </summary>
        普通 = 100,
        党政机关 = 110,
        大件 = 200
    }

    /// <summary>
    /// 操作代码，按数值回传
    /// </summary>
    public enum OpCode
    {
    }

    /// <summary>
    /// 签收方式编码，按三位数值回传
    /// </summary>
    public enum SignatureWayCode
    {
    }

    /// <summary>
    /// 取件类型编码，按三位数值回传
    /// </summary>
    public enum PickupTypeCode
    {
    }

    /// <summary>
    /// 干线异常编码
    /// </summary>
    public enum ExceptionCode
    {
    }
}
