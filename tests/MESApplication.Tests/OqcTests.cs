/*
 * Drives the outgoing-quality inspection endpoints through the shared app fixture and seeds QA
 * standards straight through the repository. SaveItem creates a bill and answers its gid. Items,
 * item results, remarks and the final submit then hang off that gid and the item id (pid), and
 * getXjDetail02ById and getPage read the combined state back. Rows carry an OQCT- prefix so
 * filters and counts only see this class's bills in the shared database.
 */
using MES.Service.Modes;
using MES.Service.service;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MESApplication.Tests;

[Collection("app")]
public class OqcTests(App app)
{
    /// <summary>
    /// Every action answers its payload under data, and List goes one level further into
    /// tbBillList, where most actions put their result.
    /// </summary>
    private JToken Post(string action, object body = null) => app.Post("api/MesOqcItemsDetect02/" + action, body)["data"];

    private JToken List(string action, object body = null) => Post(action, body)["tbBillList"];

    [Fact]
    public void SetQSItemsAnswersTheNextNumberAndTheStandardOfTheItem()
    {
        new Repository<MesQaStandard>().Insert(new MesQaStandard { ItemNo = "OQCT-FG", CheckItem = "包装", SampleQty = 3 });
        // The proposed number is the highest number issued today plus one. Saving ...0733 makes
        // SetQSItems answer ...0734, as long as no higher number exists for today.
        var head = "OQC" + DateTime.Now.ToString("yyyyMMdd");
        List("SaveItem", new { releaseNo = head + "0733", items = Array.Empty<object>() });
        var answer = List("SetQSItems", new { itemNo = "OQCT-FG" });
        Assert.Equal(head + "0734", (string)answer["releaseNo"]);
        Assert.Equal(("包装", 3m), ((string)answer["items"].Single()["checkItem"], (decimal)answer["items"].Single()["sampleQty"]));
    }

    [Fact]
    public void ABillWithItsItemsResultsRemarksAndConclusion()
    {
        var gid = (decimal)List("SaveItem", new { releaseNo = "OQCT-BILL", items = new[] { new { checkItem = "外观" }, new { checkItem = "标签" } } });
        var items = Post("GetDetail5", new { gid });
        Assert.Equal(["外观", "标签"], items.Select(i => (string)i["checkItem"]));
        var pid = (decimal)items[0]["id"];
        // Saving again with the same releaseNo and an item that carries its id edits that item in
        // place and answers the same gid.
        Assert.Equal(gid, (decimal)List("SaveItem", new { releaseNo = "OQCT-BILL", items = new[] { new { id = pid, checkItem = "外观2" } } }));
        var id = (decimal)List("SetQSItemDetail", new { pid, gid, fstand = "OK" });
        Assert.Equal(1, (int)List("UpdateQSItemDetail", new { id, fstand = "NG", fcheckResu = "划伤", updateBy = "Q1" }));
        List("saveRemarksGid", new { gid, remarks = "批次B1" });
        List("saveRemarksPid", new { pid, remarks = "p" });
        // The submit stores the conclusion and takes the inspector from updateBy; both come back
        // on the bill as fcheckResu and fcheckBy.
        Assert.Equal(1, (int)List("IqcQaSubmit", new { gid, fcheckResu = "不合格", updateBy = "QA" }));
        var detail = List("getXjDetail02ById", new { id = gid });
        Assert.Equal(("批次B1", "不合格", "QA"), ((string)detail["bill"]["remarks"], (string)detail["bill"]["fcheckResu"], (string)detail["bill"]["fcheckBy"]));
        Assert.Equal(("NG", "划伤"), ((string)detail["details"].Single()["fstand"], (string)detail["details"].Single()["fcheckResu"]));
        var item = Post("GetDetail5", new { gid })[0];
        Assert.Equal(("外观2", "p"), ((string)item["checkItem"], (string)item["remarks"]));
        // getPage answers totalCount and data at the top of its payload rather than under
        // data.tbBillList, so it goes through app.Post directly; its state filter matches the
        // conclusion submitted above.
        var page = app.Post("api/MesOqcItemsDetect02/getPage", new { releaseNo = "OQCT-", state = "不合格", date = DateTime.Today });
        Assert.Equal((1, "OQCT-BILL"), ((int)page["totalCount"], (string)page["data"].Single()["releaseNo"]));
    }

    [Fact]
    public void BoxNumbersCheckedInABill()
    {
        var gid = (decimal)List("SaveItem", new { releaseNo = "OQCT-BOX", items = Array.Empty<object>() });
        // Duplicates inside one submission count once, so three codes store two. A code already on
        // the bill (B2) is not counted again, so the second call adds only B3.
        Assert.Equal(2, (int)Post("ItemBarCodeSubmit", new { gid, barCodes = new[] { "OQCT-B1", "OQCT-B2", "OQCT-B1" } }));
        Assert.Equal(1, (int)Post("ItemBarCodeSubmit", new { gid, barCodes = new[] { "OQCT-B2", "OQCT-B3" } }));
        // startIndex 1 skips the first stored code, leaving B2 and B3 in submission order.
        Assert.Equal(["OQCT-B2", "OQCT-B3"], List("GetItemBarCode", new { id = gid, startIndex = 1 }).Select(b => (string)b["barCode"]));
    }

    [Fact]
    public void CrudSet()
    {
        var id = (decimal)List("InsertReturnIdentity", new { releaseNo = "OQCT-CRUD" });
        Assert.True((bool)List("Update", new { id, releaseNo = "OQCT-CRUD", remarks = "r" }));
        Assert.Equal("r", (string)List($"GetById?id={id}")["remarks"]);
        Assert.True((bool)List("Insert", new { releaseNo = "OQCT-CRUD" }));
        // Two rows match: the identity insert, whose releaseNo Update kept, and the plain Insert.
        Assert.Equal(2, List("GetList").Count(b => (string)b["releaseNo"] == "OQCT-CRUD"));
        Assert.True((bool)List("DeleteByIds", new[] { id }));
        Assert.Equal(JTokenType.Null, List($"GetById?id={id}").Type);
    }
}
