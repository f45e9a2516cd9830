/*
 * Exercises the THJ controller end to end: a bill is created with saveItem, inspection items are
 * attached inline or from the QA standard table, results and remarks are recorded per item, and
 * submitTHJResult or submitTHJResultByProcedure closes the bill. List reads data.tbBillList, while
 * Post keeps the whole response so status and message can be checked. Ids come back as decimals
 * and are sent back as gid for a bill and pid for an item, so calls run bill first, then items,
 * then results, then submit.
 */
using MES.Service.Modes;
using MES.Service.service;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MESApplication.Tests;

/// <summary>Returned-goods inspection (THJ): bills for the ERP's return notices, their items, results and submission.</summary>
[Collection("app")]
public class THJTests(App app)
{
    private JToken Post(string action, object body = null) => app.Post("api/THJ/" + action, body);

    private JToken List(string action, object body = null) => Post(action, body)["data"]["tbBillList"];

    /// <summary>
    /// Creates a bill in state 检验中 with quantity 50 and any inline items, and returns its id; the
    /// return number is the release number plus -R.
    /// </summary>
    private decimal NewBill(string releaseNo, string itemNo = "THJT-ITEM", object[] items = null) =>
        (decimal)List("saveItem", new { releaseNo, returnType = "THJT", returnNo = releaseNo + "-R", itemNo, quantity = 50, state = "检验中", items });

    /// <summary>
    /// Returns the id of the bill's first inspection item.
    /// </summary>
    private decimal ItemOf(decimal gid) => (decimal)List("getQSItems", new { pid = gid }).First()["id"];

    [Fact]
    public void NextNumberFollowsTheHighestIssuedAndTheConnectionAnswers()
    {
        // Release numbers are THJ, today's date as yyyyMMdd, and a four-digit sequence.
        var head = "THJ" + DateTime.Now.ToString("yyyyMMdd");
        NewBill(head + "0733");
        // After sequence 0733 is issued the next is 0734, so the number follows the highest one
        // issued for today.
        Assert.Equal(head + "0734", (string)List("getMaxReleaseNo"));
        Assert.Equal("连接正常", (string)Post("testConnection")["message"]);
    }

    [Fact]
    public void SaveItemChangesTheBillAndGetPageFilters()
    {
        var gid = NewBill("THJT-PAGE-1");
        NewBill("THJT-PAGE-2");
        // Passing gid makes saveItem update that bill and return the same id, here changing its
        // return number and state.
        Assert.Equal(gid, (decimal)List("saveItem", new { gid, releaseNo = "THJT-PAGE-1", returnNo = "THJT-RET-9", state = "待判" }));
        // Filters combine: the release-number fragment THJT-PAGE, state 待判 and today's date leave
        // only the edited bill.
        Assert.Equal(["THJT-PAGE-1"], List("getPage", new { releaseNo = "THJT-PAGE", state = "待判", date = DateTime.Today }).Select(b => (string)b["releaseNo"]));
        Assert.Equal(gid, (decimal)List("getPage", new { returnNo = "THJT-RET-9" }).Single()["id"]);
        // With limit 1 and no state filter only THJT-PAGE-2, the later of the two bills, comes
        // back.
        Assert.Equal("THJT-PAGE-2", (string)List("getPage", new { releaseNo = "THJT-PAGE", limit = 1 }).Single()["releaseNo"]);
    }

    [Fact]
    public void ReturnNoticesFromTheErpAndTheirLinesOnABill()
    {
        // The notice is pushed through the MesReturnware route, and getReturnOrders and
        // getReturnwareInfo then read it.
        app.Post("api/MesReturnware/Save", new { ErpReturnWares = new { ReturnType = "THJT", ReturnNo = "THJT-RN-1", CustomerName = "C" },
            ErpReturnDetails = new[] { new { ItemNo = "THJT-A", Qty = 3 }, new { ItemNo = "THJT-B", Qty = 4 } } });
        Assert.Contains(List("getReturnOrders"), r => (string)r["returnNo"] == "THJT-RN-1");
        var lines = List("getReturnwareInfo", new { returnType = "THJT", returnNo = "THJT-RN-1" });
        Assert.Equal(["THJT-A", "THJT-B"], lines.Select(l => (string)l["itemNo"]));
        // An unknown return number yields an empty list rather than an error.
        Assert.Empty(List("getReturnwareInfo", new { returnType = "THJT", returnNo = "THJT-RN-0" }));
        var gid = NewBill("THJT-RET");
        // Copies the notice's lines onto the bill; the returned rows carry the new ids used below.
        var saved = List("SaveReturnDetails", new { returnDetails = lines.Select(l => new { gid, itemNo = l["itemNo"], qty = l["qty"] }) });
        // Sending an existing id updates that line in place: THJT-B goes from 4 to 2 while THJT-A
        // keeps 3.
        List("SaveReturnDetails", new { returnDetails = new[] { new { id = saved[1]["id"], gid, itemNo = "THJT-B", qty = 2 } } });
        // pid is sent as a string here, while getQSItems takes it as a number.
        var recorded = List("getReturnDetails", new { pid = gid.ToString() });
        Assert.Equal([("THJT-A", 3m), ("THJT-B", 2m)], recorded.Select(l => ((string)l["itemNo"], (decimal)l["qty"])));
    }

    [Fact]
    public void ItemsComeFromTheStandardAndAreSaved()
    {
        var standard = new Repository<MesQaStandard>();
        standard.Insert(new MesQaStandard { ItemNo = "THJT-STD", CheckItem = "外观", SampleQty = 5 });
        standard.Insert(new MesQaStandard { ItemNo = "THJT-STD", CheckItem = "功能", SampleRate = 10 });
        var gid = NewBill("THJT-ITEMS", "THJT-STD");
        var items = List("setInspectItem", new { gid = gid.ToString(), updateBy = "Q1" });
        // Both items get sample quantity 5: 外观 from its SampleQty of 5, and 功能 from SampleRate 10
        // on the bill quantity 50, i.e. 50 × 10 / 100 = 5; each takes the updateBy sent.
        Assert.Equal([("外观", 5m, "Q1"), ("功能", 5m, "Q1")], items.Select(i => ((string)i["checkItem"], (decimal)i["sampleQty"], (string)i["updateBy"])));
        // Calling setInspectItem again still gives two items, so the standard is not applied
        // twice.
        Assert.Equal(2, List("setInspectItem", new { gid = gid.ToString() }).Count());
        var pid = (decimal)items[0]["id"];
        // saveInspectItem takes the items as a JSON string; an entry with an id updates that item
        // and one without adds a new item.
        var json = JsonConvert.SerializeObject(new object[] { new { id = pid, checkItem = "外观", sampleQty = 8 }, new { checkItem = "包装" } });
        List("saveInspectItem", new { gid = gid.ToString(), items = json, userNo = "Q2" });
        // Giving both pid and id narrows getQSItems to one item.
        Assert.Equal(8m, (decimal)List("getQSItems", new { pid = gid, id = pid }).Single()["sampleQty"]);
        Assert.Equal(["外观", "功能", "包装"], List("getQSItems", new { pid = gid }).Select(i => (string)i["checkItem"]));
        // The added item carries the save's userNo as updateBy.
        Assert.Equal("Q2", (string)List("getQSItems", new { pid = gid }).Last()["updateBy"]);
    }

    [Fact]
    public void ResultsAndRemarks()
    {
        var gid = NewBill("THJT-RES", items: [new { checkItem = "外观" }]);
        var pid = ItemOf(gid);
        // SetQSItemDetail creates count result rows for the item, here 3, and answers that count.
        Assert.Equal(3, (int)List("SetQSItemDetail", new { pid, gid, fstand = "合格", fcheckResu = "无损", updateBy = "Q1", count = 3 }));
        // Takes the second of the three result rows.
        var id = (decimal)List("getThjDetail02ById", new { id = pid })[1]["id"];
        // Updating a result row answers the number of rows changed.
        Assert.Equal(1, (int)List("UpdateQSItemDetail", new { id, pid, gid, fstand = "不合格", fcheckResu = "破损", updateBy = "Q2" }));
        // With a gid that does not own the row nothing changes and 0 is answered.
        Assert.Equal(0, (int)List("UpdateQSItemDetail", new { id, pid, gid = gid + 1000, fstand = "合格" }));
        Assert.Equal(["合格", "不合格", "合格"], List("getThjDetail02ById", new { id = pid }).Select(d => (string)d["fstand"]));
        // Remarks go on an item by pid or on the bill by gid; each call reports one row changed.
        Assert.Equal(1, (int)List("saveRemarksPid", new { pid, remarks = "p" }));
        Assert.Equal(1, (int)List("saveRemarksGid", new { gid, remarks = "g" }));
        Assert.Equal("p", (string)List("getQSItems", new { pid = gid }).Single()["remarks"]);
        Assert.Equal("g", (string)List("getPage", new { releaseNo = "THJT-RES" }).Single()["remarks"]);
    }

    [Fact]
    public void SubmitJudgesTheBillFromItsResultsOnce()
    {
        var gid = NewBill("THJT-SUB", items: [new { checkItem = "外观" }]);
        // One 合格 and one 不合格 result go on the same item, and the single failing result is enough
        // for the bill to be judged 不合格 below.
        List("SetQSItemDetail", new { pid = ItemOf(gid), gid, fstand = "合格", count = 1 });
        List("SetQSItemDetail", new { pid = ItemOf(gid), gid, fstand = "不合格", count = 1 });
        Assert.Equal("提交成功", (string)Post("submitTHJResult", new { gid, userNo = "Q9" })["message"]);
        var bill = List("getPage", new { releaseNo = "THJT-SUB" }).Single();
        Assert.Equal(("不合格", "Q9"), ((string)bill["state"], (string)bill["submitBy"]));
        // Submitting also stamps submitBy and submitDate.
        Assert.NotNull((DateTime?)bill["submitDate"]);
        var again = Post("submitTHJResult", new { gid, userNo = "Q9" });
        // A second submit of the same bill fails with status 1.
        Assert.Equal((1, "提交失败"), ((int)again["status"], (string)again["message"]));
        // An unknown gid fails the same way.
        Assert.Equal(1, (int)Post("submitTHJResult", new { gid = gid + 1000, userNo = "Q9" })["status"]);
    }

    [Fact]
    public void SubmitByReleaseNumberOnceAndNotAnUnknownOne()
    {
        NewBill("THJT-PROC");
        var done = Post("submitTHJResultByProcedure", new { releaseNo = "THJT-PROC", userNo = "Q8" });
        Assert.Equal((0, "提交成功"), ((int)done["status"], (string)done["message"]));
        // A bill with no results at all is judged 合格 by this route.
        Assert.Equal("合格", (string)List("getPage", new { releaseNo = "THJT-PROC" }).Single()["state"]);
        var again = Post("submitTHJResultByProcedure", new { releaseNo = "THJT-PROC", userNo = "Q8" });
        Assert.Equal((1, "检验单已提交"), ((int)again["status"], (string)again["message"]));
        var unknown = Post("submitTHJResultByProcedure", new { releaseNo = "THJT-NONE", userNo = "Q8" });
        Assert.Equal((1, "检验单不存在"), ((int)unknown["status"], (string)unknown["message"]));
    }
}
