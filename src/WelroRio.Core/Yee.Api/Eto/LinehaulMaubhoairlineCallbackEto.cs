/*
 * Carries flight details for one MawbNo (ports, times, airline, agent and weight) together with
 * the big bag ids it covers, so one message ties a flight record to many bags.
 */
using System;
using System.Collections.Generic;

namespace Yee.Api.Eto
{
    /// <summary>
    /// 干线主单航班信息回传消息
    /// </summary>
    public class LinehaulMaubhoairlineCallbackEto
    {
        public string MawbNo { get; set; }
        public string TransportNo { get; set; }
        /// <summary>
        /// OpTime, ETA and ETD are all nullable, so any of them may be absent.
        /// </summary>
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
}
