/*
 * Defines the track-log request wrapper, its entry fields, and a response that only inherits
 * SynotiaResponse. These types match the interface-log ones field for field.
 */
using System;

namespace WelroRio.Core.Api
{
    public class MainlinePopTrackRequest : SecureRequest
    {
        /// <summary>
        /// Shares its endpoint with MainlinePopInterfaceRequest; on this side only the wrapper type
        /// differs.
        /// </summary>
        public override string ApiPath { get { return "Galrenex/InterfaceLog/ProcessLogRecord"; } }

        public MainlinePopTrackRequestDto Data { get; set; }
    }

    public class MainlinePopTrackRequestDto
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

    public class MainlinePopTrackResponse : SynotiaResponse
    {
        public override string ToString()
        {
            return base.ToString();
        }
    }
}
