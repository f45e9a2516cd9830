/*
 * Exercises receiving: depot sections, barcodes saved onto receipt bills, approval and de-approval
 * against stock, the ERP push queue, the receipt notice with its QC records, and a shared CRUD
 * check over many controllers. Scan builds the SaveBarCodes body for one item and section, Lines
 * reads the summed receipt lines of a section, and Data and Error split calls expected to succeed
 * from those expected to fail. Sections are created before barcodes are saved to them, and
 * barcodes are saved before a bill is approved.
 */
using MES.Service.Modes;
using MES.Service.service;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MESApplication.Tests;

/// <summary>Warehouse receiving: sections, scanned barcodes, receipt bills, stock, the receipt notice and QC.</summary>
[Collection("app")]
public class WarehouseReceivingTests(App app)
{
    private JToken Data(string route, object body = null)
    {
        var r = app.Post("api/" + route, body);
        // Status 0 is success; any other status fails the test with the server's message.
        Assert.True((int)r["status"] == 0, (string)r["message"]);
        return r["data"]["tbBillList"];
    }

    private string Error(string route, object body) => (string)app.Post("api/" + route, body)["message"];

    private void Section(string code, string depot) =>
        Data("MesDepotSections/Insert", new { DepotSectionCode = code, DepotSectionName = "name " + code, DepotCode = depot, DepotName = "depot " + depot });

    /// <summary>
    /// Builds one SaveBarCodes body; all barcodes share the item, and each carries its own batch
    /// and quantity.
    /// </summary>
    private static object Scan(string bill, string section, string item, params (string code, string lot, decimal qty)[] codes) => new
    {
        BillNo = bill, DepotSectionCode = section, UserNo = "W9U",
        Barcodes = codes.Select(c => new { ItemBarcode = c.code, ItemNo = item, LotNo = c.lot, Quantity = c.qty })
    };

    /// <summary>
    /// Quantities of the section's receipt lines in list order; lines are summed per batch, not
    /// kept per barcode.
    /// </summary>
    private decimal[] Lines(string section) => Data("MesInvItemInCDetails/GetList")
        .Where(l => (string)l["depotSectionCode"] == section).Select(l => (decimal)l["quantity"]).ToArray();

    [Fact]
    public void SavedBarcodesAreSummedIntoLinesAndListedByPage()
    {
        Section("W9-S1", "W9D1");
        Data("MesInvItemInCDetails/SaveBarCodes", Scan("W9-B1", "W9-S1", "W9-I1", ("W9-C1", "L1", 4), ("W9-C2", "L1", 6), ("W9-C3", "L2", 1)));
        // C1 and C2 share batch L1 and sum to 4 + 6 = 10, while C3 alone is L2 with 1.
        Assert.Equal(new[] { 10m, 1m }, Lines("W9-S1"));
        var page = app.Post("api/MesInvItemInCDetails/GetInvItemInsList", new { BillNo = "W9-B1", PageIndex = 1, PageSize = 2 });
        // The page counts barcodes, all 3, not the summed lines; a page size of 2 gives the newest
        // two, C3 then C2.
        Assert.Equal(3, (int)page["totalCount"]);
        Assert.Equal(new[] { "W9-C3", "W9-C2" }, page["data"]["tbBillList"].Select(b => (string)b["itemBarcode"]));
    }

    [Fact]
    public void ABarcodeScannedTwiceIsRefusedWithItsWholeBatch()
    {
        Section("W9-S2", "W9D2");
        Data("MesInvItemInCDetails/SaveBarCodes", Scan("W9-B2", "W9-S2", "W9-I2", ("W9-C4", "L1", 1)));
        // W9-C4 is already on W9-B2, so the whole batch holding W9-C5 and W9-C4 is refused.
        Assert.Equal("条码已扫描: W9-C4", Error("MesInvItemInCDetails/SaveBarCodes", Scan("W9-B2X", "W9-S2", "W9-I2", ("W9-C5", "L1", 1), ("W9-C4", "L1", 1))));
        Assert.Empty(Data("MesInvItemInCDetails/GetInvItemInsList", new { BillNo = "W9-B2X", PageIndex = 1, PageSize = 9 }));
        // Nothing of the refused batch is stored: W9-B2X lists no barcodes and the section keeps
        // only the 1 from W9-B2.
        Assert.Equal(new[] { 1m }, Lines("W9-S2"));
    }

    [Fact]
    public void ApprovalPutsTheReceiptIntoStockAndDeApproveTakesItBack()
    {
        Section("W9-S3", "W9D3");
        Data("MesInvItemInCDetails/SaveBarCodes", Scan("W9-B3", "W9-S3", "W9-I3", ("W9-C6", "L1", 5), ("W9-C7", "L1", 2)));
        JToken Stock() => Data("MesInvItemStocks/GetList").Single(s => (string)s["itemNo"] == "W9-I3");
        Assert.True((bool)Data("MesInvItemInCDetails/Audit", new { BillNo = "W9-B3" }));
        // Approval books 5 + 2 = 7 into stock with the section's depot and the batch.
        Assert.Equal((7m, "W9D3", "L1"), ((decimal)Stock()["quantity"], (string)Stock()["depotCode"], (string)Stock()["lotNo"]));
        Assert.Equal("入库单已审核: W9-B3", Error("MesInvItemInCDetails/Audit", new { BillNo = "W9-B3" }));
        // An approved bill takes no more barcodes.
        Assert.Equal("入库单已审核: W9-B3", Error("MesInvItemInCDetails/SaveBarCodes", Scan("W9-B3", "W9-S3", "W9-I3", ("W9-C6B", "L1", 1))));
        Assert.True((bool)Data("MesInvItemInCDetails/DeApprove", new { BillNo = "W9-B3" }));
        // De-approval sets the stock back to 0 but keeps the stock row.
        Assert.Equal(0m, (decimal)Stock()["quantity"]);
        // The business log keeps both moves, +7 at approval and -7 at de-approval.
        Assert.Equal(new[] { 7m, -7m }, Data("MesInvBusiness2/GetList").Where(b => (string)b["billNo"] == "W9-B3").Select(b => (decimal)b["quantity"]));
    }

    [Fact]
    public void DeApproveIsRefusedWholeWhenABatchHoldsLessThanTheReceiptBrought()
    {
        Section("W9-S7", "W9D7");
        Data("MesInvItemInCDetails/SaveBarCodes", Scan("W9-B7", "W9-S7", "W9-I7", ("W9-C13", "L1", 5), ("W9-C14", "L2", 25)));
        Data("MesInvItemInCDetails/Audit", new { BillNo = "W9-B7" });
        // Taking 10 out of batch L2 leaves 15, less than the 25 the receipt brought.
        Data("MesItemQt/MiscellaneousIssues", new
            { BillNo = "W9-Q7", CreateBy = "W9U", Items = new[] { new { ItemNo = "W9-I7", LotNo = "L2", DepotSectionCode = "W9-S7", Quantity = 10 } } });
        // The refusal names the item, batch and section that fall short.
        Assert.Equal("库存不足: W9-I7 L2 W9-S7", Error("MesInvItemInCDetails/DeApprove", new { BillNo = "W9-B7" }));
        // Neither batch is touched: L1 still holds 5 and L2 15, and the next line shows the bill
        // is still approved.
        Assert.Equal(new[] { 5m, 15m }, Data("MesInvItemStocks/GetList").Where(s => (string)s["itemNo"] == "W9-I7").Select(s => (decimal)s["quantity"]));
        Assert.Equal("入库单已审核: W9-B7", Error("MesInvItemInCDetails/Audit", new { BillNo = "W9-B7" }));
    }

    [Fact]
    public void SaveMessageCenterRecordsTheReceiptForTheErp()
    {
        Section("W9-S4", "W9D4");
        Data("MesInvItemInCDetails/SaveBarCodes", Scan("W9-B4", "W9-S4", "W9-I4", ("W9-C8", "L1", 3)));
        Assert.True((bool)Data("MesInvItemInCDetails/SaveMessageCenter", new { BillNo = "W9-B4", UserNo = "W9U" }));
        // The queued push is found among the failed pushes by table name and creator.
        var row = Data("MessageCenter/getPushFailed", new { TableName = "MES_INV_ITEM_INS", CreateBy = "W9U" }).Single();
        Assert.Equal("http://127.0.0.1:8090/erp/MesInvItemIns", (string)row["url"]);
        var sent = JObject.Parse((string)row["data"]);
        // The payload carries the header under bill and the summed lines under lines, using the
        // server's property names.
        Assert.Equal(("W9-B4", 3m), ((string)sent["bill"]["BillNo"], (decimal)sent["lines"][0]["Quantity"]));
    }

    [Fact]
    public void SectionsAreFoundByTheirScannedCode()
    {
        Section("W9-S5", "W9D5");
        Section("W9-S5B", "W9D5");
        // Two sections of depot W9D5 give a single W9D5 entry.
        Assert.Single(Data("MesInvItemInCDetails/GetPurchaseInventory", new { }), d => (string)d["depotCode"] == "W9D5");
        Assert.Equal("W9D5", (string)Data("MesDepotSections/ScanInDepotSectionsName", new { DepotSectionCode = "W9-S5" })["depotCode"]);
        Assert.Equal("name W9-S5B", (string)Data("MesDepotSections/GetSectionName", new { DepotSectionCode = "W9-S5B" }));
        Assert.Equal("库位不存在: W9-NONE", Error("MesDepotSections/ScanInDepotSectionsName", new { DepotSectionCode = "W9-NONE" }));
        // SaveBarCodes checks the section the same way and refuses an unknown one.
        Assert.Equal("库位不存在: W9-NONE", Error("MesInvItemInCDetails/SaveBarCodes", Scan("W9-B5", "W9-NONE", "W9-I5", ("W9-C9", "L1", 1))));
        Data("MesInvItemInCDetails/SaveBarCodes", Scan("W9-B5", "W9-S5", "W9-I5", ("W9-C9", "L1", 1)));
        // ScanEditBarcode finds a saved barcode's section and bill.
        Assert.Equal(("W9-S5", "W9-B5"), ((string)Data("MesDepotSections/ScanEditBarcode", new { Barcode = "W9-C9" })["depotSectionCode"],
            (string)Data("MesDepotSections/ScanEditBarcode", new { Barcode = "W9-C9" })["billNo"]));
        Assert.Equal("条码不存在: W9-NONE", Error("MesDepotSections/ScanEditBarcode", new { Barcode = "W9-NONE" }));
    }

    [Fact]
    public void ScannedBarcodesAreCheckedAgainstTheNoticeAndItsQc()
    {
        Section("W9-S6", "W9D6");
        Data("MesQaItemsDetect01/Insert", new { ReleaseNo = "W9-R1", BillNo = "W9-N6", ItemNo = "W9-I6", LotNo = "L1", Quantity = 5, FcheckResu = "合格" });
        Data("MesQaItemsDetect01/Insert", new { ReleaseNo = "W9-R2", BillNo = "W9-N6", ItemNo = "W9-I6", LotNo = "L2", Quantity = 5, FcheckResu = "不合格" });
        // The notice's QC records are listed in release-number order.
        Assert.Equal(new[] { "W9-R1", "W9-R2" }, Data("OpeningReceipt/GetForm", new { BillNo = "W9-N6" }).Select(r => (string)r["releaseNo"]));
        object Code(string code, string lot) => new { BillNo = "W9-N6", Barcode = code, ItemNo = "W9-I6", LotNo = lot };
        // A barcode of a passed batch answers that batch's QC record.
        Assert.Equal("W9-R1", (string)Data("OpeningReceipt/ScanInBarcodeQC", Code("W9-C10", "L1"))["releaseNo"]);
        Assert.Equal("条码未检验合格: W9-C11", Error("OpeningReceipt/ScanInBarcodeQC", Code("W9-C11", "L2")));
        // A batch the notice has no record for is refused as not on the notice.
        Assert.Equal("条码不在入库通知单上: W9-C12", Error("OpeningReceipt/ScanInBarcodeQC", Code("W9-C12", "L3")));
        // SaveBarCodes does not check the notice, so W9-C12 of batch L3 is stored.
        Data("MesInvItemInCDetails/SaveBarCodes", Scan("W9-N6", "W9-S6", "W9-I6", ("W9-C10", "L1", 5), ("W9-C12", "L3", 1)));
        Assert.Equal("条码已扫描: W9-C10", Error("OpeningReceipt/ScanInBarcodeQC", Code("W9-C10", "L1")));
        // Only W9-C10 is listed as QC-passed; W9-C12 is stored but its batch has no passing
        // record.
        Assert.Equal(new[] { "W9-C10" }, Data("Organize/GetBarcodeQcok", new { ItemNo = "W9-I6" }).Select(b => (string)b["itemBarcode"]));
    }

    [Fact]
    public void GetOrganizesListsTheOrganisations()
    {
        new Repository<Organize>().Insert(new Organize { FNumber = "W9-O1", FName = "plant" });
        Assert.Contains(Data("Organize/GetOrganizes"), o => (string)o["fNumber"] == "W9-O1");
    }

    [Theory]
    [InlineData("MesInvItemIns", "billNo")]
    [InlineData("MesInvItemInCDetails", "itemNo")]
    [InlineData("MesDepotSections", "depotSectionCode")]
    [InlineData("Purdhb", "fBillNo")]
    [InlineData("Purdka", "fBillNo")]
    [InlineData("MesQaItemsDetect01", "releaseNo")]
    [InlineData("MesInvItemStocks", "itemNo")]
    [InlineData("MesInvBusiness2", "billNo")]
    [InlineData("MesInvItemOuts", "billNo")]
    [InlineData("MesInvItemOutCDetails", "itemBarcode")]
    [InlineData("MesInvItemMoves", "billNo")]
    [InlineData("MesItemQt", "billNo")]
    [InlineData("MesItemQtrk", "billNo")]
    [InlineData("XbRackingTaskSyxtLog", "taskNo")]
    public void CrudSet(string ctrl, string field)
    {
        // Reads one row by id; a deleted id answers JSON null.
        JToken Row(int id) => Data($"{ctrl}/GetById?id={id}");
        Assert.True((bool)Data($"{ctrl}/Insert", new JObject { [field] = "W9-CRUD0" }));
        var id = (int)Data($"{ctrl}/InsertReturnIdentity", new JObject { [field] = "W9-CRUD1" });
        Assert.Equal("W9-CRUD1", (string)Row(id)[field]);
        Assert.True((bool)Data($"{ctrl}/Update", new JObject { ["id"] = id, [field] = "W9-CRUD2" }));
        // GetList shows the plain insert and the updated row, in that order, so the old value
        // W9-CRUD1 is gone.
        Assert.Equal(new[] { "W9-CRUD0", "W9-CRUD2" }, Data($"{ctrl}/GetList").Select(r => (string)r[field]).Where(v => v?.StartsWith("W9-CRUD") == true));
        Assert.True((bool)Data($"{ctrl}/DeleteByIds", new[] { id }));
        Assert.Equal(JTokenType.Null, Row(id).Type);
    }
}
