/*
 * Tests each consumer end to end: publish a JSON message to the broker, wait for the back-end
 * listener to receive a request whose text holds the test's marker, check the back end and path,
 * then check the body. The bodies come in three shapes: a request model carrying the raw message
 * in ModelString with Key and Signature; signed parameters with lower-case names; and typed bodies
 * whose fields are mapped from the message. Every test puts a fresh marker or Guid into its
 * message, because all tests share one host and one listener and may see each other's requests.
 */
using RabbitMQConsumer.Core;
using Const = Yee.Api.RabbitMqExchangeAndKeyConst;

namespace WelroRio.Tests;

/// <summary>
/// One test per consumer job: a message published to the consumer's exchange reaches the back end
/// through the consumer and its Api, under the right back end and path, with its fields mapped.
/// </summary>
[Collection("consumers")]
public class ConsumerJobTests(ConsumerHostFixture fixture)
{
    private BackEndListener BackEnd => fixture.BackEnd;

    /// <summary>
    /// Publish blocks until the queue has a consumer, then WaitFor polls for up to 20 s. First
    /// takes the earliest matching request, so a retried request does not change which one is
    /// checked.
    /// </summary>
    private async Task<BackEndListener.Received> Send(string exchange, string routingKey, string message, string marker, string backEnd, string path)
    {
        fixture.Publish(exchange, routingKey, message);
        // The marker is matched as a substring of the raw body text, so it must reach the back end
        // verbatim; the id tests rely on the Guid keeping its hyphenated form in the request.
        var request = (await BackEnd.WaitFor(r => r.Text.Contains(marker))).First();
        Assert.Equal((backEnd, path), (request.BackEnd, request.Path));
        return request;
    }

    /// <summary>
    /// Rows are exchange, routing key, back-end segment and the path after that segment; the path
    /// must match exactly, including case.
    /// </summary>
    public static TheoryData<string, string, string, string> ModelStringJobs => new()
    {
        { Const.SyncEndParcelRelationship.Exchange, Const.SyncEndParcelRelationship.RoutingKey, "erp", "api/SyncEndParcelRelationship" },
        { Const.SyncPackageSignRecords.Exchange, Const.SyncPackageSignRecords.RoutingKey, "erp", "api/SyncSignPackage" },
        { Const.AsyncTransferLoadGpsTrack.Exchange, Const.AsyncTransferLoadGpsTrack.RoutingKey, "erp", "api/SyncTransferLoadGpsTrack" },
        { Const.SyncPopLogisticsTicket.Exchange, Const.SyncPopLogisticsTicket.RoutingKey, "erp", "api/SyncPDDTicketGet" },
        { Const.SyncPopDeleteNotify.Exchange, Const.SyncPopDeleteNotify.RoutingKey, "erp", "api/SyncPDDDeleteNotify" },
        { Const.EndParcelLinehaulStatusCallback.Exchange, Const.EndParcelLinehaulStatusCallback.RoutingKey, "synotia", "Galrenex/Linehaul/LinehaulStatusCallback" },
        { Const.TemuParcelStatusCallBack.Exchange, Const.TemuParcelStatusCallBack.RoutingKey, "synotia", "Galrenex/Temu/TemuParcelStatusCallback" },
        { Const.SyncWarehouseToThirdParty.Exchange, Const.SyncWarehouseToThirdParty.RoutingKey, "synotia", "Galrenex/Warehouse/SyncWarehouse" },
        { Const.SendPopConsoDereliction.Exchange, Const.SendPopConsoDereliction.RoutingKey, "synotia", "Galrenex/ForwardCall/Dereliction" },
        { Const.SendPopConsoOutbound.Exchange, Const.SendPopConsoOutbound.RoutingKey, "synotia", "Galrenex/ForwardCall/Outbound" },
        { Const.SendPopTrackNotify.Exchange, Const.SendPopTrackNotify.RoutingKey, "synotia", "Galrenex/ForwardCall/TrackNotify" },
        { Const.SyncPopLogisticsTicketNotify.Exchange, Const.SyncPopLogisticsTicketNotify.RoutingKey, "synotia", "Galrenex/ForwardCall/TicketNotice" },
        { Const.PopBackgroundProcessingTask.Exchange, Const.PopBackgroundProcessingTask.RoutingKey, "synotia", "Galrenex/Pop/PopProcessingTask" },
        { Const.PopAutoMakeUpExceptionTask.Exchange, Const.PopAutoMakeUpExceptionTask.RoutingKey, "synotia", "Galrenex/Pop/PopAutoMakeUpTask" },
        { Const.SendPlatformBeginPick.Exchange, Const.SendPlatformBeginPick.RoutingKey, "synotia", "Galrenex/Platform/BeginPick" },
        { Const.SendPlatformOutboundApply.Exchange, Const.SendPlatformOutboundApply.RoutingKey, "synotia", "Galrenex/Platform/OutboundApply" },
        { Const.SendPlatformWarehouseArrive.Exchange, Const.SendPlatformWarehouseArrive.RoutingKey, "synotia", "Galrenex/Platform/WarehouseArrive" },
    };

    [Theory, MemberData(nameof(ModelStringJobs))]
    public async Task Consumer_hands_the_message_on_as_ModelString(string exchange, string routingKey, string backEnd, string path)
    {
        var marker = BackEndListener.NewMarker();
        // A minimal message is enough because these consumers forward the text without mapping it.
        var message = $$"""{"OrderCode":"{{marker}}"}""";
        var request = await Send(exchange, routingKey, message, marker, backEnd, path);
        // Compared with the exact published string, so the consumer must pass the message on
        // without reformatting it, whitespace included.
        Assert.Equal(message, (string)request.Body["ModelString"]);
        // test-key comes from the appKey setting in ConsumerHostFixture.Settings; the signature is
        // only checked to be non-empty.
        Assert.Equal("test-key", (string)request.Body["Key"]);
        Assert.False(string.IsNullOrEmpty((string)request.Body["Signature"]));
    }

    /// <summary>
    /// The first two rows publish to the same exchange with and without the .Tests suffix and both
    /// must reach the same path. The finance rows use Queue as routing key because those classes
    /// have no RoutingKey.
    /// </summary>
    public static TheoryData<string, string, string, string> PostedJobs => new()
    {
        { RabbitMQExchangeConsts.POSConsts.FlashDeliveryExchange, RabbitMQExchangeConsts.POSConsts.FlashDeliveryUpdateLogisticStatus + ".Tests", "erp", "api/DealFlashDeliveryMessage" },
        { RabbitMQExchangeConsts.POSConsts.FlashDeliveryExchange, RabbitMQExchangeConsts.POSConsts.FlashDeliveryUpdateLogisticStatus, "erp", "api/DealFlashDeliveryMessage" },
        { Const.CreateFeeService.Exchange, Const.CreateFeeService.Queue, "erp", "api/DealFeeServiceMessage" },
        { Const.FinanceService.Exchange, Const.FinanceService.Queue, "finance", "api/DealFinanceServiceMessage" },
    };

    [Theory, MemberData(nameof(PostedJobs))]
    public async Task Consumer_posts_the_message_as_signed_parameters(string exchange, string routingKey, string backEnd, string path)
    {
        var marker = BackEndListener.NewMarker();
        // The same flash-delivery shaped message is sent for every row, finance ones included;
        // only the marker matters for matching.
        var message = $$"""{"FlashDeliveryNO":"{{marker}}","StatusNodeType":30}""";
        var request = await Send(exchange, routingKey, message, marker, backEnd, path);
        // JsonObject lookups are case-sensitive, so these asserts prove the parameter names arrive
        // in lower case.
        Assert.Equal(message, (string)request.Body["modelstring"]);
        Assert.Equal("test-key", (string)request.Body["key"]);
        Assert.False(string.IsNullOrEmpty((string)request.Body["signature"]));
    }

    [Fact]
    public async Task POS_message_is_posted_with_the_customer_code()
    {
        var marker = BackEndListener.NewMarker();
        var message = $$"""{"OrderNo":"{{marker}}"}""";
        var request = await Send(RabbitMQExchangeConsts.POSConsts.Exchange, RabbitMQExchangeConsts.POSConsts.RoutingKey, message, marker, "erp", "api/DealPOSMessage");
        Assert.Equal(message, (string)request.Body["modelstring"]);
        // 1600 is the customerCode setting; POS is the only test here that expects it in the body.
        Assert.Equal("1600", (string)request.Body["customercode"]);
    }

    [Fact]
    public async Task End_parcel_is_sent_with_its_parcel_and_products()
    {
        var marker = BackEndListener.NewMarker();
        // The $$$ raw string keeps single and double braces as literal JSON, and only {{{marker}}}
        // is interpolated.
        var message = $$$"""
            {"LogisticsOrderCode":"{{{marker}}}","PlatformType":1,"Weight":1.5,"ReceiverName":"Li",
             "Parcel":{"BigBagID":"BAG-1","ParcelQuantity":2,"Products":[{"Name":"Cup","Quantity":3,"Price":9.9}]}}
            """;
        var body = (await Send(Const.SyncEndParcel.Exchange, Const.SyncEndParcel.RoutingKey, message, marker, "erp", "api/EndParcels")).Body;
        // The casts check types as well as values: PlatformType must be an integer, and Weight 1.5
        // must read as a decimal.
        Assert.Equal((1, 1.5m, "Li"), ((int)body["PlatformType"], (decimal)body["Weight"], (string)body["ReceiverName"]));
        Assert.Equal(("BAG-1", 2L), ((string)body["Parcel"]["BigBagID"], (long)body["Parcel"]["ParcelQuantity"]));
        var product = body["Parcel"]["Products"][0];
        // Product values are read from index 0, checking that the nested list survives the mapping
        // with Quantity 3 as a long and Price 9.9 as a decimal.
        Assert.Equal(("Cup", 3L, 9.9m), ((string)product["Name"], (long)product["Quantity"], (decimal)product["Price"]));
    }

    [Fact]
    public async Task MAWB_airline_callback_is_mapped()
    {
        var marker = BackEndListener.NewMarker();
        var message = $$"""{"MawbNo":"{{marker}}","AirlineCode":"CX","ChargeableWeight":12.5,"BigBagIds":["B1","B2"]}""";
        var body = (await Send(Const.EndParcelMaubhoairlineCallback.Exchange, Const.EndParcelMaubhoairlineCallback.RoutingKey, message, marker, "synotia", "Galrenex/Linehaul/LinehaulMaubhoairlineCallback")).Body;
        // Index 1 returning B2 checks that the order of BigBagIds is kept; ChargeableWeight is
        // read as a double.
        Assert.Equal(("CX", 12.5, "B2"), ((string)body["AirlineCode"], (double)body["ChargeableWeight"], (string)body["BigBagIds"][1]));
    }

    [Fact]
    public async Task Linehaul_common_exception_callback_is_mapped()
    {
        var marker = BackEndListener.NewMarker();
        var message = $$"""{"BigBagID":"{{marker}}","LogisticsOrderCode":"LO-1","ReturnToSc":true,"ExceptionStatus":3}""";
        var body = (await Send(Const.EndParcelLinehaulCommonExceptionCallback.Exchange, Const.EndParcelLinehaulCommonExceptionCallback.RoutingKey, message, marker, "synotia", "Galrenex/Linehaul/LinehaulCommonExceptionCallback")).Body;
        // ReturnToSc must stay a JSON boolean and ExceptionStatus an integer after mapping.
        Assert.Equal(("LO-1", true, 3), ((string)body["LogisticsOrderCode"], (bool)body["ReturnToSc"], (int)body["ExceptionStatus"]));
    }

    [Fact]
    public async Task Lastmile_sign_callback_formats_its_codes()
    {
        var marker = BackEndListener.NewMarker();
        var message = $$"""
            {"LogisticsOrderCode":"{{marker}}","TransportType":110,"OpCode":5,"SignatureWayCode":7,"PickupTypeCode":12,
             "LocationType":2,"SiteCode":"SZ01","DeliveryTime":"2026-12-01T08:00:00"}
            """;
        var body = (await Send(Const.EndParcelGtmsignCallback.Exchange, Const.EndParcelGtmsignCallback.RoutingKey, message, marker, "synotia", "Galrenex/Lastmile/LastmileGtmsignCallback")).Body;
        // The single LogisticsOrderCode in the message is expected wrapped as the first element of
        // a LogisticsOrderCodes list.
        Assert.Equal(marker, (string)body["LogisticsOrderCodes"][0]["LogisticsOrderCode"]);
        // Numeric codes arrive as strings: 110 stays "110" and 5 stays "5", but SignatureWayCode 7
        // becomes "007" and PickupTypeCode 12 becomes "012", padded to three digits.
        Assert.Equal(("110", "5", "007", "012"), ((string)body["TransportType"], (string)body["OpCode"], (string)body["SignatureWayCode"], (string)body["PickupTypeCode"]));
        // FromSystem "ERP" and DeliveryType "110" are expected although the message has neither
        // field; LocationType 2 arrives as the string "2".
        Assert.Equal(("2", "SZ01", "ERP", "110"), ((string)body["LocationType"], (string)body["SiteCode"], (string)body["FromSystem"], (string)body["DeliveryType"]));
    }

    [Fact]
    public async Task COD_detail_ids_are_sent()
    {
        var id = Guid.NewGuid();
        // The message is a JSON array holding one Guid string, and the Guid's own text serves as
        // the marker.
        var body = (await Send(Const.ExpressGenerateCodDetail.Exchange, Const.ExpressGenerateCodDetail.Queue, $"[\"{id}\"]", id.ToString(), "erp", "api/ExpresseCodSettlement")).Body;
        Assert.Equal(id, Guid.Parse((string)body["Ids"][0]));
    }

    [Fact]
    public async Task Express_quotation_ids_are_sent()
    {
        var id = Guid.NewGuid();
        var body = (await Send(Const.LocalBusinessExpressQuotations.Exchange, Const.LocalBusinessExpressQuotations.Queue, $"[\"{id}\"]", id.ToString(), "erp", "api/ExpressQuotations")).Body;
        Assert.Equal(id, Guid.Parse((string)body["ExpressIds"][0]));
    }

    [Fact]
    public async Task Sign_failed_ids_are_sent()
    {
        var id = Guid.NewGuid();
        var body = (await Send(Const.EndParcelSignFailed.Exchange, Const.EndParcelSignFailed.Queue, $"[\"{id}\"]", id.ToString(), "erp", "api/EndParcelSignFailed")).Body;
        Assert.Equal(id, Guid.Parse((string)body["SignFailedIds"][0]));
    }

    [Fact]
    public async Task In_warehouse_box_numbers_are_sent()
    {
        var marker = BackEndListener.NewMarker();
        // The first array element is the marker; reading BOX-2 at index 1 checks that both numbers
        // arrive in order.
        var body = (await Send(Const.InWarehouseBoxDistributionService.Exchange, Const.InWarehouseBoxDistributionService.Queue, $"[\"{marker}\",\"BOX-2\"]", marker, "erp", "api/InWareBoxDistribution")).Body;
        Assert.Equal("BOX-2", (string)body["BoxNos"][1]);
    }

    [Fact]
    public async Task Cabin_car_invoice_is_mapped()
    {
        var marker = BackEndListener.NewMarker();
        var id = Guid.NewGuid();
        var message = $$"""{"OutCarRecordId":"{{id}}","AllAmount":12.5,"AllNumber":3,"AllWeight":7.25,"PickNo":"{{marker}}"}""";
        var body = (await Send(Const.GenerateCabintCarInvoiceDetails.Exchange, Const.GenerateCabintCarInvoiceDetails.Queue, message, marker, "erp", "api/GenerateCabintCarInvoice")).Body;
        // OutCarRecordId must parse back to the same Guid, the amounts 12.5 and 7.25 must read as
        // decimals and AllNumber 3 as an int.
        Assert.Equal((id, 12.5m, 3, 7.25m), (Guid.Parse((string)body["OutCarRecordId"]), (decimal)body["AllAmount"], (int)body["AllNumber"], (decimal)body["AllWeight"]));
    }

    [Fact]
    public async Task End_parcel_status_callback_items_are_sent()
    {
        var marker = BackEndListener.NewMarker();
        var message = $$"""{"Items":[{"OrderNumber":"{{marker}}","OrderType":"DEL_DEL","ToStatus":3}],"Success":true}""";
        var body = (await Send(Const.EndParcelStatusCallBack.Exchange, Const.EndParcelStatusCallBack.RoutingKey, message, marker, "erp", "api/EndParcelStatusCallBack")).Body;
        // The Items array and the top-level Success flag must both survive the mapping.
        Assert.Equal(("DEL_DEL", 3, true), ((string)body["Items"][0]["OrderType"], (int)body["Items"][0]["ToStatus"], (bool)body["Success"]));
    }

    [Fact]
    public async Task Combined_bag_outbound_notice_is_mapped()
    {
        var marker = BackEndListener.NewMarker();
        var message = $$"""{"OrderCode":"{{marker}}","PlatformType":1,"ShippingType":2,"LogisticsOrderCodes":["L1","L2"],"ReceiverDistrictId":440305}""";
        var body = (await Send(Const.SyncCombinedBagInfo.Exchange, Const.SyncCombinedBagInfo.RoutingKey, message, marker, "erp", "api/SyncCombinedBag")).Body;
        // ReceiverDistrictId 440305 is read as a long and LogisticsOrderCodes keeps its order,
        // with L2 at index 1.
        Assert.Equal((2, "L2", 440305L), ((int)body["ShippingType"], (string)body["LogisticsOrderCodes"][1], (long)body["ReceiverDistrictId"]));
    }

    [Fact]
    public async Task Reverse_notice_is_mapped()
    {
        var marker = BackEndListener.NewMarker();
        var message = $$"""{"OrderType":"RETURN","OrderCode":"{{marker}}","Status":"DONE"}""";
        var body = (await Send(Const.SyncReverseNotice.Exchange, Const.SyncReverseNotice.RoutingKey, message, marker, "erp", "api/SyncReverseNotice")).Body;
        // All three string fields pass through unchanged; OrderCode holds the marker.
        Assert.Equal(("RETURN", "DONE"), ((string)body["OrderType"], (string)body["Status"]));
    }

    [Fact]
    public async Task Express_status_is_mapped()
    {
        var marker = BackEndListener.NewMarker();
        var id = Guid.NewGuid();
        var message = $$"""{"ExpressId":"{{id}}","ExpressNo":"{{marker}}","ExpressStatus":4,"PicUrls":["a.png"]}""";
        var body = (await Send(Const.SyncBusinessExpressStatus.Exchange, Const.SyncBusinessExpressStatus.Queue, message, marker, "erp", "api/SyncExpressStatus")).Body;
        // ExpressId must parse back to the sent Guid and PicUrls must stay a list.
        Assert.Equal((id, 4, "a.png"), (Guid.Parse((string)body["ExpressId"]), (int)body["ExpressStatus"], (string)body["PicUrls"][0]));
    }

    /// <summary>
    /// The three request-record routes share one expected back end and path, so only exchange and
    /// routing key vary.
    /// </summary>
    public static TheoryData<string, string> InterfaceLogJobs => new()
    {
        { Const.MainlinePopInterfaceRequestRecord.Exchange, Const.MainlinePopInterfaceRequestRecord.RoutingKey },
        { Const.MainlinePopTrackRequestRecord.Exchange, Const.MainlinePopTrackRequestRecord.RoutingKey },
        { Const.MainlineInterfaceRequestRecord.Exchange, Const.MainlineInterfaceRequestRecord.RoutingKey },
    };

    [Theory, MemberData(nameof(InterfaceLogJobs))]
    public async Task Interface_log_is_recorded_as_Data(string exchange, string routingKey)
    {
        var marker = BackEndListener.NewMarker();
        var message = $$"""{"Method":"POST","Path":"{{marker}}","Duration":1.5,"Timestamp":"2026-12-01T08:00:00"}""";
        // The message is expected nested under Data rather than at the top level of the body.
        var data = (await Send(exchange, routingKey, message, marker, "synotia", "Galrenex/InterfaceLog/ProcessLogRecord")).Body["Data"];
        // Duration 1.5 is read as a double, checking that it stays numeric inside Data.
        Assert.Equal(("POST", 1.5), ((string)data["Method"], (double)data["Duration"]));
    }
}
