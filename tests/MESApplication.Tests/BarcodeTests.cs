/*
 * Drives the barcode endpoints through the shared App host and checks the result directly in the
 * MesPanelBarcode table. Barcodes are expected to be the work order number plus a four-digit
 * serial that continues across calls. A confirmation must name only barcodes of that same work
 * order, or nothing is confirmed.
 */
using MES.Service.Modes;
using MES.Service.service;
using Xunit;

namespace MESApplication.Tests;

[Collection("app")]
public class BarcodeTests(App app)
{
    private string[] Generate(string workOrderNumber, int panelQuantity) => app.Post("api/Barcode/generateBarcode",
        new { workOrderNumber, panelQuantity, @operator = "OP1" })["data"].Select(b => (string)b).ToArray();

    /// <summary>
    /// Reads the Confirmed flags straight from the table.
    /// </summary>
    private static bool[] Confirmed(string workOrderNumber) =>
        new Repository<MesPanelBarcode>().GetList(b => b.WorkOrderNumber == workOrderNumber).Select(b => b.Confirmed).ToArray();

    [Fact]
    public void PanelBarcodesAreMadeUnconfirmedThenConfirmed()
    {
        // Serials continue per work order: two barcodes get 0001 and 0002, and a later call for
        // one barcode gets 0003.
        Assert.Equal(["BCT-WO-1-0001", "BCT-WO-1-0002"], Generate("BCT-WO-1", 2));
        Assert.Equal(["BCT-WO-1-0003"], Generate("BCT-WO-1", 1));
        var answer = app.Post("api/Barcode/confirmBarcode", new { workOrderNumber = "BCT-WO-1", barcodes = new[] { "BCT-WO-1-0001", "BCT-WO-1-0003" }, @operator = "OP2" });
        Assert.Equal("条码确认成功", (string)answer["message"]);
        // Expects the rows in generation order: 0001 and 0003 confirmed, 0002 not.
        Assert.Equal([true, false, true], Confirmed("BCT-WO-1"));
    }

    [Fact]
    public void ABarcodeOfAnotherOrUnknownWorkOrderIsRefused()
    {
        var mine = Generate("BCT-WO-2", 1).Single();
        var other = Generate("BCT-WO-3", 1).Single();
        var answer = app.Post("api/Barcode/confirmBarcode", new { workOrderNumber = "BCT-WO-2", barcodes = new[] { mine, other }, @operator = "OP2" });
        Assert.Equal((1, "条码格式不正确"), ((int)answer["status"], (string)answer["message"]));
        Assert.Contains(other, (string)answer["data"]);
        // The refused batch leaves even the valid barcode of BCT-WO-2 unconfirmed.
        Assert.Equal([false], Confirmed("BCT-WO-2"));
        answer = app.Post("api/Barcode/confirmBarcode", new { workOrderNumber = "BCT-WO-NONE", barcodes = new[] { mine }, @operator = "OP2" });
        Assert.Equal("工单号无效", (string)answer["message"]);
    }
}
