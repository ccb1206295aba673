/*
 * Carries a reverse notice as three strings: order type, order code and status.
 */
namespace Yee.Api.Eto
{
    /// <summary>
    /// 拼多多逆向通知消息
    /// </summary>
    public class SyncPDDReverseNoticeEto
    {
        public string OrderType { get; set; }
        public string OrderCode { get; set; }
        public string Status { get; set; }
    }
}
