
/*
 * Defines a request that carries a model string and customer code to the POS message endpoint.
 */
namespace WelroRio.Core.Api
{
    /// <summary>
    /// The request is internal, so only this assembly can build it.
    /// </summary>
    internal class POSMessageRequest : SecureRequest
    {
        public override string ApiPath => "api/DealPOSMessage";
        /// <summary>
        /// 模型内容字符串
        /// </summary>
        public string ModelString { get; set; }
        /// <summary>
        /// 客户编码
        /// </summary>
        public string CustomerCode { get; set; }
    }
}
