/*
 * Exercises delivery notes, their lines and their printed barcodes through the API, and reads
 * notes and barcodes back straight from their tables through Repository. A re-pushed note replaces
 * its header and lines, and withdrawing a note removes its lines. A delete that names an unknown
 * note answers false. Barcode saves report success for each row.
 */
using MES.Service.Modes;
using MES.Service.service;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MESApplication.Tests;

[Collection("app")]
public class DeliveryNoteTests(App app)
{
    /// <summary>
    /// Unwraps data; each caller then picks tbBillList or success.
    /// </summary>
    private JToken Data(string route, object body = null) => app.Post(route, body)["data"];

    private static List<MesDeliveryNote> Notes(string no) => new Repository<MesDeliveryNote>().GetList(it => it.BillNo == no);

    private static List<MesDeliveryNoteBarcode> Barcodes(string no) => new Repository<MesDeliveryNoteBarcode>().GetList(it => it.BillNo == no);

    /// <summary>
    /// Lines are read through the API's full list and filtered by bill number.
    /// </summary>
    private IEnumerable<string> LineItems(string no) =>
        Data("api/MesDeliveryNoteDetails/GetList")["tbBillList"].Where(r => (string)r["billNo"] == no).Select(r => (string)r["itemNo"]);

    [Fact]
    public void ErpPushesAndWithdrawsNotesWithTheirLines()
    {
        Assert.True((bool)Data("api/DeliveryNote/Save", new { BillNo = "DN7-A", CustomerNo = "C1", Details = new[] { new { ItemNo = "I1" }, new { ItemNo = "I2" } } })["tbBillList"]);
        // DN7-A is pushed again with customer C2 and the single line I9: one header row is
        // expected, with its customer replaced and its old lines I1 and I2 gone.
        var batch = new[] { new { BillNo = "DN7-A", CustomerNo = "C2", Details = new[] { new { ItemNo = "I9" } } }, new { BillNo = "DN7-B", CustomerNo = "C3", Details = new[] { new { ItemNo = "I1" } } } };
        Assert.True((bool)Data("api/DeliveryNote/SaveList", batch)["tbBillList"]);
        Assert.Equal("C2", Assert.Single(Notes("DN7-A")).CustomerNo);
        Assert.Equal(new[] { "I9" }, LineItems("DN7-A"));
        Assert.True((bool)Data("api/DeliveryNote/Delete", new { BillNo = "DN7-A" })["tbBillList"]);
        Assert.True((bool)Data("api/DeliveryNote/DeleteList", new[] { new { BillNo = "DN7-B" } })["tbBillList"]);
        // Concat lets one assertion cover both notes.
        Assert.Empty(Notes("DN7-A").Concat(Notes("DN7-B")));
        Assert.Empty(LineItems("DN7-A").Concat(LineItems("DN7-B")));
    }

    [Fact]
    public void DeletingAnUnknownNoteAnswersFalse()
    {
        Data("api/DeliveryNote/Save", new { BillNo = "DN7-C" });
        Assert.False((bool)Data("api/DeliveryNote/Delete", new { BillNo = "DN7-NONE" })["tbBillList"]);
        // The batch answers false because of the unknown bill, yet the known DN7-C is still
        // expected to be deleted.
        Assert.False((bool)Data("api/DeliveryNote/DeleteList", new[] { new { BillNo = "DN7-C" }, new { BillNo = "DN7-NONE" } })["tbBillList"]);
        Assert.Empty(Notes("DN7-C"));
    }

    [Fact]
    public void ErpPushesAndWithdrawsPrintedBarcodes()
    {
        Data("api/DeliveryNote/Save", new { BillNo = "DN7-D" });
        Assert.True((bool)Data("api/DeliveryBarcode/Save", new { BillNo = "DN7-D", Barcode = "B7-1", Qty = 5 })["success"]);
        var batch = new[] { new { BillNo = "DN7-D", Barcode = "B7-1", Qty = 6 }, new { BillNo = "DN7-D", Barcode = "B7-2", Qty = 1 } };
        Assert.All(Data("api/DeliveryBarcode/SaveList", batch), r => Assert.True((bool)r["success"]));
        // Re-sending B7-1 with quantity 6 updates its row instead of adding one; the rows are
        // expected in the order B7-1, then B7-2.
        Assert.Equal(new decimal?[] { 6, 1 }, Barcodes("DN7-D").Select(b => b.Qty));
        Assert.True((bool)Data("api/DeliveryBarcode/Delete", new { BillNo = "DN7-D", Barcode = "B7-1" })["tbBillList"]);
        // B7-1 is already gone, yet this batch is expected to answer true, while the final delete
        // of only the absent B7-2 answers false.
        Assert.True((bool)Data("api/DeliveryBarcode/DeleteList", new[] { new { BillNo = "DN7-D", Barcode = "B7-1" }, new { BillNo = "DN7-D", Barcode = "B7-2" } })["tbBillList"]);
        Assert.Empty(Barcodes("DN7-D"));
        Assert.False((bool)Data("api/DeliveryBarcode/DeleteList", new[] { new { BillNo = "DN7-D", Barcode = "B7-2" } })["tbBillList"]);
    }

    [Fact]
    public void ABarcodeOfAnUnknownNoteIsReportedNotSaved()
    {
        Data("api/DeliveryNote/Save", new { BillNo = "DN7-E" });
        var answers = Data("api/DeliveryBarcode/SaveList", new[] { new { BillNo = "DN7-E", Barcode = "B7-3" }, new { BillNo = "DN7-NONE", Barcode = "B7-4" } });
        // Success is reported per row: the row of the unknown note answers false and is not
        // stored, while the other row is stored.
        Assert.Equal(new[] { true, false }, answers.Select(r => (bool)r["success"]));
        Assert.Single(Barcodes("DN7-E"));
        Assert.Empty(Barcodes("DN7-NONE"));
    }

    [Fact]
    public void LinesCrudSet()
    {
        Assert.True((bool)Data("api/MesDeliveryNoteDetails/Insert", new { BillNo = "DN7-F", ItemNo = "A" })["tbBillList"]);
        var id = (int)Data("api/MesDeliveryNoteDetails/InsertReturnIdentity", new { BillNo = "DN7-F", ItemNo = "B" })["tbBillList"];
        Assert.True((bool)Data("api/MesDeliveryNoteDetails/Update", new { Id = id, BillNo = "DN7-F", ItemNo = "C" })["tbBillList"]);
        Assert.Equal("C", (string)Data($"api/MesDeliveryNoteDetails/GetById?id={id}")["tbBillList"]["itemNo"]);
        // Deletes the row that was inserted with an identity and then updated, so only A remains.
        Data("api/MesDeliveryNoteDetails/DeleteByIds", new[] { id });
        Assert.Equal(new[] { "A" }, LineItems("DN7-F"));
    }
}
