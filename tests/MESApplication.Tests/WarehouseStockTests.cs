/*
 * Drives the warehouse API end to end through the shared app fixture, posting JSON bodies to
 * routes under api/ and checking the status, message and data of each reply. Each test first
 * creates its own depot sections with Section. It then puts stock in through barcode receipts or
 * miscellaneous receipts, and reads quantities back with Stock. Every code used carries a W11
 * prefix, and reads filter on those codes. Expected refusals go through Post rather than Data,
 * because Data fails the test on any nonzero status.
 */
using MES.Service.Modes;
using MES.Service.service;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MESApplication.Tests;

/// <summary>Warehouse: moves, miscellaneous issue and receipt, boxes and pallets, quantity on hand.</summary>
[Collection("app")]
public class WarehouseStockTests(App app)
{
    /// <summary>
    /// Answers the whole reply envelope, so a caller can read status and message when a call is
    /// meant to be refused.
    /// </summary>
    private JToken Post(string route, object body = null) => app.Post("api/" + route, body);

    /// <summary>
    /// The reply's message becomes the assertion text, so a refused call fails the test with the
    /// server's reason; on success only data.tbBillList is handed back.
    /// </summary>
    private JToken Data(string route, object body = null)
    {
        var r = Post(route, body);
        Assert.True((int)r["status"] == 0, (string)r["message"]);
        return r["data"]["tbBillList"];
    }

    /// <summary>
    /// Sections must exist before receipts or moves name them, and a move to a section never
    /// created is refused in AMoveToAnUnknownSectionIsRefused.
    /// </summary>
    private void Section(string code, string depot) => Data("MesDepotSections/Insert", new { DepotSectionCode = code, DepotSectionName = code, DepotCode = depot });

    /// <summary>
    /// Reads the whole stock list and sums quantity over rows for the item and section, so stock
    /// split over barcodes or lots counts as one total, and no matching row gives 0.
    /// </summary>
    private decimal Stock(string item, string section) =>
        Data("MesInvItemStocks/GetList").Where(s => (string)s["itemNo"] == item && (string)s["depotSectionCode"] == section).Sum(s => (decimal)s["quantity"]);

    /// <summary>
    /// Every line gets lot L1 and every bill the creator W11U, which
    /// MiscellaneousReceiptAndIssuePutStockInAndTakeItOut reads back as createBy.
    /// </summary>
    private static object Lines(string bill, params (string item, string section, decimal qty)[] lines) =>
        new { BillNo = bill, CreateBy = "W11U", Items = lines.Select(l => new { ItemNo = l.item, LotNo = "L1", DepotSectionCode = l.section, Quantity = l.qty }) };

    [Fact]
    public void AMoveBillMovesItsBarcodesStockWhenApproved()
    {
        Section("W11-S1", "W11D1");
        Section("W11-S2", "W11D1");
        // Two barcodes, 4 and 6 of the same item, are received into S1 and audited, giving 10 in
        // S1 before any move.
        Data("MesInvItemInCDetails/SaveBarCodes", new { BillNo = "W11-R1", DepotSectionCode = "W11-S1", UserNo = "W11U", Barcodes = new[]
            { new { ItemBarcode = "W11-C1", ItemNo = "W11-I1", LotNo = "L1", Quantity = 4m }, new { ItemBarcode = "W11-C2", ItemNo = "W11-I1", LotNo = "L1", Quantity = 6m } } });
        Data("MesInvItemInCDetails/Audit", new { BillNo = "W11-R1" });
        // A new move number starts with YK and today's date in yyyyMMdd form.
        var bill = (string)Data("MesInvItemMoves/GetBillNo", new { });
        Assert.StartsWith("YK" + DateTime.Now.ToString("yyyyMMdd"), bill);
        Assert.Equal("W11-S1", (string)Data("MesInvItemMoves/ScanInBarcode", new { Barcode = "W11-C1" })["depotSectionCode"]);
        // The scan previews a line from the barcode's current section to the target without
        // putting it on a bill, since the same scan is only refused after the save below.
        var line = Data("MesInvItemMoves/ScanMoveBarcode", new { Barcode = "W11-C1", DepotSectionCode = "W11-S2" });
        Assert.Equal(("W11-S1", "W11-S2"), ((string)line["fromSectionCode"], (string)line["toSectionCode"]));
        var move = new { BillNo = bill, DepotSectionCode = "W11-S2", UserNo = "W11U", Barcodes = new[] { new { ItemBarcode = "W11-C1" } } };
        // Saving puts C1 on the bill, so a second scan is refused. It also records a push of the
        // bill, which the message center lists once for this table and creator.
        Assert.True((bool)Data("MesInvItemMoves/SaveMessageCenter", move));
        Assert.Equal("条码已在移库单上: W11-C1", (string)Post("MesInvItemMoves/ScanMoveBarcode", new { Barcode = "W11-C1", DepotSectionCode = "W11-S2" })["message"]);
        var sent = Data("MessageCenter/getPushFailed", new { TableName = "MES_INV_ITEM_MOVES", CreateBy = "W11U" }).Single();
        Assert.Equal("http://127.0.0.1:8090/erp/MesInvItemMoves", (string)sent["url"]);
        Assert.Equal(bill, (string)Data("MesInvItemMoves/GetPage", new { BillNo = bill, PageIndex = 1, PageSize = 5 }).Single()["billNo"]);
        Assert.Equal("W11-C1", (string)Data("MesInvItemMoves/GetItems", new { BillNo = bill }).Single()["itemBarcode"]);
        // Audit applies the move: only C1's 4 leave S1, so S1 keeps 6, S2 gets 4, and the
        // barcode's own section becomes S2.
        Assert.True((bool)Data("MesInvItemMoves/Audit", new { BillNos = new[] { bill } }));
        Assert.Equal((6m, 4m), (Stock("W11-I1", "W11-S1"), Stock("W11-I1", "W11-S2")));
        Assert.Equal("W11-S2", (string)Data("MesDepotSections/ScanEditBarcode", new { Barcode = "W11-C1" })["depotSectionCode"]);
        // Auditing the same bill again is refused, with the bill number in the message.
        Assert.Equal("移库单已审核: " + bill, (string)Post("MesInvItemMoves/Audit", new { BillNos = new[] { bill } })["message"]);
    }

    [Fact]
    public void AMoveToAnUnknownSectionIsRefused()
    {
        Section("W11-S3", "W11D3");
        Data("MesItemQtrk/MiscellaneousReceipts", Lines("W11-QR3", ("W11-I3", "W11-S3", 2)));
        Data("MesInvItemInCDetails/SaveBarCodes", new { BillNo = "W11-R3", DepotSectionCode = "W11-S3", Barcodes = new[] { new { ItemBarcode = "W11-C3", ItemNo = "W11-I3", LotNo = "L1", Quantity = 2m } } });
        // The scan and the save are both refused with the same message. Because the save fails, no
        // bill W11-M3 is created, so GetItems on it is refused too.
        Assert.Equal("库位不存在: W11-NONE", (string)Post("MesInvItemMoves/ScanMoveBarcode", new { Barcode = "W11-C3", DepotSectionCode = "W11-NONE" })["message"]);
        var move = new { BillNo = "W11-M3", DepotSectionCode = "W11-NONE", Barcodes = new[] { new { ItemBarcode = "W11-C3" } } };
        Assert.Equal("库位不存在: W11-NONE", (string)Post("MesInvItemMoves/SaveMessageCenter", move)["message"]);
        Assert.Equal("移库单不存在: W11-M3", (string)Post("MesInvItemMoves/GetItems", new { BillNo = "W11-M3" })["message"]);
    }

    [Fact]
    public void MiscellaneousReceiptAndIssuePutStockInAndTakeItOut()
    {
        Section("W11-S4", "W11D4");
        // Receipt of 5 and issue of 2 on the same item and section leave 3.
        Assert.True((bool)Data("MesItemQtrk/MiscellaneousReceipts", Lines("W11-QR4", ("W11-I4", "W11-S4", 5))));
        Assert.True((bool)Data("MesItemQt/MiscellaneousIssues", Lines("W11-QC4", ("W11-I4", "W11-S4", 2))));
        Assert.Equal(3m, Stock("W11-I4", "W11-S4"));
        Assert.Equal("W11U", (string)Data("MesItemQt/GetList").Single(l => (string)l["billNo"] == "W11-QC4")["createBy"]);
        // Each bill writes one business record per line, signed: the receipt as +5 and the issue
        // as -2, in posting order.
        Assert.Equal(new[] { 5m, -2m }, Data("MesInvBusiness2/GetList").Where(b => (string)b["itemNo"] == "W11-I4")
            .Select(b => (decimal)b["quantity"]));
    }

    [Fact]
    public void AMiscellaneousIssueOfMoreThanIsInStockIsRefusedWhole()
    {
        Section("W11-S5", "W11D5");
        Data("MesItemQtrk/MiscellaneousReceipts", Lines("W11-QR5", ("W11-I5", "W11-S5", 3)));
        // The lines ask for 1 and then 3 against 3 in stock, 4 in all. The bill is refused, and
        // nothing of it is kept: stock stays 3 and no issue bill W11-QC5 is listed.
        var r = Post("MesItemQt/MiscellaneousIssues", Lines("W11-QC5", ("W11-I5", "W11-S5", 1), ("W11-I5", "W11-S5", 3)));
        Assert.Equal("库存不足: W11-I5 L1 W11-S5", (string)r["message"]);
        Assert.Equal(3m, Stock("W11-I5", "W11-S5"));
        Assert.DoesNotContain(Data("MesItemQt/GetList"), l => (string)l["billNo"] == "W11-QC5");
    }

    [Fact]
    public void WhqohAnswersTheQuantityOnHandOfADepot()
    {
        Section("W11-S6", "W11D6");
        // I6B goes in at 1 and out at 1, ending at zero.
        Data("MesItemQtrk/MiscellaneousReceipts", Lines("W11-QR6", ("W11-I6", "W11-S6", 7), ("W11-I6B", "W11-S6", 1)));
        Data("MesItemQt/MiscellaneousIssues", Lines("W11-QC6", ("W11-I6B", "W11-S6", 1)));
        // Single shows that the depot's answer leaves out I6B at zero and lists only I6 with 7.
        var onHand = Data("Whqoh/getWhqoh", new { DepotCode = "W11D6" }).Single();
        Assert.Equal(("W11-I6", 7m), ((string)onHand["itemNo"], (decimal)onHand["quantity"]));
    }

    [Fact]
    public void TicketInfoGivesTheItemsMadeOnTheLine()
    {
        // The new line's numeric id is what GetTickeInfo takes as LineId.
        var line = (int)Data("MesLine/InsertReturnIdentity", new { FNumber = "W11-L1", FName = "line" });
        var orders = new Repository<Womdaa>();
        orders.Insert(new Womdaa { Daa001 = "W11-WO1", Daa002 = "W11-I7", Daa020 = "W11-L1" });
        orders.Insert(new Womdaa { Daa001 = "W11-WO2", Daa002 = "W11-I7", Daa020 = "W11-L1" });
        orders.Insert(new Womdaa { Daa001 = "W11-WO3", Daa002 = "W11-I8", Daa020 = "W11-L2" });
        var r = Post("womdaa/GetTickeInfo", new { LineId = line, LoginId = "W11U" });
        // Two orders make I7 on L1 and one makes I8 on L2; the answer for L1 lists I7 once, so
        // items are distinct per line. Each row's first property holds the item number.
        Assert.Equal(new[] { "W11-I7" }, r["data"].Select(row => (string)row.First));
    }

    [Fact]
    public void BarcodesAreBoxedBoxesPalletisedAndPalletsSplit()
    {
        // The reply data is an array whose second element is the box code.
        Assert.Equal("W11-B1", (string)Data("womdaa/SetMediumBoxCode", new { BoxCode = "W11-B1", Barcode = "W11-X1" })[1]);
        // A barcode already boxed can't go into another box, and the reply carries status 1.
        var again = Post("womdaa/SetMediumBoxCode", new { BoxCode = "W11-B2", Barcode = "W11-X1" });
        Assert.Equal((1, "条码已在中箱 W11-B1: W11-X1"), ((int)again["status"], (string)again["message"]));
        // B2 was never created because the previous call was refused, so it can't be put on a
        // pallet.
        Assert.Equal("中箱不存在: W11-B2", (string)Post("womdaa/SetStackCode", new { PalletCode = "W11-P1", BoxCode = "W11-B2" })["message"]);
        Data("womdaa/SetStackCode", new { PalletCode = "W11-P1", BoxCode = "W11-B1" });
        Assert.Equal("中箱已在栈板 W11-P1: W11-B1", (string)Post("womdaa/SetStackCode", new { PalletCode = "W11-P2", BoxCode = "W11-B1" })["message"]);
        Assert.True((bool)Data("womdaa/AddAsnInfo", new { PalletCode = "W11-P1", AsnNo = "W11-A1", ItemNo = "W11-I9", Quantity = 10 }));
        // The second call for the same pallet replaces the record, leaving one row with 12 rather
        // than two rows.
        Assert.True((bool)Data("womdaa/AddAsnInfo", new { PalletCode = "W11-P1", AsnNo = "W11-A1", ItemNo = "W11-I9", Quantity = 12 }));
        Assert.Equal(12m, new Repository<AsnInfo>().GetList(a => a.PalletCode == "W11-P1").Single().Quantity);
        Assert.True((bool)Data("womdaa/UnbindAsnInfo", new { PalletCode = "W11-P1" }));
        // Unbinding a pallet that has no ASN record left fails, and the message is the text False.
        Assert.Equal("False", (string)Post("womdaa/UnbindAsnInfo", new { PalletCode = "W11-P1" })["message"]);
        Assert.Empty(new Repository<AsnInfo>().GetList(a => a.PalletCode == "W11-P1"));
        // After the unbind, B1 goes onto P2 although it was refused before, so unbinding also
        // releases the pallet's boxes.
        Data("womdaa/SetStackCode", new { PalletCode = "W11-P2", BoxCode = "W11-B1" });
    }
}
