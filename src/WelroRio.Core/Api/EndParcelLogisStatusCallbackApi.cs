/*
 * Turns one lastmile parcel status callback into outbound requests. The JSON is deserialized into
 * LastmileParcelStatusCallbackEto, and its status values are walked in ascending order. Each
 * recognized status builds one of the request DTOs below, whose ApiPath names the endpoint, and
 * sends it through the shared SynotiaHttpClient. Each send is awaited before the next, and every
 * iteration ends with a five-second pause. The responses of the individual sends are not read, and
 * the method always finishes by returning a new, empty SynotiaLogisStatusResponse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using WelroRio.Core;
using Yee.Api.Eto;
using Yee.Api.Enums.EndParcel;
using Newtonsoft.Json;

namespace WelroRio.Core.Api
{
    /// <summary>
    /// Message API for lastmile status callbacks. One incoming message can produce several outbound
    /// calls, one per status, and for DispatchFailed up to two.
    /// </summary>
    public class EndParcelLogisStatusCallbackApi : AbstractMessageApi<SynotiaLogisStatusResponse>
    {
        /// <summary>
        /// HTTP client used for every outbound call in SendMessageAsync. It is assigned once, in
        /// the constructor.
        /// </summary>
        private SynotiaHttpClient _client;
        public EndParcelLogisStatusCallbackApi(SynotiaHttpClient client)
        {
            _client = client;
        }
        /// <summary>
        /// 逆向物流-物流状态回传（Lastmile-Galrenex）
        /// </summary>
        public override async Task<SynotiaLogisStatusResponse> SendMessageAsync(string modelString)
        {
            // If modelString is the JSON literal null, Newtonsoft returns null here, and the loop
            // below throws NullReferenceException on dto.Status. A null Status list throws in the
            // same way.
            var dto = JsonConvert.DeserializeObject<LastmileParcelStatusCallbackEto>(modelString);
            // OrderBy(x => x) sorts by the enum's underlying value, so statuses are handled in
            // numeric order, not in the order they arrived. Duplicates are kept, so a status
            // listed twice sends its request twice, each followed by its own pause.
            foreach (var status in dto.Status.OrderBy(x => x))
            {
                // OpLocation is built by joining Country, Province and City with no separator, so
                // "CN", "Guangdong", "Shenzhen" becomes "CNGuangdongShenzhen". A missing
                // OpLocation gives an empty string. A null OpCode is sent as "0". TransportType
                // and DeliveryType both carry the integer value of dto.TransportType as text.
                if (status == LogisStatus.TrackingNumberGenerateDone)//已生成单号
                {
                    await _client.SendHttpClient<LastmileGtmsacceptCallbackDto, SynotiaLogisStatusResponse>(new LastmileGtmsacceptCallbackDto()
                    {
                        LogisticsOrderCodes = dto.LogisticsOrderCodes.Select(x => new LogisticsOrderCodeDto()
                        {
                            LogisticsOrderCode = x.LogisticsOrderCode,
                            OpTime = x.OpTime
                        }).ToList(),
                        TransportType = ((int)dto.TransportType).ToString(),
                        OperatorContact = dto.OperatorContact,
                        OpLocation = dto.OpLocation != null ? dto.OpLocation.Country + dto.OpLocation.Province + dto.OpLocation.City : string.Empty,
                        OpCode = dto.OpCode ?? "0",
                        OpRemark = dto.OpRemark,
                        ImgUrl = dto.ImgUrl,
                        TrackingDescription = dto.TrackingDescription,
                        DeliveryType = ((int)dto.TransportType).ToString()
                    });
                }
                else if (status == LogisStatus.ScArrive)//已发货
                {
                    // Besides the joined location string, this request also carries the structured
                    // OpLocation object as OpAddress, which is null when the callback has no
                    // location. TransportNo is always empty and IsMailBoxItem is always "N".
                    await _client.SendHttpClient<LastmileGtmsScArriveCallbackDto, SynotiaLogisStatusResponse>(new LastmileGtmsScArriveCallbackDto()
                    {
                        LogisticsOrderCodes = dto.LogisticsOrderCodes.Select(x => new LogisticsOrderCodeDto()
                        {
                            LogisticsOrderCode = x.LogisticsOrderCode,
                            OpTime = x.OpTime
                        }).ToList(),
                        TransportType = ((int)dto.TransportType).ToString(),
                        OperatorContact = dto.OperatorContact,
                        OpLocation = dto.OpLocation != null ? dto.OpLocation.Country + dto.OpLocation.Province + dto.OpLocation.City : string.Empty,
                        OpCode = dto.OpCode ?? "0",
                        OpRemark = dto.OpRemark,
                        ImgUrl = dto.ImgUrl,
                        TrackingDescription = dto.TrackingDescription,
                        TransportNo = string.Empty,
                        OpAddress = dto.OpLocation,
                        IsMailBoxItem = "N"
                    });
                }
                else if (status == LogisStatus.ParcelReLabel)//面单重打
                {
                    // RelabelTrackingNumber is copied from the callback. RelabelCP takes
                    // dto.Operator, not OperatorContact. The OpLocation and OpCode fallbacks are
                    // the same as in the branches above.
                    await _client.SendHttpClient<LastmileGtmsRelabelCallbackDto, SynotiaLogisStatusResponse>(new LastmileGtmsRelabelCallbackDto()
                    {
                        LogisticsOrderCodes = dto.LogisticsOrderCodes.Select(x => new LogisticsOrderCodeDto()
                        {
                            LogisticsOrderCode = x.LogisticsOrderCode,
                            OpTime = x.OpTime
                        }).ToList(),
                        RelabelTrackingNumber = dto.RelabelTrackingNumber,
                        RelabelCP = dto.Operator,
                        TransportType = ((int)dto.TransportType).ToString(),
                        OperatorContact = dto.OperatorContact,
                        OpLocation = dto.OpLocation != null ? dto.OpLocation.Country + dto.OpLocation.Province + dto.OpLocation.City : string.Empty,
                        OpCode = dto.OpCode ?? "0",
                        OpRemark = dto.OpRemark,
                        ImgUrl = dto.ImgUrl,
                        TrackingDescription = dto.TrackingDescription,
                        TransportNo = string.Empty
                    });
                }
                else if (status == LogisStatus.DispatchFailed)//联系不上收件人
                {
                    // DispatchFailed splits the parcels by delivery count. Parcels with
                    // DeliveriedTimes greater than 1 go to the redelivering endpoint. For example,
                    // counts 1, 2 and 3 put the second and third parcels here and the first into
                    // failBackDtos below. Unlike the other branches, this one copies
                    // DeliveriedTimes into each entry.
                    var dispachfailDtos = dto.LogisticsOrderCodes.Where(x => x.DeliveriedTimes > 1).Select(x => new LogisticsOrderCodeDto()
                    {
                        LogisticsOrderCode = x.LogisticsOrderCode,
                        OpTime = x.OpTime,
                        DeliveriedTimes = x.DeliveriedTimes,
                    }).ToList();
                    // The redelivering request is sent only when at least one parcel has a count
                    // above 1, so a batch of first attempts produces no call here.
                    if (dispachfailDtos != null && dispachfailDtos.Count > 0)
                    {
                        // DeliveryStatus is left null, and TransportNo, OpExtInfo, SiteCode and
                        // SiteName are all sent empty.
                        await _client.SendHttpClient<LastmileGtmsRedeliveringCallbackDto, SynotiaLogisStatusResponse>(new LastmileGtmsRedeliveringCallbackDto()
                        {
                            LogisticsOrderCodes = dispachfailDtos,
                            TransportType = ((int)dto.TransportType).ToString(),
                            OperatorContact = dto.OperatorContact,
                            OpLocation = dto.OpLocation != null ? dto.OpLocation.Country + dto.OpLocation.Province + dto.OpLocation.City : string.Empty,
                            OpCode = dto.OpCode ?? "0",
                            OpRemark = dto.OpRemark,
                            ImgUrl = dto.ImgUrl,
                            TrackingDescription = dto.TrackingDescription,
                            DeliveryStatus = default(int?),
                            TransportNo = string.Empty,
                            OpExtInfo = string.Empty,
                            SiteCode = string.Empty,
                            SiteName = string.Empty
                        });
                    }
                    // This is the complementary group: parcels whose DeliveriedTimes is 1 or less
                    // go to the hoout endpoint. A mixed batch therefore produces two requests, one
                    // after the other, before the single pause.
                    var failBackDtos = dto.LogisticsOrderCodes.Where(x => x.DeliveriedTimes <= 1).Select(x => new LogisticsOrderCodeDto()
                    {
                        LogisticsOrderCode = x.LogisticsOrderCode,
                        OpTime = x.OpTime,
                        DeliveriedTimes = x.DeliveriedTimes,
                    }).ToList();
                    if (failBackDtos != null && failBackDtos.Count > 0)
                    {
                        // Fields that the callback does not supply, such as TotalStorageDays,
                        // SiteCode and DirectShipment, keep their empty-string defaults from the
                        // DTO.
                        await _client.SendHttpClient<LastmileHooutCallbackDto, SynotiaLogisStatusResponse>(new LastmileHooutCallbackDto()
                        {
                            LogisticsOrderCodes = failBackDtos,
                            TransportType = ((int)dto.TransportType).ToString(),
                            OperatorContact = dto.OperatorContact,
                            OpLocation = dto.OpLocation != null ? dto.OpLocation.Country + dto.OpLocation.Province + dto.OpLocation.City : string.Empty,
                            OpCode = dto.OpCode ?? "0",
                            OpRemark = dto.OpRemark,
                            ImgUrl = dto.ImgUrl,
                            TrackingDescription = dto.TrackingDescription
                        });
                    }
                }
                else if (status == LogisStatus.InjectDomesticSortingCenter || status == LogisStatus.Arrived)//妥投
                {
                    // This branch reads its response as SynotiaGtmssignResponse, not
                    // SynotiaLogisStatusResponse. OpCode is passed as is, with no "0" fallback.
                    // SignatureWayCode and PickupTypeCode are formatted with "D3" as three-digit
                    // integers, so 5 becomes "005" and 12 becomes "012"; null stays null.
                    // FromSystem is fixed to "ERP".
                    await _client.SendHttpClient<LastmileGtmssignCallbackDto, SynotiaGtmssignResponse>(new LastmileGtmssignCallbackDto()
                    {
                        LogisticsOrderCodes = dto.LogisticsOrderCodes.Select(x => new LogisticsOrderCodeDto()
                        {
                            LogisticsOrderCode = x.LogisticsOrderCode,
                            OpTime = x.OpTime
                        }).ToList(),
                        TransportType = ((int)dto.TransportType).ToString(),
                        OperatorContact = dto.OperatorContact,
                        OpLocation = dto.OpLocation != null ? dto.OpLocation.Country + dto.OpLocation.Province + dto.OpLocation.City : string.Empty,
                        OpCode = dto.OpCode,
                        OpRemark = dto.OpRemark,
                        ImgUrl = dto.ImgUrl,
                        LocationType = dto.LocationType.ToString(),
                        SignatureWay = dto.SignatureWay,
                        SignatureWayCode = dto.SignatureWayCode != null ? ((int)dto.SignatureWayCode).ToString("D3") : null,
                        PickupTypeCode = dto.PickupTypeCode != null ? ((int)dto.PickupTypeCode).ToString("D3") : null,
                        FromSystem = "ERP",
                        DeliveryType = ((int)dto.TransportType).ToString(),
                    });
                }
                else if (status == LogisStatus.UnreachablereturnSigned || status == LogisStatus.Refused)//拒收
                {
                    // Both UnreachablereturnSigned and Refused send this reduced request. It
                    // carries only the order codes, contact, remark, description and OpCode, with
                    // no location or transport type.
                    await _client.SendHttpClient<LastmileUnreachablereturnSignedCallbackDto, SynotiaLogisStatusResponse>(new LastmileUnreachablereturnSignedCallbackDto()
                    {
                        LogisticsOrderCodes = dto.LogisticsOrderCodes.Select(x => new LogisticsOrderCodeDto()
                        {
                            LogisticsOrderCode = x.LogisticsOrderCode,
                            OpTime = x.OpTime
                        }).ToList(),
                        OperatorContact = dto.OperatorContact,
                        OpRemark = dto.OpRemark,
                        TrackingDescription = dto.TrackingDescription,
                        OpCode = dto.OpCode
                    });
                }
                else if (status == LogisStatus.UnreachablereturnDiscard)//无法退件/丢弃
                {
                    // The same dto.Operator value fills Operator, OperateResCode and
                    // OriginalResCode. NodeCode is always sent empty.
                    await _client.SendHttpClient<LastmileUnreachablereturnDiscardCallbackDto, SynotiaLogisStatusResponse>(new LastmileUnreachablereturnDiscardCallbackDto()
                    {
                        LogisticsOrderCodes = dto.LogisticsOrderCodes.Select(x => new LogisticsOrderCodeDto()
                        {
                            LogisticsOrderCode = x.LogisticsOrderCode,
                            OpTime = x.OpTime
                        }).ToList(),
                        ImgUrl = dto.ImgUrl,
                        OpCode = dto.OpCode,
                        Operator = dto.Operator,
                        OpRemark = dto.OpRemark,
                        TrackingDescription = dto.TrackingDescription,
                        OperateResCode = dto.Operator,//传的是操作员工号
                        OriginalResCode = dto.Operator,
                        NodeCode = string.Empty
                    });
                }
                else if (status == LogisStatus.Unreachablereturn) //退件中
                {
                    // The reverse tracking number is taken from RelabelTrackingNumber. The
                    // location is sent as separate Country, State and City fields instead of the
                    // joined string, and each is empty when OpLocation is null.
                    await _client.SendHttpClient<LastmileUnreachablereturnCallbackDto, SynotiaLogisStatusResponse>(new LastmileUnreachablereturnCallbackDto()
                    {
                        LogisticsOrderCodes = dto.LogisticsOrderCodes.Select(x => new LogisticsOrderCodeDto()
                        {
                            LogisticsOrderCode = x.LogisticsOrderCode,
                            OpTime = x.OpTime
                        }).ToList(),
                        TrackingNumberReverse = dto.RelabelTrackingNumber,
                        Country = dto.OpLocation != null ? dto.OpLocation.Country : string.Empty,
                        State = dto.OpLocation != null ? dto.OpLocation.Province : string.Empty,
                        City = dto.OpLocation != null ? dto.OpLocation.City : string.Empty,
                        OpCode = dto.OpCode,
                        OpRemark = dto.OpRemark,
                        TrackingDescription = dto.TrackingDescription
                    });
                }
                // The pause runs after every status, including statuses that matched no branch and
                // the last one. A callback with three statuses therefore takes at least 15 seconds
                // plus the send times. An exception from any send leaves the loop, and later
                // statuses are not sent.
                await Task.Delay(5000);
            }
            // The caller gets this fresh response whatever the outbound calls returned.
            return new SynotiaLogisStatusResponse();
        }
    }




    /// <summary>
    /// Request body for the accept callback, used when a tracking number has been generated.
    /// ApiPath selects the endpoint, and the string properties default to empty.
    /// </summary>
    public class LastmileGtmsacceptCallbackDto : SecureRequest
    {
        public override string ApiPath { get { return "Galrenex/Lastmile/LastmileGtmsAcceptCallback"; } }
        /// <summary>
        /// 四九单号集合
        /// </summary>
        public List<LogisticsOrderCodeDto> LogisticsOrderCodes { get; set; }
        /// <summary>
        /// 配送类型,从进口申报发送的数据读取，普通为 100，党政机关 110
        /// </summary>
        public string TransportType { get; set; } = string.Empty;
        /// <summary>
        /// 首末件操作人工号
        /// </summary>
        public string OperatorContact { get; set; } = string.Empty;
        /// <summary>
        /// 操作地点	否	2	 	stringnull	操作地点
        /// </summary>
        public string OpLocation { get; set; } = string.Empty;
        /// <summary>
        /// 操作代码
        /// </summary>
        public string OpCode { get; set; } = string.Empty;
        /// <summary>
        /// 备注
        /// </summary>
        public string OpRemark { get; set; } = string.Empty;
        /// <summary>
        /// 图片地址
        /// </summary>
        public string ImgUrl { get; set; } = string.Empty;
        /// <summary>
        /// 描述
        /// </summary>
        public string TrackingDescription { get; set; } = string.Empty;
        /// <summary>
        /// 配送类型
        /// 100: 普通; 110: 党政机关;
        /// </summary>
        public string DeliveryType { get; set; } = string.Empty;
    }
    /// <summary>
    /// 出仓（AIR仓出仓信息）
    /// </summary>
    public class LastmileGtmsScArriveCallbackDto : SecureRequest
    {
        /// <summary>
        /// This endpoint path is shared by the ScArrive request and LastmileGtmsRelabelCallbackDto
        /// below.
        /// </summary>
        public override string ApiPath { get { return "Galrenex/Lastmile/LastmileGtmsScArriveCallback"; } }
        /// <summary>
        /// 四九单号集合
        /// </summary>
        public List<LogisticsOrderCodeDto> LogisticsOrderCodes { get; set; }
        /// <summary>
        /// 配送类型,从进口申报发送的数据读取，普通为 100，党政机关 110
        /// </summary>
        public string TransportType { get; set; } = string.Empty;
        /// <summary>
        /// 首末件操作人工号
        /// </summary>
        public string OperatorContact { get; set; } = string.Empty;
        /// <summary>
        /// 操作地点	否	2	 	stringnull	操作地点
        /// </summary>
        public string OpLocation { get; set; } = string.Empty;
        /// <summary>
        /// 操作代码
        /// </summary>
        public string OpCode { get; set; } = string.Empty;
        /// <summary>
        /// 备注
        /// </summary>
        public string OpRemark { get; set; } = string.Empty;
        /// <summary>
        /// 描述
        /// </summary>
        public string TrackingDescription { get; set; } = string.Empty;
        /// <summary>
        /// 图片地址
        /// </summary>
        public string ImgUrl { get; set; } = string.Empty;
        /// <summary>
        /// 运单号
        /// </summary>
        public string TransportNo { get; set; } = string.Empty;
        /// <summary>
        /// 操作地点	否	2	 	stringnull	操作地点
        /// </summary>
        public OpAddress OpAddress { get; set; }
        /// <summary>
        /// 是否信箱件
        /// </summary>
        public string IsMailBoxItem { get; set; } = "N";
    }
    /// <summary>
    /// （更新面单号）
    /// </summary>
    public class LastmileGtmsRelabelCallbackDto : SecureRequest
    {
        /// <summary>
        /// The path is the same as LastmileGtmsScArriveCallbackDto's, so relabel requests go to
        /// that endpoint with relabel-specific fields.
        /// </summary>
        public override string ApiPath { get { return "Galrenex/Lastmile/LastmileGtmsScArriveCallback"; } }
        /// <summary>
        /// 四九单号集合
        /// </summary>
        public List<LogisticsOrderCodeDto> LogisticsOrderCodes { get; set; }
        /// <summary>
        /// 重打新面单号, 如果 logisticsOrderStatusCode 为40时, 此值必传
        /// </summary>
        public string RelabelTrackingNumber { get; set; } = string.Empty;
        /// <summary>
        /// 面单重打操作人工号, 如果 logisticsOrderStatusCode 为40时, 此值必传
        /// </summary>
        public string RelabelCP { get; set; } = string.Empty;
        /// <summary>
        /// 配送类型,从进口申报发送的数据读取，普通为 100，党政机关 110
        /// </summary>
        public string TransportType { get; set; } = string.Empty;
        /// <summary>
        /// 首末件操作人工号
        /// </summary>
        public string OperatorContact { get; set; } = string.Empty;
        /// <summary>
        /// 操作地点	否	2	 	stringnull	操作地点
        /// </summary>
        public string OpLocation { get; set; } = string.Empty;
        /// <summary>
        /// 操作代码
        /// </summary>
        public string OpCode { get; set; } = string.Empty;
        /// <summary>
        /// 备注
        /// </summary>
        public string OpRemark { get; set; } = string.Empty;
        /// <summary>
        /// 描述
        /// </summary>
        public string TrackingDescription { get; set; } = string.Empty;
        /// <summary>
        /// 图片地址
        /// </summary>
        public string ImgUrl { get; set; } = string.Empty;
        /// <summary>
        /// 运单号
        /// </summary>
        public string TransportNo { get; set; } = string.Empty;
    }
    /// <summary>
    /// 入库(投妥)
    /// </summary>
    public class LastmileHooutCallbackDto : SecureRequest
    {
        /// <summary>
        /// SendMessageAsync uses this request for DispatchFailed parcels with a delivery count of 1
        /// or less.
        /// </summary>
        public override string ApiPath { get { return "Galrenex/Lastmile/LastmileHooutCallback"; } }
        /// <summary>
        /// 四九单号集合
        /// </summary>
        public List<LogisticsOrderCodeDto> LogisticsOrderCodes { get; set; }
        /// <summary>
        /// 配送类型(100-普通件，110-党政件,200-大件)
        /// </summary>
        public string TransportType { get; set; } = string.Empty;
        /// <summary>
        /// 首末件操作人工号
        /// </summary>
        public string OperatorContact { get; set; } = string.Empty;
        /// <summary>
        /// 操作地点	否	2	 	stringnull	操作地点
        /// </summary>
        public string OpLocation { get; set; } = string.Empty;
        /// <summary>
        /// 操作代码
        /// </summary>
        public string OpCode { get; set; } = string.Empty;
        /// <summary>
        /// 备注
        /// </summary>
        public string OpRemark { get; set; } = string.Empty;
        /// <summary>
        /// 描述
        /// </summary>
        public string TrackingDescription { get; set; } = string.Empty;
        /// <summary>
        /// 图片地址
        /// </summary>
        public string ImgUrl { get; set; } = string.Empty;
        /// <summary>
        /// 累计滞留天数	是	5	 		累计滞留天数，当 OpCode 为 NERDST 时需要传递
        /// </summary>
        public string TotalStorageDays { get; set; } = string.Empty;
        /// <summary>
        /// 重量标志	是	1	 		Y：最新重量，更新中台的重量
        /// </summary>
        public string ReWeightTag { get; set; } = string.Empty;
        /// <summary>
        /// 订单号	是	30	OrderNo		三方订单号
        /// </summary>
        public string OuterOrderCode { get; set; } = string.Empty;
        /// <summary>
        /// 机构代码	是	6	 	依商机构代码
        /// </summary>
        public string SiteCode { get; set; } = string.Empty;
        /// <summary>
        /// 机构名称	是	30	 		例：沙田派送部
        /// </summary>
        public string SiteName { get; set; } = string.Empty;
        /// <summary>
        /// 直接出仓件
        /// </summary>
        public string DirectShipment { get; set; } = string.Empty;
    }

    /// <summary>
    /// Request body for the redelivering callback. SendMessageAsync uses it for DispatchFailed
    /// parcels with a delivery count above 1.
    /// </summary>
    public class LastmileGtmsRedeliveringCallbackDto : SecureRequest
    {
        public override string ApiPath { get { return "Galrenex/Lastmile/LastmileGtmsRedeliveringCallback"; } }
        /// <summary>
        /// 四九单号集合
        /// </summary>
        public List<LogisticsOrderCodeDto> LogisticsOrderCodes { get; set; }
        /// <summary>
        /// 配送类型(100-普通件，110-党政件)
        /// </summary>
        public string TransportType { get; set; } = string.Empty;
        /// <summary>
        /// 操作代码
        /// </summary>
        public string OpCode { get; set; } = string.Empty;
        /// <summary>
        /// 操作地点	否	2	 	stringnull	操作地点
        /// </summary>
        public string OpLocation { get; set; } = string.Empty;
        /// <summary>
        /// 备注
        /// </summary>
        public string OpRemark { get; set; } = string.Empty;
        /// <summary>
        /// 图片地址
        /// </summary>
        public string ImgUrl { get; set; } = string.Empty;
        /// <summary>
        /// 操作人工号
        /// </summary>
        public string OperatorContact { get; set; } = string.Empty;
        /// <summary>
        /// 描述
        /// </summary>
        public string TrackingDescription { get; set; } = string.Empty;
        /// <summary>
        /// 运单号
        /// </summary>
        public string TransportNo { get; set; } = string.Empty;
        /// <summary>
        /// 延伸字段
        /// </summary>
        public string OpExtInfo { get; set; } = string.Empty;
        /// <summary>
        /// 机构代码	是	6	 	依商机构代码
        /// </summary>
        public string SiteCode { get; set; } = string.Empty;
        /// <summary>
        /// 机构名称	是	30	 		例：沙田派送部
        /// </summary>
        public string SiteName { get; set; } = string.Empty;
        /// <summary>
        /// 投递状态枚举:
        /// 1决定二次投递
        /// 2投妥
        /// </summary>
        public int? DeliveryStatus { get; set; }
    }
    /// <summary>
    /// Request body for the UnreachablereturnSigned and Refused statuses. It has only order codes,
    /// operator, remark, description and operation code.
    /// </summary>
    public class LastmileUnreachablereturnSignedCallbackDto : SecureRequest
    {
        public override string ApiPath { get { return "Galrenex/Lastmile/LastmileUnreachablereturnSignedCallback"; } }
        /// <summary>
        /// 四九单号集合
        /// </summary>
        public List<LogisticsOrderCodeDto> LogisticsOrderCodes { get; set; }


        /// <summary>
        /// 操作人工号
        /// </summary>
        public string OperatorContact { get; set; } = string.Empty;

        /// <summary>
        /// 备注
        /// </summary>
        public string OpRemark { get; set; } = string.Empty;

        /// <summary>
        /// 描述
        /// </summary>
        public string TrackingDescription { get; set; } = string.Empty;
        /// <summary>
        /// 操作代码
        /// </summary>
        public string OpCode { get; set; } = string.Empty;
    }
    /// <summary>
    /// Request body for the UnreachablereturnDiscard status. SendMessageAsync fills OperateResCode
    /// and OriginalResCode from the operator field.
    /// </summary>
    public class LastmileUnreachablereturnDiscardCallbackDto : SecureRequest
    {
        public override string ApiPath { get { return "Galrenex/Lastmile/LastmileUnreachablereturnDiscardCallback"; } }
        /// <summary>
        /// 四九单号集合
        /// </summary>
        public List<LogisticsOrderCodeDto> LogisticsOrderCodes { get; set; }


        /// <summary>
        /// 图片地址
        /// </summary>
        public string ImgUrl { get; set; } = string.Empty;



        /// <summary>
        /// 操作代码
        /// </summary>
        public string OpCode { get; set; } = string.Empty;


        /// <summary>
        /// 操作人工号
        /// </summary>
        public string Operator { get; set; } = string.Empty;

        /// <summary>
        /// 备注
        /// </summary>
        public string OpRemark { get; set; } = string.Empty;

        /// <summary>
        /// 描述
        /// </summary>
        public string TrackingDescription { get; set; } = string.Empty;

        /// <summary>
        /// 操作机构
        /// </summary>
        public string OperateResCode { get; set; } = string.Empty;

        /// <summary>
        /// 上次操作的机构
        /// </summary>
        public string OriginalResCode { get; set; } = string.Empty;
        /// <summary>
        /// 上次操作机构对应的探针服务器ID
        /// </summary>
        public string NodeCode { get; set; } = string.Empty;
    }
    /// <summary>
    /// Request body for the Unreachablereturn status. The location is split into Country, State and
    /// City instead of one joined string.
    /// </summary>
    public class LastmileUnreachablereturnCallbackDto : SecureRequest
    {
        public override string ApiPath { get { return "Galrenex/Lastmile/LastmileUnreachablereturnCallback"; } }
        /// <summary>
        /// 四九单号集合
        /// </summary>
        public List<LogisticsOrderCodeDto> LogisticsOrderCodes { get; set; }
        /// <summary>
        /// 逆向物流单号
        /// </summary>
        public string TrackingNumberReverse { get; set; } = string.Empty;
        /// <summary>
        /// 国家
        /// </summary>
        public string Country { get; set; } = string.Empty;
        /// <summary>
        /// 省份
        /// </summary>
        public string State { get; set; } = string.Empty;
        /// <summary>
        /// 城市
        /// </summary>
        public string City { get; set; } = string.Empty;
        /// <summary>
        /// 操作代码
        /// </summary>
        public string OpCode { get; set; } = string.Empty;

        /// <summary>
        /// 备注
        /// </summary>
        public string OpRemark { get; set; } = string.Empty;

        /// <summary>
        /// 描述
        /// </summary>
        public string TrackingDescription { get; set; } = string.Empty;
    }

    /// <summary>
    /// One parcel entry in each request's LogisticsOrderCodes list. DeliveriedTimes starts at 1, so
    /// entries built without setting it, which is every branch except DispatchFailed, carry 1.
    /// </summary>
    public class LogisticsOrderCodeDto
    {
        /// <summary>
        /// 四九单号
        /// </summary>
        public string LogisticsOrderCode { get; set; } = string.Empty;
        /// <summary>
        /// 操作时间
        /// </summary>
        public DateTime? OpTime { get; set; }
        /// <summary>
        /// 配送次数
        /// </summary>
        public int? DeliveriedTimes { get; set; } = 1;
    }
    /// <summary>
    /// Response type for this API. ToString adds nothing beyond the base SynotiaResponse.
    /// </summary>
    public class SynotiaLogisStatusResponse : SynotiaResponse
    {
        public override string ToString()
        {
            return base.ToString();
        }
    }
}
