/*
 * Exercises the SJ inspection endpoints in the same shape. SaveItem or Save answers a gid,
 * getQSItems lists its items, SetQSItemDetail and UpdateQSItemDetail hold item results, and
 * SaveWorkNo links work orders to the bill. removeSJ clears the bill together with everything
 * linked to it. Product files are listed and downloaded through the FTP endpoints, which refuse
 * parent path segments.
 */
using MES.Service.Modes;
using MES.Service.service;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MESApplication.Tests;

[Collection("app")]
public class SJTests(App app)
{
    private JToken Post(string action, object body) => app.Post("api/SJ/" + action, body);

    private JToken List(string action, object body) => Post(action, body)["data"]["tbBillList"];

    /// <summary>
    /// Bills from NewBill share item SJT-ITEM and quantity 40.
    /// </summary>
    private decimal NewBill(string releaseNo, object[] items = null) =>
        (decimal)List("SaveItem", new { releaseNo, itemNo = "SJT-ITEM", quantity = 40, state = "检验中", items });

    [Fact]
    public void NextNumberFollowsTheHighestIssued()
    {
        var head = "SJ" + DateTime.Now.ToString("yyyyMMdd");
        NewBill(head + "0417");
        // With ...0417 issued today, the next number is ...0418.
        Assert.Equal(head + "0418", (string)List("GetMaxBillNo", new { }));
    }

    [Fact]
    public void SaveChangesTheHeaderAndGetPageFilters()
    {
        var gid = (decimal)List("Save", new { releaseNo = "SJT-PAGE-1", state = "检验中" });
        NewBill("SJT-PAGE-2");
        Assert.Equal(gid, (decimal)List("Save", new { gid, releaseNo = "SJT-PAGE-1", state = "合格" }));
        var rows = List("GetPage", new { releaseNo = "SJT-PAGE", state = "合格", date = DateTime.Today });
        Assert.Equal(["SJT-PAGE-1"], rows.Select(r => (string)r["releaseNo"]));
        // Without a state filter and with limit 1, the page holds the bill saved last.
        Assert.Equal("SJT-PAGE-2", (string)List("GetPage", new { releaseNo = "SJT-PAGE", limit = 1 }).Single()["releaseNo"]);
    }

    [Fact]
    public void SetQSItemsCopiesTheStandardOfTheItemNumber()
    {
        var standard = new Repository<MesQaStandard>();
        standard.Insert(new MesQaStandard { ItemNo = "SJT-STD", CheckItem = "外观", SampleQty = 5 });
        standard.Insert(new MesQaStandard { ItemNo = "SJT-STD", CheckItem = "尺寸", SampleRate = 10 });
        // A fixed SampleQty is kept as it is, and SampleRate is applied to workQty: 95 × 10% = 9.5
        // comes back as 10. A non-numeric workQty leaves that item's sample null.
        decimal?[] Samples(object workQty) => List("SetQSItems", new { itemNo = "SJT-STD", workQty }).Select(i => (decimal?)i["sampleQty"]).ToArray();
        Assert.Equal([5, 10], Samples("95"));
        Assert.Equal([5, null], Samples("abc"));
        // An item number with no standard answers an empty list.
        Assert.Empty(List("SetQSItems", new { itemNo = "SJT-NONE" }));
    }

    [Fact]
    public void ItemsResultsAndRemarksOfABill()
    {
        var gid = NewBill("SJT-RES", [new { checkItem = "外观", sampleQty = 5 }, new { checkItem = "尺寸" }]);
        var items = List("getQSItems", new { pid = gid });
        Assert.Equal(["外观", "尺寸"], items.Select(i => (string)i["checkItem"]));
        var pid = (decimal)items[0]["id"];
        var id = (decimal)List("SetQSItemDetail", new { pid, gid, fstand = "OK", fcheckResu = "无划伤" });
        Assert.Equal(1, (int)List("UpdateQSItemDetail", new { id, fstand = "NG", fcheckResu = "划伤" }));
        List("saveRemarksGid", new { gid, remarks = "g" });
        List("saveRemarksPid", new { pid, remarks = "p" });
        List("saveRemarksById", new { id, remarks = "r" });
        // The single result shows that the update and the remark saved by id both landed on the
        // same row.
        var result = List("getQSItemDetail", new { pid, gid }).Single();
        Assert.Equal(("NG", "划伤", "r"), ((string)result["fstand"], (string)result["fcheckResu"], (string)result["remarks"]));
        // Passing id narrows getQSItems to one item.
        Assert.Equal("p", (string)List("getQSItems", new { pid = gid, id = pid }).Single()["remarks"]);
        Assert.Equal("g", (string)List("GetPage", new { releaseNo = "SJT-RES" }).Single()["remarks"]);
    }

    [Fact]
    public void WorkOrdersOfABill()
    {
        new Repository<Womdaa>().Insert(new Womdaa { Daa001 = "SJT-WO-1", Daa002 = "SJT-ITEM", Daa008 = 40 });
        // getWrokNoDatile answers the work order itself, not a list.
        Assert.Equal("SJT-ITEM", (string)List("getWrokNoDatile", new { daa001 = "SJT-WO-1" })["daa002"]);
        var gid = NewBill("SJT-WO");
        List("SaveWorkNo", new { worknos = new[] { new { gid, daa001 = "SJT-WO-1" } } });
        Assert.Equal("SJT-WO-1", (string)List("getQSWorkno", new { pid = gid }).Single()["daa001"]);
    }

    [Fact]
    public void RemoveSJDeletesTheBillWithItsItemsResultsAndWorkOrders()
    {
        var gid = NewBill("SJT-DEL", [new { checkItem = "外观" }]);
        var pid = (decimal)List("getQSItems", new { pid = gid }).Single()["id"];
        List("SetQSItemDetail", new { pid, gid, fstand = "OK" });
        List("SaveWorkNo", new { worknos = new[] { new { gid, daa001 = "SJT-WO-9" } } });
        // removeSJ answers true, and the checks below find nothing left for the bill.
        Assert.True((bool)List("removeSJ", new { id = gid }));
        Assert.Empty(List("GetPage", new { releaseNo = "SJT-DEL" }));
        Assert.Empty(List("getQSItems", new { pid = gid }));
        Assert.Empty(List("getQSItemDetail", new { pid, gid }));
        Assert.Empty(List("getQSWorkno", new { pid = gid }));
    }

    [Fact]
    public void ProductFilesComeFromTheFtpServer()
    {
        Assert.Equal(["first-article.txt"], List("ftpList", new { itemno = "SJT-FTP-1" }).Select(f => (string)f));
        // download answers a URL that the test client can fetch directly.
        var url = (string)Post("download", new { itemno = "SJT-FTP-1", fileName = "first-article.txt" })["data"]["downloadUrl"];
        Assert.Equal("First-article drawing of SJT-FTP-1\n", app.Client.GetStringAsync(url).Result);
    }

    [Fact]
    public void PathsWithParentSegmentsAreRefused()
    {
        // An itemno with a parent segment is answered like an unknown item.
        Assert.Equal("未找到该产品的文件信息", (string)Post("ftpList", new { itemno = "SJT-FTP-1/.." })["message"]);
        // Parent segments in fileName are refused even when they are escaped.
        Assert.Equal("文件路径无效", (string)Post("download", new { itemno = "SJT-FTP-1", fileName = "..%2F..%2Fetc%2Fpasswd" })["message"]);
    }
}
