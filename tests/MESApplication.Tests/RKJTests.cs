/*
 * Exercises the RKJ inspection endpoints. A bill saved by saveItem or save answers its gid, its
 * check items hang off it with their ids used as pid, and SetQSItemDetail records one result per
 * item and serial number. getItems reads the items plus a per-serial summary, getXjDetail02ById
 * reads the whole bill, and submitRKJResult judges the bill and reports it onward. Lines, work
 * orders and QA standards are seeded through the repository, and rows carry an RKJT prefix.
 */
using MES.Service.Modes;
using MES.Service.service;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MESApplication.Tests;

[Collection("app")]
public class RKJTests(App app)
{
    private JToken Post(string action, object body) => app.Post("api/RKJ/" + action, body);

    private JToken List(string action, object body) => Post(action, body)["data"]["tbBillList"];

    /// <summary>
    /// Every bill from NewBill shares line RKJT-L1, work order RKJT-WO-1 and quantity 200, so tests
    /// vary only the number and the items.
    /// </summary>
    private decimal NewBill(string releaseNo, object[] items = null) =>
        (decimal)List("saveItem", new { releaseNo, lineNo = "RKJT-L1", daa001 = "RKJT-WO-1", itemNo = "RKJT-ITEM", quantity = 200, state = "检验中", items });

    [Fact]
    public void NextNumberFollowsTheHighestIssued()
    {
        var head = "RKJ" + DateTime.Now.ToString("yyyyMMdd");
        NewBill(head + "0417");
        // The proposal is the highest number issued today plus one, so ...0417 gives ...0418.
        Assert.Equal(head + "0418", (string)List("getMaxReleaseNo", new { }));
    }

    [Fact]
    public void LinesAndTheirWorkOrders()
    {
        new Repository<MesLine>().Insert(new MesLine { FNumber = "RKJT-L1", FName = "RKJ line" });
        new Repository<Womdaa>().Insert(new Womdaa { Daa001 = "RKJT-WO-1", Daa002 = "RKJT-ITEM", Daa020 = "RKJT-L1" });
        new Repository<Womdaa>().Insert(new Womdaa { Daa001 = "RKJT-WO-2", Daa020 = "RKJT-L2" });
        Assert.Contains("RKJT-L1", List("getLineAll", new { }).Select(l => (string)l["fNumber"]));
        // Work orders are filtered by line through Daa020, so RKJT-WO-2 on RKJT-L2 is left out.
        Assert.Equal(["RKJT-WO-1"], List("getDaa001", new { lineNo = "RKJT-L1" }).Select(w => (string)w["daa001"]));
    }

    [Fact]
    public void SetJYItemTakesTheSamplesForTheLotQuantity()
    {
        new Repository<MesQaStandard>().Insert(new MesQaStandard { ItemNo = "RKJT-STD", CheckItem = "包装", SampleRate = 5 });
        // quantity arrives as text. With SampleRate 5, a lot of 130 gives 130 × 5% = 6.5, which is
        // answered as 7.
        var item = List("setJYItem", new { itemNo = "RKJT-STD", quantity = "130" }).Single();
        Assert.Equal(("包装", 7m), ((string)item["checkItem"], (decimal)item["sampleQty"]));
    }

    [Fact]
    public void SavedBillsArePagedAndReadBack()
    {
        var gid = (decimal)List("save", new { releaseNo = "RKJT-PAGE-1", state = "检验中" });
        NewBill("RKJT-PAGE-2", [new { checkItem = "外观" }]);
        // save with an existing gid updates that bill and answers the same gid.
        Assert.Equal(gid, (decimal)List("save", new { gid, releaseNo = "RKJT-PAGE-1", state = "合格" }));
        Assert.Equal(["RKJT-PAGE-1"], List("getPage", new { releaseNo = "RKJT-PAGE", state = "合格", date = DateTime.Today }).Select(r => (string)r["releaseNo"]));
        // With limit 1 and no other filter, the page holds RKJT-PAGE-2, the bill saved last.
        var bill = List("getPage", new { releaseNo = "RKJT-PAGE", limit = 1 }).Single();
        var dto = List("getXjDetail02ById", new { id = bill["id"] });
        Assert.Equal(("RKJT-PAGE-2", "RKJT-WO-1", "外观"), ((string)dto["releaseNo"], (string)dto["daa001"], (string)dto["items"].Single()["checkItem"]));
    }

    [Fact]
    public void ItemsSnResultsAndRemarksOfABill()
    {
        var gid = NewBill("RKJT-RES", [new { checkItem = "外观" }, new { checkItem = "功能" }]);
        var items = List("getItems", new { pid = gid })["items"];
        decimal pid = (decimal)items[0]["id"], pid2 = (decimal)items[1]["id"];
        var id = (decimal)List("SetQSItemDetail", new { pid, gid, sn = "SN-A", fstand = "合格" });
        List("SetQSItemDetail", new { pid = pid2, gid, sn = "SN-A", fstand = "合格" });
        List("SetQSItemDetail", new { pid = pid2, gid, sn = "SN-B", fstand = "合格" });
        Assert.Equal(1, (int)List("UpdateQSItemDetail", new { id, fstand = "让步", fcheckResu = "轻微划痕" }));
        var sns = List("getItems", new { pid = gid })["sns"];
        // The serial summary combines results across items. SN-A has 合格 on one item and 让步 on the
        // other, and it shows 让步.
        Assert.Equal(["SN-A:让步", "SN-B:合格"], sns.Select(s => s["sn"] + ":" + s["fstand"]));
        // Passing id limits the summary to that item, where both serials are 合格; the rows are
        // sorted because their order is not asserted.
        Assert.Equal(["SN-B:合格", "SN-A:合格"], List("getItems", new { pid = gid, id = pid2 })["sns"].Select(s => s["sn"] + ":" + s["fstand"]).OrderDescending());
        // saveRemarksGid also stores diceContainerNo on the bill.
        List("saveRemarksGid", new { gid, remarks = "g", diceContainerNo = "BOX-7" });
        List("saveRemarksPid", new { pid, remarks = "p" });
        List("saveRemarksById", new { id, remarks = "r" });
        var dto = List("getXjDetail02ById", new { id = gid });
        Assert.Equal(("g", "BOX-7", "p"), ((string)dto["remarks"], (string)dto["diceContainerNo"], (string)dto["items"][0]["remarks"]));
        Assert.Equal(("轻微划痕", "r"), ((string)dto["details"][0]["fcheckResu"], (string)dto["details"][0]["remarks"]));
    }

    [Fact]
    public void RemoveXJDeletesTheBillWithItsItemsAndResults()
    {
        var gid = NewBill("RKJT-DEL", [new { checkItem = "外观" }]);
        var pid = (decimal)List("getItems", new { pid = gid })["items"][0]["id"];
        List("SetQSItemDetail", new { pid, gid, sn = "SN-D", fstand = "合格" });
        // removeXJ answers true and also deletes the bill's items and results.
        Assert.True((bool)List("removeXJ", new { id = gid }));
        Assert.Empty(new Repository<QsItemOqcItemDetail>().GetList(d => d.Gid == gid));
        Assert.Empty(List("getItems", new { pid = gid })["items"]);
        Assert.Equal(JTokenType.Null, List("getXjDetail02ById", new { id = gid }).Type);
    }

    [Fact]
    public void SubmitJudgesTheBillFromItsSnsAndReportsToTheErp()
    {
        // Saves a one-item bill and records one result per judgement on serials SN-0, SN-1 and so
        // on. It then submits the bill and returns the state the submit left on it.
        string Submit(string releaseNo, params string[] judgements)
        {
            var gid = NewBill(releaseNo, [new { checkItem = "外观" }]);
            var pid = (decimal)List("getItems", new { pid = gid })["items"][0]["id"];
            for (var i = 0; i < judgements.Length; i++) List("SetQSItemDetail", new { pid, gid, sn = "SN-" + i, fstand = judgements[i] });
            Assert.Equal("提交成功", (string)Post("submitRKJResult", new { gid, userNo = "SQM" })["message"]);
            return (string)List("getXjDetail02ById", new { id = gid })["state"];
        }
        // All 合格 gives 合格, and any 让步 without a 不合格 gives 让步. Any 不合格 gives 不合格 whatever the other
        // results are.
        Assert.Equal("合格", Submit("RKJT-SUB-1", "合格", "合格"));
        Assert.Equal("让步", Submit("RKJT-SUB-2", "合格", "让步"));
        Assert.Equal("不合格", Submit("RKJT-SUB-3", "让步", "不合格", "合格"));
        // The ERP report is found among the message center's push-failed entries for
        // QS_ITEM_OQC_REQ. Its url is the ErpUrl setting plus RKJ, and its creator is the
        // submitting userNo.
        var report = app.Post("api/MessageCenter/getPushFailed", new { TableName = "QS_ITEM_OQC_REQ" })["data"]["tbBillList"]
            .Single(r => ((string)r["data"]).Contains("RKJT-SUB-2"));
        Assert.Equal((MES.Service.util.AppSettings.Get("ErpUrl") + "RKJ", "让步", "SQM"), ((string)report["url"], (string)JObject.Parse((string)report["data"])["Result"], (string)report["createBy"]));
    }

    [Fact]
    public void SubmittingAnUnknownBillFails()
    {
        // An unknown gid answers status 1, with the gid in the message.
        var answer = Post("submitRKJResult", new { gid = 987654321, userNo = "SQM" });
        Assert.Equal((1, "入库检单不存在: 987654321"), ((int)answer["status"], (string)answer["message"]));
    }
}
