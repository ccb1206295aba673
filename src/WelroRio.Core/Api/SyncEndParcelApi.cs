/*
 * Turns a JSON end-parcel message into a request and sends it through the secure HTTP client,
 * returning the client's typed reply. SendMessageAsync deserializes the string into
 * SyncEndParcelEto and copies its shipment, sender and receiver fields one to one into
 * SyncEndParcelRequestDto. It then rebuilds the nested parcel and its product list as DTO objects.
 * The only state is the client given to the constructor, which every call on the instance reuses.
 * The request type's ApiPath, api/EndParcels, picks the endpoint, so this class never names a URL
 * itself.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Yee.Api.Eto;

namespace WelroRio.Core.Api
{
    public class SyncEndParcelApi : AbstractMessageApi<SyncEndParcelResponse>
    {
        /// <summary>
        /// Set once in the constructor and shared by every SendMessageAsync call on this instance.
        /// </summary>
        private SecureHttpClient httpClient;

        public SyncEndParcelApi(SecureHttpClient client)
        {
            httpClient = client;
        }

        public async override Task<SyncEndParcelResponse> SendMessageAsync(string modelString)
        {
            // The payload must be JSON for a non-null object, because a JSON null deserializes to
            // null and the first eto property read below would then throw NullReferenceException.
            var eto = JsonConvert.DeserializeObject<SyncEndParcelEto>(modelString);

            // The flat fields are copied without conversion. Parcel starts as an empty
            // EndParcelDto, so the request carries a parcel object even when the message has none;
            // that object has BigBagID as an empty string and Products as null.
            var request = new SyncEndParcelRequestDto
            {
                PlatformType = eto.PlatformType,
                ParcelType = eto.ParcelType,
                TransportCode = eto.TransportCode,
                LogisticsOrderCode = eto.LogisticsOrderCode,
                ParentOrder = eto.ParentOrder,
                StationCode = eto.StationCode,
                DeliveryFrequency = eto.DeliveryFrequency,
                TrackingNumber = eto.TrackingNumber,
                ServiceType = eto.ServiceType,
                DeliveryType = eto.DeliveryType,
                Remark = eto.Remark,
                Weight = eto.Weight,
                WeightUnit = eto.WeightUnit,
                Price = eto.Price,
                PriceUnit = eto.PriceUnit,
                PriceCurrency = eto.PriceCurrency,
                Length = eto.Length,
                Width = eto.Width,
                Height = eto.Height,
                DimensionUnit = eto.DimensionUnit,
                Volume = eto.Volume,
                VolumeUnit = eto.VolumeUnit,
                Size = eto.Size,
                SenderName = eto.SenderName,
                SenderPhone = eto.SenderPhone,
                SenderMobile = eto.SenderMobile,
                SenderCountry = eto.SenderCountry,
                SenderProvince = eto.SenderProvince,
                SenderCity = eto.SenderCity,
                SenderDistrict = eto.SenderDistrict,
                SenderStreet = eto.SenderStreet,
                SenderAddress = eto.SenderAddress,
                SenderLat = eto.SenderLat,
                SenderLng = eto.SenderLng,
                ReceiverName = eto.ReceiverName,
                ReceiverPhone = eto.ReceiverPhone,
                ReceiverMobile = eto.ReceiverMobile,
                ReceiverCountry = eto.ReceiverCountry,
                ReceiverProvince = eto.ReceiverProvince,
                ReceiverCity = eto.ReceiverCity,
                ReceiverDistrict = eto.ReceiverDistrict,
                ReceiverStreet = eto.ReceiverStreet,
                ReceiverDistrictId = eto.ReceiverDistrictId,
                ReceiverStreetId = eto.ReceiverStreetId,
                ReceiverAddress = eto.ReceiverAddress,
                ReceiverLat = eto.ReceiverLat,
                ReceiverLng = eto.ReceiverLng,
                OrderNo = eto.OrderNo,
                Parcel = new EndParcelDto()
            };
            // When the message has a parcel, the empty placeholder is replaced by a copy of its
            // bag dimensions, weight, units and count.
            if (eto.Parcel!=null)
            {
                request.Parcel = new EndParcelDto
                {
                    BigBagID = eto.Parcel.BigBagID,
                    BigBagLength = eto.Parcel.BigBagLength,
                    BigBagWidth = eto.Parcel.BigBagWidth,
                    BigBagHeight = eto.Parcel.BigBagHeight,
                    BigBagDimensionUnit = eto.Parcel.BigBagDimensionUnit,
                    ParcelQuantity = eto.Parcel.ParcelQuantity,
                    BigBagWeight = eto.Parcel.BigBagWeight,
                    BigBagWeightUnit = eto.Parcel.BigBagWeightUnit,
                };
                // Products are copied only from a non-null, non-empty list. A null or empty source
                // list leaves request.Parcel.Products null rather than an empty list.
                if (eto.Parcel.Products!=null && eto.Parcel.Products.Count > 0)
                {
                    var products = new List<EndParcelProductDto>();
                    // Each source item becomes a new EndParcelProductDto in the same order, so a
                    // message with three products yields a three-element list.
                    foreach (var item in eto.Parcel.Products)
                    {
                        var product = new EndParcelProductDto
                        {
                            Name = item.Name,
                            CnName = item.CnName,
                            LocalName = item.LocalName,
                            Price = item.Price,
                            ItemPrice = item.ItemPrice,
                            PriceUnit = item.PriceUnit,
                            PriceCurrency = item.PriceCurrency,
                            Quantity = item.Quantity
                        };
                        products.Add(product);
                    }
                    request.Parcel.Products = products;
                }
            }

            // The client receives the whole request object, whose ApiPath selects the endpoint,
            // and its result is returned as is; nothing here catches its exceptions.
            return await httpClient.SendHttpClient<SyncEndParcelRequestDto, SyncEndParcelResponse>(request);
        }
    }
}
