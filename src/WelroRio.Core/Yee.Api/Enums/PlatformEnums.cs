namespace Yee.Api.Enums
{
    /// <summary>
    /// 淘宝入库拒收编码
    /// </summary>
    public enum TaoBaoRejectInboundCode
    {
    }

    /// <summary>
    /// 淘宝签收拒签编码
    /// </summary>
    public enum TaoBaoRejectSignCode
    {
    }

    /// <summary>
    /// 拼多多拒签编码
    /// </summary>
    public enum PDDRejectSignCode
    {
    }

    /// <summary>
    /// 拼多多业务动作
    /// </summary>
    public enum PDDBizActionEnum
    {
        /// <summary>
        /// 揽收拒收入库
        /// </summary>
        SendParcelRejectInbound
    }
}
