/*
 * Exercises the actions under api/XJ, where a bill headed by a release number holds check items,
 * per-item product details, remarks and linked work orders. Gid finds a bill id by release number.
 * BillWithItem builds a bill with one check item and returns the ids that later actions take as
 * gid and pid. Some tests insert lines, items, standards and work orders straight through
 * Repository before calling the API, so the actions read that data. Files for a product are listed
 * and served from an FTP source.
 */
using MES.Service.Modes;
using MES.Service.service;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MESApplication.Tests;

[Collection("app")]
public class XJTests(App app)
{
    private JToken Post(string action, object body) => app.Post("api/XJ/" + action, body);

    /// <summary>
    /// No status check is made here, unlike the warehouse tests; each test asserts on the value an
    /// action answers instead: a count, an id, a boolean or rows.
    /// </summary>
    private JToken List(string action, object body = null) => Post(action, body)["data"]["tbBillList"];

    /// <summary>
    /// getPage matches release numbers by prefix, as the head filters below show, so Single needs
    /// the given number to begin exactly one bill's number.
    /// </summary>
    private decimal Gid(string releaseNo) => (decimal)List("getPage", new { releaseNo }).Single()["id"];

    /// <summary>
    /// saveItem without a gid creates the bill along with the item, so the bill is then found by
    /// release number. The item id becomes the pid of details.
    /// </summary>
    private (decimal gid, decimal pid) BillWithItem(string releaseNo)
    {
        List("saveItem", new { releaseNo, items = new[] { new { checkItem = "外观" } } });
        var gid = Gid(releaseNo);
        return (gid, (decimal)List("getJYItem", new { pid = gid }).Single()["id"]);
    }

    [Fact]
    public void BillsAreNumberedSavedFilteredAndPaged()
    {
        // Release numbers are XJ, today's date in yyyyMMdd and a four-digit sequence.
        var head = "XJ" + DateTime.Now.ToString("yyyyMMdd");
        // save answers the count of rows written.
        Assert.Equal(1, (int)List("save", new { releaseNo = head + "0611", lineNo = "XJT-L1", state = "检验中" }));
        // After 0611 is saved, the next number offered is 0612.
        Assert.Equal(head + "0612", (string)List("getMaxReleaseNo"));
        List("save", new { releaseNo = head + "0612", state = "检验中" });
        // Passing gid updates the existing bill in place instead of inserting one.
        List("save", new { gid = Gid(head + "0611"), releaseNo = head + "0611", lineNo = "XJT-L1", state = "合格" });
        // Prefix, state and date combine, leaving only 0611, whose state the update changed.
        Assert.Equal("XJT-L1", (string)List("getPage", new { releaseNo = head, state = "合格", date = DateTime.Today }).Single()["lineNo"]);
        // With limit 1 the first row is 0612, so newer numbers come first; startIndex 1 skips it
        // and gives 0611.
        Assert.Equal(head + "0612", (string)List("getPage", new { releaseNo = head, limit = 1 }).Single()["releaseNo"]);
        Assert.Equal(head + "0611", (string)List("getPage", new { releaseNo = head, startIndex = 1 }).Single()["releaseNo"]);
    }

    [Fact]
    public void TheFormLooksUpLinesTheItemsMadeOnThemAndWorkOrders()
    {
        new Repository<MesLine>().Insert(new MesLine { FNumber = "XJT-LINE", FName = "巡检线" });
        new Repository<MesItems>().Insert(new MesItems { ItemNo = "XJT-P1", ItemName = "主板" });
        new Repository<MesItems>().Insert(new MesItems { ItemNo = "XJT-P2", ItemName = "外壳" });
        new Repository<Womdaa>().Insert(new Womdaa { Daa001 = "XJT-WO-1", Daa002 = "XJT-P1", Daa020 = "XJT-LINE" });
        new Repository<Womdaa>().Insert(new Womdaa { Daa001 = "XJT-WO-2", Daa002 = "XJT-P1", Daa020 = "XJT-LINE-2" });
        Assert.Equal(0, (int)Post("getAll", new { modify1Flag = 1 })["status"]);
        Assert.Contains("XJT-LINE", List("getLineAll").Select(l => (string)l["fNumber"]));
        // Board items come from work orders whose Daa020 is the line number. P2 has no work order,
        // so only P1 is listed.
        Assert.Equal(["XJT-P1"], List("getBoardItem", new { lineNo = "XJT-LINE" }).Select(i => (string)i["itemNo"]));
        // getItem lists an item's work orders on every line; getDaa001 narrows them to one line as
        // well.
        Assert.Equal(["XJT-WO-1", "XJT-WO-2"], List("getItem", new { daa001 = "XJT-P1" }).Select(w => (string)w["daa001"]));
        Assert.Equal(["XJT-WO-1"], List("getDaa001", new { daa020 = "XJT-LINE", item = "XJT-P1" }).Select(w => (string)w["daa001"]));
    }

    [Fact]
    public void AnUnknownLineHasNoBoardItems() => Assert.Empty(List("getBoardItem", new { lineNo = "XJT-NO-LINE" }));

    [Fact]
    public void ItemsToCheckComeFromTheStandardAndAreSavedWithTheBill()
    {
        new Repository<MesQaStandard>().Insert(new MesQaStandard { ItemNo = "XJT-STD", CheckItem = "焊点", SampleRate = 5 });
        // With SampleRate 5 in the standard and workQty 30, the generated item's sample quantity
        // comes out as 2.
        var items = List("setJYItem", new { itemNo = "XJT-STD", workQty = 30 });
        Assert.Equal(2, (int)List("saveItem", new { releaseNo = "XJT-ITEMS", itemNo = "XJT-STD", items }));
        var gid = Gid("XJT-ITEMS");
        var saved = List("getJYItem", new { pid = gid }).Single();
        Assert.Equal(("焊点", 2m), ((string)saved["checkItem"], (decimal)saved["sampleQty"]));
        saved["standard"] = "无虚焊";
        // Passing gid with an item that keeps its id updates that item rather than adding one.
        List("saveItem", new { gid, releaseNo = "XJT-ITEMS", items = new[] { saved } });
        // getJYItem can narrow by item id as well as by pid.
        Assert.Equal("无虚焊", (string)List("getJYItem", new { pid = gid, id = (decimal)saved["id"] }).Single()["standard"]);
    }

    [Fact]
    public void ProductDetailsAndRemarksOfABill()
    {
        var (gid, pid) = BillWithItem("XJT-DET");
        // SetQSItemDetail answers the new detail's id.
        var id = (decimal)List("SetQSItemDetail", new { pid, gid, fstand = "OK", fcheckResu = "良好" });
        Assert.Equal(1, (int)List("UpdateQSItemDetail", new { id, fstand = "NG", fcheckResu = "缺件", updateBy = "QA1" }));
        // Remarks are kept at three levels, on the bill by gid, the item by pid and the detail by
        // id. Each one is read back from its own level below.
        Assert.Equal(1, (int)List("saveRemarksGid", new { gid, remarks = "g" }));
        Assert.Equal(1, (int)List("saveRemarksPid", new { pid, remarks = "p" }));
        Assert.Equal(1, (int)List("saveRemarksById", new { id, remarks = "r" }));
        var d = List("getXjDetail02ById", new { id });
        Assert.Equal((pid, gid, "NG", "缺件", "QA1", "r"),
            ((decimal)d["pid"], (decimal)d["gid"], (string)d["fstand"], (string)d["fcheckResu"], (string)d["updateBy"], (string)d["remarks"]));
        Assert.Equal("p", (string)List("getJYItem", new { pid = gid }).Single()["remarks"]);
        Assert.Equal("g", (string)List("getPage", new { releaseNo = "XJT-DET" }).Single()["remarks"]);
        // An id matching no detail updates nothing and answers 0 rather than failing.
        Assert.Equal(0, (int)List("UpdateQSItemDetail", new { id = -1, fstand = "OK" }));
    }

    [Fact]
    public void SaveWorkNoLinksTheWorkOrdersAndAnswersThem()
    {
        new Repository<Womdaa>().Insert(new Womdaa { Daa001 = "XJT-WO-9", Daa002 = "XJT-P9", Daa008 = 12 });
        List("save", new { releaseNo = "XJT-WORK" });
        var gid = Gid("XJT-WORK");
        // SaveWorkNo links the work order to the bill and answers the linked orders, with quantity
        // Daa008 read from the work order table.
        Assert.Equal(12m, (decimal)List("SaveWorkNo", new { worknos = new[] { new { gid, daa001 = "XJT-WO-9" } } }).Single()["daa008"]);
        Assert.Equal("XJT-WO-9", (string)List("getQSWorkno", new { pid = gid }).Single()["daa001"]);
    }

    [Fact]
    public void RemoveXJDeletesTheBillWithItsItemsDetailsAndWorkOrders()
    {
        var (gid, pid) = BillWithItem("XJT-DEL");
        var id = (decimal)List("SetQSItemDetail", new { pid, gid, fstand = "OK" });
        List("SaveWorkNo", new { worknos = new[] { new { gid, daa001 = "XJT-WO-8" } } });
        // removeXJ answers true for an existing bill and deletes its items, details and work-order
        // links with it. A second call finds nothing and answers false.
        Assert.True((bool)List("removeXJ", new { id = gid }));
        Assert.Empty(List("getPage", new { releaseNo = "XJT-DEL" }));
        Assert.Empty(List("getJYItem", new { pid = gid }));
        // A missing detail comes back as a null token, not an empty list.
        Assert.Equal(JTokenType.Null, List("getXjDetail02ById", new { id }).Type);
        Assert.Empty(List("getQSWorkno", new { pid = gid }));
        Assert.False((bool)List("removeXJ", new { id = gid }));
    }

    [Fact]
    public void ProductFilesComeFromTheFtpServer()
    {
        Assert.Equal(["patrol.txt"], List("ftpList", new { itemno = "XJT-FTP-1" }).Select(f => (string)f));
        // download answers a URL that the test client can fetch directly to read the file's
        // content.
        var url = (string)Post("download", new { itemno = "XJT-FTP-1", fileName = "patrol.txt" })["data"]["url"];
        Assert.Equal("Patrol inspection sheet of XJT-FTP-1\n", app.Client.GetStringAsync(url).Result);
        // An empty item number is refused with a message instead of a file list.
        Assert.Equal("未找到该产品的文件信息", (string)Post("ftpList", new { itemno = "" })["message"]);
    }
}
