/*
 * Defines the nested message body for one end parcel: order-level sender, receiver and measurement
 * fields, one parcel (bag) in Parcel, and that parcel's product lines in Products. The consumer
 * test publishes such a tree as JSON and reads PlatformType, Weight, ReceiverName,
 * Parcel.BigBagID, Parcel.ParcelQuantity and the first product back at the back end. Measurements
 * are nullable, so a missing value stays distinct from zero. Each measurement keeps its unit in a
 * separate string beside it, and nothing here converts units.
 */
using System.Collections.Generic;

namespace Yee.Api.Eto
{
    /// <summary>
    /// 末端包裹信息消息
    /// </summary>
    public class SyncEndParcelEto
    {
        public int PlatformType { get; set; }
        public int ParcelType { get; set; }
        public int TransportCode { get; set; }
        public string LogisticsOrderCode { get; set; }
        public string ParentOrder { get; set; }
        public string StationCode { get; set; }
        public int DeliveryFrequency { get; set; }
        public string TrackingNumber { get; set; }
        public int ServiceType { get; set; }
        public int DeliveryType { get; set; }
        public string Remark { get; set; }
        /// <summary>
        /// Nullable, so "no weight" and 0 are different values; its unit is the free string in
        /// WeightUnit.
        /// </summary>
        public decimal? Weight { get; set; }
        public string WeightUnit { get; set; }
        public decimal? Price { get; set; }
        public string PriceUnit { get; set; }
        public string PriceCurrency { get; set; }
        /// <summary>
        /// Length, Width and Height share the single DimensionUnit string; Volume has its own
        /// VolumeUnit.
        /// </summary>
        public decimal? Length { get; set; }
        public decimal? Width { get; set; }
        public decimal? Height { get; set; }
        public string DimensionUnit { get; set; }
        public decimal? Volume { get; set; }
        public string VolumeUnit { get; set; }
        public string Size { get; set; }
        public string SenderName { get; set; }
        public string SenderPhone { get; set; }
        public string SenderMobile { get; set; }
        public string SenderCountry { get; set; }
        public string SenderProvince { get; set; }
        public string SenderCity { get; set; }
        public string SenderDistrict { get; set; }
        public string SenderStreet { get; set; }
        public string SenderAddress { get; set; }
        public string SenderLat { get; set; }
        public string SenderLng { get; set; }
        public string ReceiverName { get; set; }
        public string ReceiverPhone { get; set; }
        public string ReceiverMobile { get; set; }
        public string ReceiverCountry { get; set; }
        public string ReceiverProvince { get; set; }
        public string ReceiverCity { get; set; }
        public string ReceiverDistrict { get; set; }
        public string ReceiverStreet { get; set; }
        /// <summary>
        /// Numeric district and street ids are kept beside the text names; long? lets an absent id
        /// stay null instead of becoming 0.
        /// </summary>
        public long? ReceiverDistrictId { get; set; }
        public long? ReceiverStreetId { get; set; }
        public string ReceiverAddress { get; set; }
        public string ReceiverLat { get; set; }
        public string ReceiverLng { get; set; }
        public string OrderNo { get; set; }
        /// <summary>
        /// The one bag this order belongs to; it is null when the message has no Parcel object, so
        /// readers must check before using it.
        /// </summary>
        public EndParcelEto Parcel { get; set; }
    }

    /// <summary>
    /// Bag-level data: every field prefixed BigBag describes the bag, with its own dimension and
    /// weight units apart from the order's.
    /// </summary>
    public class EndParcelEto
    {
        public string BigBagID { get; set; }
        public decimal? BigBagLength { get; set; }
        public decimal? BigBagWidth { get; set; }
        public decimal? BigBagHeight { get; set; }
        public string BigBagDimensionUnit { get; set; }
        /// <summary>
        /// long? as on the order level; the test sends 2 and reads it back as a long.
        /// </summary>
        public long? ParcelQuantity { get; set; }
        public decimal? BigBagWeight { get; set; }
        public string BigBagWeightUnit { get; set; }
        /// <summary>
        /// Product lines in message order; the test reads index 0 and expects Name, Quantity and
        /// Price unchanged.
        /// </summary>
        public List<EndParcelProductEto> Products { get; set; }
    }

    public class EndParcelProductEto
    {
        public string Name { get; set; }
        public string CnName { get; set; }
        public string LocalName { get; set; }
        /// <summary>
        /// Price and ItemPrice are separate nullable fields; nothing here derives one from the
        /// other.
        /// </summary>
        public decimal? Price { get; set; }
        public decimal? ItemPrice { get; set; }
        public string PriceUnit { get; set; }
        public string PriceCurrency { get; set; }
        public long? Quantity { get; set; }
    }
}
