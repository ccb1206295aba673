/*
 * Forwards a linehaul master air waybill airline callback. The JSON is deserialized into
 * LinehaulMaubhoairlineCallbackEto, its fields are copied one to one into
 * LinehaulMawbhoairlineCallbackDto, and the result is sent through the injected SynotiaHttpClient.
 * The client's response is returned to the caller unchanged, and nothing is sent more than once.
 */
using WelroRio.Core;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Yee.Api.Eto;

namespace WelroRio.Core.Api
{
    public class EndParcelMaubhoairlineCallbackApi : AbstractMessageApi<SynotiaMaubhoairlineResponse>
    {
        private SynotiaHttpClient _client;
        public EndParcelMaubhoairlineCallbackApi(SynotiaHttpClient client)
        {
            _client = client;
        }
        public override async Task<SynotiaMaubhoairlineResponse> SendMessageAsync(string modelString)
        {
            // A JSON null gives a null model, and the property reads below then throw
            // NullReferenceException.
            var model = JsonConvert.DeserializeObject<LinehaulMaubhoairlineCallbackEto>(modelString);

            // The awaited client result is the method's return value.
            return await _client.SendHttpClient<LinehaulMawbhoairlineCallbackDto, SynotiaMaubhoairlineResponse>(new LinehaulMawbhoairlineCallbackDto()
            {
                MawbNo = model.MawbNo,
                TransportNo = model.TransportNo,
                OpTime = model.OpTime,
                ETA = model.ETA,
                ETD = model.ETD,
                FromPortCode = model.FromPortCode,
                TransitPortCode = model.TransitPortCode,
                ToPortCode = model.ToPortCode,
                BookingType = model.BookingType,
                AirlineCode = model.AirlineCode,
                ULDType = model.ULDType,
                FreightAgent = model.FreightAgent,
                ChargeableWeight = model.ChargeableWeight,
                BigBagIds = model.BigBagIds
            });
        }


    }

    /// <summary>
    /// None of these properties has a default, so any field that is absent from the callback is
    /// sent as null.
    /// </summary>
    public class LinehaulMawbhoairlineCallbackDto : SecureRequest
    {
        public override string ApiPath { get { return "Galrenex/Linehaul/LinehaulMaubhoairlineCallback"; } }
        public string MawbNo { get; set; }
        public string TransportNo { get; set; }
        public DateTime? OpTime { get; set; }
        public DateTime? ETA { get; set; }
        public DateTime? ETD { get; set; }
        public string FromPortCode { get; set; }
        public string TransitPortCode { get; set; }
        public string ToPortCode { get; set; }
        public string BookingType { get; set; }
        public string AirlineCode { get; set; }
        public string ULDType { get; set; }
        public string FreightAgent { get; set; }
        public double? ChargeableWeight { get; set; }
        public List<string> BigBagIds { get; set; }
    }


    /// <summary>
    /// Response type for this API. ToString only defers to SynotiaResponse.
    /// </summary>
    public class SynotiaMaubhoairlineResponse : SynotiaResponse
    {
        public override string ToString()
        {
            return base.ToString();
        }
    }

}
