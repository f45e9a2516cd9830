/*
 * Drives the sales-document controllers over HTTP through the shared app fixture and reads stored
 * rows back by listing each controller. Each theory row gives a controller, the DTO's header
 * member (null when the fields sit at top level), and the names of its bill-type and bill-number
 * fields, which Doc uses to build the pushed JSON. Tests push with Save and SaveList, withdraw
 * with Delete and check through GetList. Bill numbers start with the controller name so that each
 * case finds only its own rows.
 */
using Newtonsoft.Json.Linq;
using Xunit;

namespace MESApplication.Tests;

/// <summary>The ERP's sales documents: sales orders, delivery and return notices, other outbound orders.</summary>
[Collection("app")]
public class SalesDocumentsTests(App app)
{
    /// <summary>
    /// Every call is a POST under api/ and returns data.tbBillList, which holds a bool for writes,
    /// a list for GetList, and an object or null for GetById.
    /// </summary>
    private JToken Call(string route, object body = null) => app.Post("api/" + route, body)["data"]["tbBillList"];

    /// <summary>
    /// Filters a controller's full GetList by comparing string forms, so an int id such as 42
    /// matches a pid stored as 42 whatever its JSON type.
    /// </summary>
    private JToken[] Rows(string ctl, string field, object value) =>
        Call(ctl + "/GetList").Where(r => r[field].ToString() == value.ToString()).ToArray();

    /// <summary>A pushed document (under the header member where the DTO has one); the note goes to whichever of remark/fNote the entity has.</summary>
    private static JObject Doc(string header, string type, string no, string number, string note = null)
    {
        // Both note keys carry the same value so one builder serves entities with either property;
        // the type is always I5, which the Delete calls below match.
        var fields = new JObject { [type] = "I5", [no] = number, ["remark"] = note, ["fNote"] = note };
        // With a null header, as for SalesDeliveryNotice, the fields are the whole body; otherwise
        // they are nested, e.g. { ErpOrder: { fBillTypeID: "I5", ... } }.
        return header == null ? fields : new JObject { [header] = fields };
    }

    public static TheoryData<string, string, string, string> Pushed => new()
    {
        { "MesSalesOrder", "ErpOrder", "fBillTypeID", "fBillNo" },
        { "MesOutware", "ErpOutWares", "outType", "outNo" },
        { "MesReturnware", "ErpReturnWares", "returnType", "returnNo" },
        { "SalesDeliveryNotice", null, "fBillTypeID", "fBillNo" },
        { "ErpQTCK", null, "fBillTypeID", "fBillNo" },
    };

    /// <summary>
    /// Only the three controllers whose DTO has a header member are used for Delete.
    /// </summary>
    public static TheoryData<string, string, string, string> Withdrawn => new()
    {
        { "MesSalesOrder", "ErpOrder", "fBillTypeID", "fBillNo" },
        { "MesOutware", "ErpOutWares", "outType", "outNo" },
        { "MesReturnware", "ErpReturnWares", "returnType", "returnNo" },
    };

    [Theory, MemberData(nameof(Pushed))]
    public void ErpPushesOneOrABatch(string ctl, string header, string type, string no)
    {
        Assert.True((bool)Call(ctl + "/Save", Doc(header, type, no, ctl + "-P1")));
        Assert.True((bool)Call(ctl + "/SaveList", new[] { Doc(header, type, no, ctl + "-P2"), Doc(header, type, no, ctl + "-P3") }));
        // Expects exactly 3 rows: P1 from Save plus P2 and P3 from SaveList.
        Assert.Equal(3, Call(ctl + "/GetList").Count(r => ((string)r[no]).StartsWith(ctl + "-P")));
        // Last picks the newest message-center log entry for this controller's SaveList, and its
        // result must be 1.
        var log = Call("MessageCenter/GetList").Last(r => (string)r["url"] == $"http://localhost:10054/api/{ctl}/SaveList");
        Assert.Equal(1, (int)log["result"]);
    }

    [Theory, MemberData(nameof(Pushed))]
    public void RePushUpdatesTheDocument(string ctl, string header, string type, string no)
    {
        Call(ctl + "/Save", Doc(header, type, no, ctl + "-R", "first"));
        // The same number pushed twice, first with Save and then with SaveList, must leave one row
        // with the second note, so a re-push updates rather than inserts.
        Call(ctl + "/SaveList", new[] { Doc(header, type, no, ctl + "-R", "second") });
        var row = Assert.Single(Rows(ctl, no, ctl + "-R"));
        // Reads remark first and falls back to fNote when the entity has no remark.
        Assert.Equal("second", (string)(row["remark"] ?? row["fNote"]));
    }

    [Fact]
    public void ABatchWithABadDocumentStoresNone()
    {
        // Status 1 marks failure; the empty second document fails the whole batch, and the next
        // line shows the valid first one was not stored either.
        Assert.Equal(1, (int)app.Post("api/MesSalesOrder/SaveList", new[] { Doc("ErpOrder", "fBillTypeID", "fBillNo", "I5-BAD"), new JObject() })["status"]);
        Assert.Empty(Rows("MesSalesOrder", "fBillNo", "I5-BAD"));
    }

    [Theory, MemberData(nameof(Withdrawn))]
    public void ErpWithdrawsADocument(string ctl, string header, string type, string no)
    {
        Call(ctl + "/Save", Doc(header, type, no, ctl + "-D"));
        // Delete is keyed by FBillTypeID and FBillNo whatever the controller's own field names
        // are.
        Assert.True((bool)Call(ctl + "/Delete", new { FBillTypeID = "I5", FBillNo = ctl + "-D" }));
        Assert.Empty(Rows(ctl, no, ctl + "-D"));
    }

    [Theory, MemberData(nameof(Withdrawn))]
    public void WithdrawingAnUnknownDocumentAnswersFalse(string ctl, string header, string type, string no)
    {
        Call(ctl + "/Save", Doc(header, type, no, ctl + "-U"));
        // A type other than the stored I5 makes Delete answer false and leaves the row in place.
        Assert.False((bool)Call(ctl + "/Delete", new { FBillTypeID = "OTHER", FBillNo = ctl + "-U" }));
        Assert.Single(Rows(ctl, no, ctl + "-U"));
    }

    [Fact]
    public void ReturnNoticeLinesAreReplacedAndWithdrawnWithIt()
    {
        // Builds a return notice with one detail line per item, each with quantity 2.
        object Return(params string[] items) => new
        {
            ErpReturnWares = new { ReturnType = "I5", ReturnNo = "I5-LINES" },
            ErpReturnDetails = items.Select(i => new { ItemNo = i, Qty = 2 })
        };
        Call("MesReturnware/Save", Return("I5-A", "I5-B"));
        // The second save of the same notice replaces its lines, so only I5-C remains under the
        // notice's id.
        Call("MesReturnware/Save", Return("I5-C"));
        var id = (int)Rows("MesReturnware", "returnNo", "I5-LINES")[0]["id"];
        Assert.Equal(new[] { "I5-C" }, Rows("SalesReturnDetail", "pid", id).Select(r => (string)r["itemNo"]));
        // Deleting the notice must remove its detail lines too.
        Call("MesReturnware/Delete", new { FBillTypeID = "I5", FBillNo = "I5-LINES" });
        Assert.Empty(Rows("SalesReturnDetail", "pid", id));
    }

    [Fact]
    public void DeliveryNoticeLinesAreStoredWithIt()
    {
        // Delivery-notice lines travel in Details and are stored as child rows whose pid is the
        // notice's id.
        Call("SalesDeliveryNotice/SaveList", new[] { new { FBillTypeID = "I5", FBillNo = "I5-LINES", Details = new[] { new { FMaterialNo = "I5-M", FQty = 4 } } } });
        var id = (int)Rows("SalesDeliveryNotice", "fBillNo", "I5-LINES")[0]["id"];
        Assert.Equal(4, (decimal)Assert.Single(Rows("SalesDeliveryNoticeDetail", "pid", id))["fQty"]);
    }

    [Theory]
    [InlineData("MesSalesOrder", "fBillNo")]
    [InlineData("MesOutware", "outNo")]
    [InlineData("MesReturnware", "returnNo")]
    [InlineData("SalesDeliveryNotice", "fBillNo")]
    [InlineData("SalesDeliveryNoticeDetail", "fMaterialNo")]
    [InlineData("SalesReturnDetail", "itemNo")]
    [InlineData("ErpQTCK", "fBillNo")]
    public void CrudSet(string ctl, string field)
    {
        Assert.True((bool)Call(ctl + "/Insert", new JObject { [field] = "I5-CRUD-1" }));
        // InsertReturnIdentity answers the new row's id, which the update, read and delete below
        // use.
        var id = (int)Call(ctl + "/InsertReturnIdentity", new JObject { [field] = "I5-CRUD-2" });
        Assert.True((bool)Call(ctl + "/Update", new JObject { ["id"] = id, [field] = "I5-CRUD-3" }));
        Assert.Equal("I5-CRUD-3", (string)Call($"{ctl}/GetById?id={id}")[field]);
        // The row from the plain Insert is still listed, once, after the other row is updated.
        Assert.Single(Rows(ctl, field, "I5-CRUD-1"));
        Assert.True((bool)Call(ctl + "/DeleteByIds", new[] { id }));
        // After DeleteByIds, GetById answers a JSON null.
        Assert.Equal(JTokenType.Null, Call($"{ctl}/GetById?id={id}").Type);
    }
}
