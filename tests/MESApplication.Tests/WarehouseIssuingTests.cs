/*
 * Exercises the outbound bill routes of MesInvItemOuts and the receiving side under
 * MesInvItemOutCDetails, with stock created first through the receiving routes. Receive sets up a
 * section, a QC record and an approved receipt so the barcodes are in stock; Save creates or
 * updates an outbound bill with one item line and its scanned barcodes; approval then takes stock
 * out and de-approval puts it back. Data asserts status 0 and fails with the server's message,
 * while Error returns the message of a call expected to fail.
 */
using Newtonsoft.Json.Linq;
using Xunit;

namespace MESApplication.Tests;

/// <summary>Warehouse issuing: outbound and production picking bills, scanning, approval against stock, receipt of issued goods.</summary>
[Collection("app")]
public class WarehouseIssuingTests(App app)
{
    private JToken Data(string route, object body = null)
    {
        var r = app.Post("api/" + route, body);
        // Status 0 is success; on any other status the assertion shows the server's message.
        Assert.True((int)r["status"] == 0, (string)r["message"]);
        return r["data"]["tbBillList"];
    }

    private string Error(string route, object body) => (string)app.Post("api/" + route, body)["message"];

    /// <summary>Receives the barcodes of one item and batch (with its QC state) into stock through the receiving routes.</summary>
    private void Receive(string bill, string item, string qc, params (string code, decimal qty)[] codes)
    {
        // Each receipt gets its own section named after the bill, in depot W10D, and all its
        // barcodes use batch L1.
        Data("MesDepotSections/Insert", new { DepotSectionCode = bill + "-S", DepotCode = "W10D" });
        // This QC record decides whether the barcodes later pass the outbound scan check.
        Data("MesQaItemsDetect01/Insert", new { BillNo = bill, ItemNo = item, LotNo = "L1", FcheckResu = qc });
        Data("MesInvItemInCDetails/SaveBarCodes", new
            { BillNo = bill, DepotSectionCode = bill + "-S", Barcodes = codes.Select(c => new { ItemBarcode = c.code, ItemNo = item, LotNo = "L1", Quantity = c.qty }) });
        // Approving the receipt is what puts the barcodes into stock.
        Data("MesInvItemInCDetails/Audit", new { BillNo = bill });
    }

    /// <summary>
    /// Saves the bill with one item line and optional barcodes; saving again under the same number
    /// updates the bill.
    /// </summary>
    private void Save(string bill, string type, string item, decimal qty, params string[] codes) => Data("MesInvItemOuts/SaveCombination",
        new { BillNo = bill, OutType = type, UserNo = "W10U", Items = new[] { new { ItemNo = item, Quantity = qty } }, Barcodes = codes });

    /// <summary>
    /// Sums quantity over every stock row of the item, whatever depot, section or batch.
    /// </summary>
    private decimal Stock(string item) => Data("MesInvItemStocks/GetList").Where(s => (string)s["itemNo"] == item).Sum(s => (decimal)s["quantity"]);

    /// <summary>
    /// Common body for the bill-level routes: bill number, user and the first page of 5.
    /// </summary>
    private static object Bill(string no) => new { BillNo = no, UserNo = "W10U", PageIndex = 1, PageSize = 5 };

    [Fact]
    public void ScannedBarcodesAreCheckedAndSavedWithTheBill()
    {
        Receive("W10-R1", "W10-I1", "合格", ("W10-C1", 4), ("W10-C2", 2));
        Receive("W10-R2", "W10-I1X", "不合格", ("W10-C3", 1));
        Save("W10-O1", "销售出库", "W10-I1", 6);
        Save("W10-O1X", "销售出库", "W10-I1X", 1);
        object Scan(string bill, string code) => new { BillNo = bill, Barcode = code };
        Assert.Equal("W10-I1", (string)Data("MesInvItemOuts/ScanCode", Scan("W10-O1", "W10-C1"))["itemNo"]);
        // W10-C3 came from a receipt whose QC result was 不合格, so it is refused even on a bill for
        // its own item.
        Assert.Equal("条码未检验合格: W10-C3", Error("MesInvItemOuts/ScanCode", Scan("W10-O1X", "W10-C3")));
        // On a bill for a different item the item check is reported for the same barcode.
        Assert.Equal("条码物料不在出库单上: W10-C3", Error("MesInvItemOuts/ScanCode", Scan("W10-O1", "W10-C3")));
        // Re-saving with a null type keeps the bill and attaches both scanned barcodes.
        Save("W10-O1", null, "W10-I1", 6, "W10-C1", "W10-C2");
        Assert.Equal(new[] { "W10-C1", "W10-C2" }, Data("MesInvItemOuts/GetScanBarcode", Bill("W10-O1")).Select(d => (string)d["itemBarcode"]));
        Assert.Equal("条码已扫描: W10-C2", Error("MesInvItemOuts/ScanCode", Scan("W10-O1", "W10-C2")));
        Assert.True((bool)Data("MesInvItemOuts/SaveMessageCenter", Bill("W10-O1")));
        // SaveMessageCenter queues the bill for the ERP; the queued row is read from the
        // failed-push list, with its payload as a JSON string.
        var row = Data("MessageCenter/getPushFailed", new { CreateBy = "W10U" }).Single(r => (string)r["url"] == "http://127.0.0.1:8090/erp/MesInvItemOuts");
        // The payload has one line per barcode, 2 here.
        Assert.Equal(2, JObject.Parse((string)row["data"])["lines"].Count());
    }

    [Fact]
    public void ApprovalTakesTheBillOutOfStockOnceAndDeApprovePutsItBack()
    {
        Receive("W10-R3", "W10-I3", "合格", ("W10-C4", 5));
        Save("W10-O3", "销售出库", "W10-I3", 5, "W10-C4");
        Receive("W10-R3X", "W10-I3", "合格", ("W10-C5", 9));
        Data("MesInvItemInCDetails/DeApprove", new { BillNo = "W10-R3X" });
        // W10-C5 was received and then de-approved, so it is not in stock and the scan is refused.
        Assert.Equal("库存不足: W10-C5", Error("MesInvItemOuts/ScanCode", new { BillNo = "W10-O3", Barcode = "W10-C5" }));
        Assert.True((bool)Data("MesInvItemOuts/Audit", Bill("W10-O3")));
        // Approval takes the 5 of W10-C4 out, leaving 0 for the item.
        Assert.Equal(0m, Stock("W10-I3"));
        Assert.Equal("出库单已审核: W10-O3", Error("MesInvItemOuts/Audit", Bill("W10-O3")));
        // Once approved, the bill can neither be approved again nor saved.
        Assert.Equal("出库单已审核: W10-O3", Error("MesInvItemOuts/SaveCombination", new { BillNo = "W10-O3" }));
        // SetNFlag answers 1 while the bill is approved and 0 after de-approval.
        Assert.Equal(1, (int)Data("MesInvItemOuts/SetNFlag", Bill("W10-O3")));
        // DeApproveBefore answers whether de-approval is allowed: true before it, false once done.
        Assert.True((bool)Data("MesInvItemOuts/DeApproveBefore", Bill("W10-O3")));
        Assert.True((bool)Data("MesInvItemOuts/DeApprove", Bill("W10-O3")));
        Assert.Equal((5m, 0), (Stock("W10-I3"), (int)Data("MesInvItemOuts/SetNFlag", Bill("W10-O3"))));
        Assert.False((bool)Data("MesInvItemOuts/DeApproveBefore", Bill("W10-O3")));
    }

    [Fact]
    public void ApprovalIsRefusedWholeWhenABatchHoldsLessThanTheBillTakes()
    {
        Receive("W10-R8", "W10-I8", "合格", ("W10-C10", 10), ("W10-C11", 10));
        // Issuing 5 of batch L1 directly leaves 15 in stock, less than the 20 the bill takes.
        Data("MesItemQt/MiscellaneousIssues", new
            { BillNo = "W10-Q8", CreateBy = "W10U", Items = new[] { new { ItemNo = "W10-I8", LotNo = "L1", DepotSectionCode = "W10-R8-S", Quantity = 5 } } });
        Save("W10-O8", "销售出库", "W10-I8", 20, "W10-C10", "W10-C11");
        // The refusal names item, batch and section, and nothing is taken: stock stays 15 and the
        // bill's status stays 0.
        Assert.Equal("库存不足: W10-I8 L1 W10-R8-S", Error("MesInvItemOuts/Audit", Bill("W10-O8")));
        Assert.Equal((15m, 0), (Stock("W10-I8"), (int)Data("MesInvItemOuts/GetPage", Bill("W10-O8"))[0]["status"]));
    }

    [Fact]
    public void ProductionPickingBillsArePagedApprovedAndReported()
    {
        Receive("W10-R4", "W10-I4", "合格", ("W10-C6", 3));
        Save("W10-P1", "生产领料", "W10-I4", 3, "W10-C6");
        Save("W10-P2", "生产领料", "W10-I4", 1);
        Save("W10-O4", "销售出库", "W10-I4", 1);
        // Only 生产领料 bills are listed, newest first, so P2 comes before P1 and O4 is absent.
        Assert.Equal(new[] { "W10-P2", "W10-P1" }, Data("MesInvItemOuts/GetProductionPick", new { }).Select(b => (string)b["billNo"]).Where(n => n.StartsWith("W10")));
        var page = app.Post("api/MesInvItemOuts/GetProductionPickPage", new { BillNo = "W10-P1", PageIndex = 1, PageSize = 5 });
        // totalCount sits on the top-level response beside data.
        Assert.Equal((1, "W10-P1"), ((int)page["totalCount"], (string)page["data"]["tbBillList"][0]["billNo"]));
        Assert.Equal("不是生产领料单: W10-O4", Error("MesInvItemOuts/AuditProduction", Bill("W10-O4")));
        Assert.True((bool)Data("MesInvItemOuts/AuditProduction", Bill("W10-P1")));
        // After AuditProduction the bill's status is 1 and the item's 3 are out of stock.
        Assert.Equal((1, 0m), ((int)Data("MesInvItemOuts/GetPage", Bill("W10-P1"))[0]["status"], Stock("W10-I4")));
        Assert.True((bool)Data("MesInvItemOuts/SaveProductionMessageCenter", Bill("W10-P1")));
        Assert.Single(Data("MessageCenter/getPushFailed", new { CreateBy = "W10U" }), r => (string)r["url"] == "http://127.0.0.1:8090/erp/ProductionPick");
    }

    [Fact]
    public void BillNumbersFollowTheHighestIssued()
    {
        var next = (string)Data("MesInvItemOuts/GetItemOutNo");
        // Numbers are CK, the date as yyyyMMdd and a sequence, so the first 10 characters are the
        // fixed prefix.
        Assert.Equal("CK" + DateTime.Now.ToString("yyyyMMdd"), next[..10]);
        Save(next, "销售出库", "W10-I5", 1);
        Assert.Equal(next, (string)Data("MesInvItemOuts/GetMaxItemOutNo"));
        // The next number is the saved one's sequence plus 1, e.g. a sequence of 0005 gives 6.
        Assert.Equal(int.Parse(next[10..]) + 1, int.Parse(((string)Data("MesInvItemOuts/GetItemOutNo"))[10..]));
    }

    [Fact]
    public void ABillsItemsLinesAndTheStockForThemAreRead()
    {
        Receive("W10-R6", "W10-I6", "合格", ("W10-C7", 4), ("W10-C8", 3));
        Save("W10-O6", "销售出库", "W10-I6", 10, "W10-C7", "W10-C8");
        (string, decimal) Row(string route) => Data("MesInvItemOuts/" + route, Bill("W10-O6")).Select(r => ((string)r["itemNo"], (decimal)r["quantity"])).Single();
        Assert.Equal(("W10-I6", 10m), Row("GetItems"));
        // GetItems shows the bill's line of 10, while GetSumItem and SelectMaterials give 7, the 4
        // + 3 of the scanned barcodes.
        Assert.Equal(("W10-I6", 7m), Row("GetSumItem"));
        Assert.Equal(("W10-I6", 7m), Row("SelectMaterials"));
    }

    [Fact]
    public void TheReceivingSideConfirmsTheIssuedLinesAndTheBillCanNoLongerBeUnApproved()
    {
        Receive("W10-R7", "W10-I7", "合格", ("W10-C9", 2));
        Save("W10-O7", "生产领料", "W10-I7", 2, "W10-C9");
        // Receipt confirmation is refused until the bill is approved.
        Assert.Equal("出库单未审核: W10-O7", Error("MesInvItemOutCDetails/ConfirmReceipt", Bill("W10-O7")));
        Data("MesInvItemOuts/Audit", Bill("W10-O7"));
        Assert.Single(Data("MesInvItemOutCDetails/GetFormList", new { }), b => (string)b["billNo"] == "W10-O7");
        Assert.Equal("W10-C9", (string)Data("MesInvItemOutCDetails/GetOutItemList", Bill("W10-O7")).Single()["itemBarcode"]);
        Assert.True((bool)Data("MesInvItemOutCDetails/ConfirmReceipt", Bill("W10-O7")));
        // Confirmed lines drop out of the outstanding list, and the next line shows the receiver
        // recorded as the bill's user.
        Assert.Empty(Data("MesInvItemOutCDetails/GetOutItemList", Bill("W10-O7")));
        Assert.Equal("W10U", (string)Data("MesInvItemOutCDetails/GetList").Single(d => (string)d["itemBarcode"] == "W10-C9")["receiveBy"]);
        // After confirmation the bill can no longer be de-approved, and its stock stays out.
        Assert.False((bool)Data("MesInvItemOuts/DeApproveBefore", Bill("W10-O7")));
        Assert.Equal("出库单不可反审核: W10-O7", Error("MesInvItemOuts/DeApprove", Bill("W10-O7")));
        Assert.Equal(0m, Stock("W10-I7"));
    }
}
