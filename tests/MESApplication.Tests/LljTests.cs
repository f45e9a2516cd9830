/*
 * Tests the incoming-inspection (Llj) routes end to end: check items derived from a standard, the
 * bill that groups them per release, results and remarks on items, removal of a release, and the
 * final IQC submit that passes the conclusion to the bill and to the requests. The helpers unwrap
 * data.tbBillList, and NewBill saves a bill with the given check items for a release and returns
 * its id.
 */
using MES.Service.Modes;
using MES.Service.service;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MESApplication.Tests;

[Collection("app")]
public class LljTests(App app)
{
    private JToken Post(string action, object body) => app.Post("api/Llj/" + action, body);

    private JToken List(string action, object body) => Post(action, body)["data"]["tbBillList"];

    /// <summary>
    /// Item and quantity 500 are fixed here; the answer is the bill id, read as a decimal.
    /// </summary>
    private decimal NewBill(string releaseNo, params string[] checkItems) =>
        (decimal)List("saveItem", new { releaseNo, itemNo = "LLJT-ITEM", quantity = 500, items = checkItems.Select(checkItem => new { checkItem }) });

    [Fact]
    public void ItemsOfAReleaseAreSetSavedAndListed()
    {
        new Repository<MesQaStandard>().Insert(new MesQaStandard { ItemNo = "LLJT-STD", CheckItem = "尺寸", Standard = "±0.1", SampleRate = 2 });
        // With SampleRate 2 and quantity 260, setJYItem is expected to give sampleQty 6; the test
        // fixes only these numbers, not the formula behind them.
        var item = List("setJYItem", new { itemNo = "LLJT-STD", quantity = "260", releaseNo = "LLJT-REL-1" }).Single();
        Assert.Equal(("LLJT-REL-1", "尺寸", 6m), ((string)item["releaseNo"], (string)item["checkItem"], (decimal)item["sampleQty"]));
        var gid = (decimal)List("saveItem", new { releaseNo = "LLJT-REL-1", itemNo = "LLJT-STD", quantity = 260, items = new[] { item } });
        // A second save for the same release returns the same gid, so a release keeps one bill and
        // later items are appended to it.
        Assert.Equal(gid, NewBill("LLJT-REL-1", "外观"));
        var items = List("getJYItem", new { releaseNo = "LLJT-REL-1" });
        Assert.Equal(["尺寸", "外观"], items.Select(i => (string)i["checkItem"]));
        // Passing an id narrows getJYItem to that one item.
        Assert.Equal("外观", (string)List("getJYItem", new { releaseNo = "LLJT-REL-1", id = items[1]["id"] }).Single()["checkItem"]);
    }

    [Fact]
    public void GetPageAnswersThePageAndTheTotal()
    {
        NewBill("LLJT-PAGE-1");
        NewBill("LLJT-PAGE-2");
        NewBill("LLJT-PAGE-3");
        var page = Post("getPage", new { releaseNo = "LLJT-PAGE", date = DateTime.Today, startIndex = 1, limit = 1 });
        // With startIndex 1 and limit 1 the second of the three matching bills is expected, so
        // startIndex counts from zero; totalCount still counts all three matches of the partial
        // release number.
        Assert.Equal((3, "LLJT-PAGE-2"), ((int)page["totalCount"], (string)page["data"]["tbBillList"].Single()["releaseNo"]));
    }

    [Fact]
    public void ResultsAndRemarks()
    {
        var gid = NewBill("LLJT-RES", "外观");
        var pid = (decimal)List("getJYItem", new { releaseNo = "LLJT-RES" })[0]["id"];
        var id = (decimal)List("SetQSItemDetail", new { pid, releaseNo = "LLJT-RES", fstand = "OK", fcheckResu = "无异常" });
        // UpdateQSItemDetail rewrites the result that SetQSItemDetail just returned and is
        // expected to report one changed row.
        Assert.Equal(1, (int)List("UpdateQSItemDetail", new { id, fstand = "NG", fcheckResu = "毛刺", updateBy = "QC1" }));
        // getXjDetail02ById is queried by the item id pid, not by the result id.
        var result = List("getXjDetail02ById", new { id = pid }).Single();
        Assert.Equal(("NG", "毛刺", "QC1"), ((string)result["fstand"], (string)result["fcheckResu"], (string)result["updateBy"]));
        // Remarks sent with gid land on the bill, and remarks sent with pid land on the item.
        Assert.Equal(1, (int)List("saveRemarksGid", new { gid, remarks = "g" }));
        Assert.Equal(1, (int)List("saveRemarksPid", new { pid, remarks = "p" }));
        Assert.Equal("p", (string)List("getJYItem", new { releaseNo = "LLJT-RES" })[0]["remarks"]);
        Assert.Equal("g", (string)Post("getPage", new { releaseNo = "LLJT-RES" })["data"]["tbBillList"].Single()["remarks"]);
    }

    [Fact]
    public void RemoveXJDeletesTheReleasesBillItemsAndResults()
    {
        NewBill("LLJT-DEL", "外观");
        var pid = (decimal)List("getJYItem", new { releaseNo = "LLJT-DEL" })[0]["id"];
        List("SetQSItemDetail", new { pid, releaseNo = "LLJT-DEL", fstand = "OK" });
        // Without a releaseNo, removeXJ answers false.
        Assert.False((bool)List("removeXJ", new { }));
        Assert.True((bool)List("removeXJ", new { releaseNo = "LLJT-DEL" }));
        Assert.Empty(List("getJYItem", new { releaseNo = "LLJT-DEL" }));
        // The results of the removed items are deleted too.
        Assert.Empty(List("getXjDetail02ById", new { id = pid }));
        Assert.Equal(0, (int)Post("getPage", new { releaseNo = "LLJT-DEL" })["totalCount"]);
    }

    [Fact]
    public void IqcQaSubmitGivesTheConclusionToTheBillAndTheReleasesRequests()
    {
        var requests = new Repository<MesQaItemsDetect01>();
        requests.Insert(new MesQaItemsDetect01 { ReleaseNo = "LLJT-SUB", BillNo = "LLJT-RN", ItemNo = "LLJT-ITEM", LotNo = "L1" });
        NewBill("LLJT-SUB", "外观");
        // The answer echoes the conclusion; the bill is expected to carry it as its state along
        // with updateBy, and the release's request is expected to get MesQaItemsDetect01.Passed.
        Assert.Equal("合格", (string)List("IqcQaSubmit", new { releaseNo = "LLJT-SUB", fcheckResu = "合格", updateBy = "IQC1" }));
        var bill = Post("getPage", new { releaseNo = "LLJT-SUB", state = "合格" })["data"]["tbBillList"].Single();
        Assert.Equal("IQC1", (string)bill["updateBy"]);
        Assert.Equal(MesQaItemsDetect01.Passed, requests.GetFirst(r => r.ReleaseNo == "LLJT-SUB").FcheckResu);
        // An unknown release is answered as an error with status 1.
        Assert.Equal(1, (int)Post("IqcQaSubmit", new { releaseNo = "LLJT-NONE", fcheckResu = "合格" })["status"]);
    }
}
