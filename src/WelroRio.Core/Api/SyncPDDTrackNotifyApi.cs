/*
 * Relays a serialized track-notify model to SynotiaHttpClient. SendMessageAsync builds a
 * SyncPDDTrackNotifyRequest around the string and returns the typed reply from SendHttpClient.
 */
using System.Threading.Tasks;

namespace WelroRio.Core.Api
{
    /// <summary>
    /// PDD推送物流轨迹
    /// </summary>
    public class SyncPDDTrackNotifyApi : AbstractMessageApi<SyncPDDTrackNotifyResponse>
    {
        /// <summary>
        /// Set once by the constructor; every send goes through this single client.
        /// </summary>
        private SynotiaHttpClient _client;

        public SyncPDDTrackNotifyApi(SynotiaHttpClient client)
        {
            _client = client;
        }

        public override async Task<SyncPDDTrackNotifyResponse> SendMessageAsync(string modelString)
        {
            return await _client.SendHttpClient<SyncPDDTrackNotifyRequest, SyncPDDTrackNotifyResponse>(
                new SyncPDDTrackNotifyRequest()
                {
                    ModelString = modelString
                });
        }
    }

    public class SyncPDDTrackNotifyRequest : SecureRequest
    {
        /// <summary>
        /// One of the Galrenex/ForwardCall paths; only this last segment tells it apart from the
        /// outbound and ticket requests.
        /// </summary>
        public override string ApiPath => "Galrenex/ForwardCall/TrackNotify";

        /// <summary>
        /// 序列化后的对象
        /// </summary>
        public string ModelString { get; set; }
    }

    public class SyncPDDTrackNotifyResponse : SynotiaResponse
    {
    }
}
