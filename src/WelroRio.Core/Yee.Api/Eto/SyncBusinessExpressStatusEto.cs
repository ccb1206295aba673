/*
 * Holds one status update for an express item as a message body: its id, number, integer status
 * code and a list of picture URLs.
 */
using System;
using System.Collections.Generic;

namespace Yee.Api.Eto
{
    /// <summary>
    /// 本土快递状态消息
    /// </summary>
    public class SyncBusinessExpressStatusEto
    {
        public Guid ExpressId { get; set; }
        public string ExpressNo { get; set; }
        public int ExpressStatus { get; set; }
        public List<string> PicUrls { get; set; }
    }
}
