/*
 * Defines the wrapper request that carries one interface-log entry under Data, the entry's fields,
 * and a response type that adds nothing to SynotiaResponse.
 */
using System;

namespace WelroRio.Core.Api
{
    public class MainlinePopInterfaceRequest : SecureRequest
    {
        /// <summary>
        /// The track-log request uses this same path, so both kinds of entry go to one endpoint.
        /// </summary>
        public override string ApiPath { get { return "Galrenex/InterfaceLog/ProcessLogRecord"; } }

        public MainlinePopInterfaceRequestDto Data { get; set; }
    }

    public class MainlinePopInterfaceRequestDto
    {
        public string Method { get; set; }

        public string Path { get; set; }

        public string MsgType { get; set; }

        public string QueryString { get; set; }

        public string Body { get; set; }

        public string Form { get; set; }

        public string Response { get; set; }

        /// <summary>
        /// Duration is nullable, so an entry without a timing stays null. Timestamp is not nullable
        /// and is DateTime.MinValue when unset.
        /// </summary>
        public double? Duration { get; set; }

        public DateTime Timestamp { get; set; }
    }

    public class MainlinePopInterfaceResponse : SynotiaResponse
    {
        public override string ToString()
        {
            return base.ToString();
        }
    }
}
