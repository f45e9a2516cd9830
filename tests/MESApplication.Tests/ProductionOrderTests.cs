/*
 * Covers the ERP push endpoints for Womcaa and its WomcaaWW route, ProductionOrder with its sub
 * lines, and Dbcka, each answering a bool under data.tbBillList. Save and SaveList upsert by
 * FBillNo alone, so a second push of a bill number overwrites its other fields instead of adding a
 * row. List reads a controller's full GetList, and Dbcka is checked with SQL against the test
 * database file. The CrudSet theory runs the same CRUD actions over four controllers.
 */
using Microsoft.Data.Sqlite;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MESApplication.Tests;

[Collection("app")]
public class ProductionOrderTests(App app)
{
    private JToken List(string ctl) => app.Post($"api/{ctl}/GetList")["data"]["tbBillList"];

    /// <summary>
    /// Womcaa pushes wrap the header in ErpCaa, and FSrcBillType joined with FBillNo names the log
    /// entry, e.g. SRC-MO-T1.
    /// </summary>
    private static object Wom(string type, string no) => new { ErpCaa = new { FBillTypeID = type, FBillNo = no, FSrcBillType = "SRC" } };

    [Fact]
    public void WomcaaPushUpsertsByBillNumberAndLogs()
    {
        Assert.True((bool)app.Post("api/Womcaa/Save", Wom("5101", "MO-T1"))["data"]["tbBillList"]);
        // MO-T1 comes again with type 5102, and the check below shows its single row now carries
        // 5102.
        Assert.True((bool)app.Post("api/Womcaa/SaveList", new[] { Wom("5101", "MO-T2"), Wom("5102", "MO-T1") })["data"]["tbBillList"]);
        Assert.Equal("5102", (string)List("Womcaa").Single(r => (string)r["fBillNo"] == "MO-T1")["fBillTypeID"]);
        Assert.Contains(List("Womcaa"), r => (string)r["fBillNo"] == "MO-T2");
        // Each push is logged in the message center with result 1.
        Assert.Contains(List("MessageCenter"), r => (string)r["pageName"] == "SRC-MO-T1" && (string)r["title"] == "生产订单" && (int)r["result"] == 1);
        // a batch is kept whole or not at all
        Assert.Equal(1, (int)app.Post("api/Womcaa/SaveList", new[] { Wom("5101", "MO-T9"), new { } })["status"]);
        Assert.DoesNotContain(List("Womcaa"), r => (string)r["fBillNo"] == "MO-T9");
    }

    [Fact]
    public void WomcaaDeleteRemovesTheOrderAndAnswersFalseForAnUnknownOne()
    {
        app.Post("api/Womcaa/Save", Wom("5103", "MO-D1"));
        Assert.True((bool)app.Post("api/Womcaa/Delete", new { FBillTypeID = "5103", FBillNo = "MO-D1" })["data"]["tbBillList"]);
        Assert.DoesNotContain(List("Womcaa"), r => (string)r["fBillNo"] == "MO-D1");
        // Deleting the now missing order answers false rather than failing.
        Assert.False((bool)app.Post("api/Womcaa/Delete", new { FBillTypeID = "5103", FBillNo = "MO-D1" })["data"]["tbBillList"]);
    }

    [Fact]
    public void OutsourcedOrdersGoIntoWomcaa()
    {
        // WomcaaWW stores into the Womcaa table. WW-T1 pushed again as WW2 still leaves one row
        // for that bill number.
        Assert.True((bool)app.Post("api/WomcaaWW/Save", Wom("WW", "WW-T1"))["data"]["tbBillList"]);
        Assert.True((bool)app.Post("api/WomcaaWW/SaveList", new[] { Wom("WW", "WW-T2"), Wom("WW2", "WW-T1") })["data"]["tbBillList"]);
        var rows = List("Womcaa").Where(r => ((string)r["fBillNo"]).StartsWith("WW-T")).Select(r => (string)r["fBillTypeID"] + r["fBillNo"]);
        Assert.Equal(new[] { "WW2WW-T1", "WWWW-T2" }, rows);
    }

    [Fact]
    public void ProductionOrderPushUpsertsByBillNumber()
    {
        Assert.True((bool)app.Post("api/ProductionOrder/Save", new { FBillNo = "PO-T1", ImageUrl = "a.png" })["data"]["tbBillList"]);
        Assert.True((bool)app.Post("api/ProductionOrder/SaveList", new[] { new { FBillNo = "PO-T2", ImageUrl = "b.png" }, new { FBillNo = "PO-T1", ImageUrl = "c.png" } })["data"]["tbBillList"]);
        Assert.Equal("c.png", (string)List("ProductionOrder").Single(r => (string)r["fBillNo"] == "PO-T1")["imageUrl"]);
        Assert.Contains(List("ProductionOrder"), r => (string)r["fBillNo"] == "PO-T2");
    }

    [Fact]
    public void GetFileUrlAnswersTheOrderOfTheImageWithItsLines()
    {
        app.Post("api/ProductionOrder/Save", new { FBillNo = "PO-F1", ImageUrl = "/img/po f1.png" });
        var id = (int)List("ProductionOrder").Single(r => (string)r["fBillNo"] == "PO-F1")["id"];
        app.Post("api/ProductionOrderSub/Insert", new { Pid = id });
        // The lookup matches the stored ImageUrl exactly, space included, so the value is escaped
        // for the query string; an unknown url answers a null body.
        var detail = app.Post("api/ProductionOrder/GetFileUrl?imageUrl=" + Uri.EscapeDataString("/img/po f1.png"));
        Assert.Equal("PO-F1", (string)detail["order"]["fBillNo"]);
        Assert.Equal(id, (int)detail["lines"].Single()["pid"]);
        Assert.Null(app.Post("api/ProductionOrder/GetFileUrl?imageUrl=none.png"));
    }

    [Fact]
    public void DbckaPushUpsertsByBillNumber()
    {
        Assert.True((bool)app.Post("api/Dbcka/Save", new { FBillNo = "DB-T1" })["data"]["tbBillList"]);
        Assert.True((bool)app.Post("api/Dbcka/SaveList", new[] { new { FBillNo = "DB-T2" }, new { FBillNo = "DB-T1" } })["data"]["tbBillList"]);
        using var db = new SqliteConnection("Data Source=" + App.DbFile);
        db.Open();
        var cmd = db.CreateCommand();
        // group_concat over the sorted rows yields exactly DB-T1,DB-T2, which proves DB-T1 was
        // stored only once.
        cmd.CommandText = "SELECT group_concat(FBillNo) FROM (SELECT FBillNo FROM Dbcka WHERE FBillNo LIKE 'DB-T%' ORDER BY FBillNo)";
        Assert.Equal("DB-T1,DB-T2", cmd.ExecuteScalar());
    }

    [Theory]
    [InlineData("Womcaa", "fBillNo", "CRUD-C1", "CRUD-C2")]
    [InlineData("WomcaaWW", "fBillNo", "CRUD-W1", "CRUD-W2")]
    [InlineData("ProductionOrder", "fBillNo", "CRUD-P1", "CRUD-P2")]
    [InlineData("ProductionOrderSub", "pid", "9101", "9102")]
    public void CrudSet(string ctl, string field, string before, string after)
    {
        // The field name differs per controller, so request bodies are JObjects keyed by it.
        JToken Call(string action, object body = null) => app.Post($"api/{ctl}/{action}", body)["data"]["tbBillList"];
        Assert.True((bool)Call("Insert", new JObject { [field] = before }));
        var id = (int)Call("InsertReturnIdentity", new JObject { [field] = before });
        Assert.True((bool)Call("Update", new JObject { ["id"] = id, [field] = after }));
        Assert.Equal(after, (string)Call($"GetById?id={id}")[field]);
        // Two rows hold either value: the plain Insert keeps before, and the identity row now has
        // after.
        Assert.Equal(2, List(ctl).Count(r => (string)r[field] == before || (string)r[field] == after));
        Assert.True((bool)Call("DeleteByIds", new[] { id }));
        Assert.Equal(JTokenType.Null, Call($"GetById?id={id}").Type);
    }
}
