/*
 * Sends a serialized GPS-track model through SecureHttpClient. SendMessageAsync pairs
 * SyncTransferLoadGpsTrackRequest with SyncLoadGpsTrackResponse, whose name drops the Transfer
 * part, and returns the client's result directly.
 */
using System.Threading.Tasks;

namespace WelroRio.Core.Api
{
    /// <summary>
    /// 转运干线Gps轨迹
    /// </summary>
    public class SyncTransferLoadGpsTrackApi : AbstractMessageApi<SyncLoadGpsTrackResponse>
    {
        /// <summary>
        /// Injected once and reused for every call to SendMessageAsync.
        /// </summary>
        private SecureHttpClient _client;

        public SyncTransferLoadGpsTrackApi(SecureHttpClient client)
        {
            _client = client;
        }

        public override async Task<SyncLoadGpsTrackResponse> SendMessageAsync(string modelString)
        {
            // The string is passed through as ModelString; no check, retry or exception handling
            // is done here.
            return await _client.SendHttpClient<SyncTransferLoadGpsTrackRequest, SyncLoadGpsTrackResponse>(
                new SyncTransferLoadGpsTrackRequest()
                {
                    ModelString = modelString
                });
        }
    }

    public class SyncTransferLoadGpsTrackRequest : SecureRequest
    {
        public override string ApiPath => "api/SyncTransferLoadGpsTrack";

        /// <summary>
        /// 序列化后的对象
        /// </summary>
        public string ModelString { get; set; }
    }

    /// <summary>
    /// A four-field error reply declared on its own, not derived from SynotiaResponse.
    /// </summary>
    public class SyncLoadGpsTrackResponse
    {
        public string Message { get; set; }
        public string ErrCode { get; set; }
        public string ErrMsg { get; set; }

        /// <summary>
        /// 是否错误
        /// </summary>
        public bool IsError { get; set; }
    }
}
