/*
 * A snapshot of one HTTP request and its response for logging. Every part is a raw string, with an
 * optional duration and a required timestamp.
 */
using System;

namespace Yee.Api.Eto
{
    /// <summary>
    /// 接口请求日志消息
    /// </summary>
    public class MainlineInterfaceRequestEto
    {
        public string Method { get; set; }
        public string Path { get; set; }
        public string MsgType { get; set; }
        public string QueryString { get; set; }
        public string Body { get; set; }
        public string Form { get; set; }
        public string Response { get; set; }
        public double? Duration { get; set; }
        public DateTime Timestamp { get; set; }
    }
}
