/*
 * Checks the five master-data controllers against one shared template: single and batch pushes
 * from the ERP, a re-push of a code updating its existing row, the generic CRUD routes, and the
 * message-center log row that each push leaves. Codes are prefixed per test and per controller, so
 * Rows can filter out rows that other tests leave in the shared database.
 */
using Newtonsoft.Json.Linq;
using Xunit;

namespace MESApplication.Tests;

/// <summary>The ERP's master data (employees, departments, lines, workshops, organisations) and the Demo.</summary>
[Collection("app")]
public class BasicDataTests(App app)
{
    /// <summary>
    /// Feeds the theories, so every controller must behave the same way.
    /// </summary>
    public static TheoryData<string> Controllers = new() { "EmployeeInfo", "SysDepartment", "MesLine", "MesWorkShop", "Organize" };

    private static object Unit(string code, string name) => new { FNumber = code, FName = name };

    /// <summary>
    /// Filters the full list by code prefix; the ?? "" keeps a row with no fNumber from throwing in
    /// StartsWith.
    /// </summary>
    private JToken Rows(string ctrl, string code) =>
        new JArray(app.Post($"api/{ctrl}/GetList")["data"]["tbBillList"].Where(r => ((string)r["fNumber"] ?? "").StartsWith(code)));

    [Theory]
    [InlineData("EmployeeInfo", "Employee_Info", ", ")]
    [InlineData("SysDepartment", "SYS_DEPARTMENT", null)]
    [InlineData("MesLine", "MES_LINE", null)]
    [InlineData("MesWorkShop", "MES_WORKSHOP_CENTERS", null)]
    [InlineData("Organize", "Organize", ",")]
    public void ErpPushesOneOrABatch(string ctrl, string table, string separator)
    {
        var code = "I4P" + ctrl;
        Assert.True((bool)app.Post($"api/{ctrl}/Save", Unit(code + "1", "one"))["data"]["tbBillList"]);
        Assert.True((bool)app.Post($"api/{ctrl}/SaveList", new[] { Unit(code + "2", "two"), Unit(code + "3", "three") })["data"]["tbBillList"]);
        Assert.Equal(new[] { "one", "two", "three" }, Rows(ctrl, code).Select(r => (string)r["fName"]));
        // Takes the last log row of the table, which is expected to be the SaveList push made just
        // before.
        var log = app.Post("api/MessageCenter/GetList")["data"]["tbBillList"].Last(r => (string)r["tableName"] == table);
        // The expected URL carries port 10054, so this holds only when MES_TEST_PORT is unset or
        // 10054.
        Assert.Equal($"http://localhost:10054/api/{ctrl}/SaveList", (string)log["url"]);
        Assert.Equal((1, 1), ((int)log["result"], (int)log["dealWith"]));
        // route holds the batch's codes joined by the controller's separator, for example
        // I4POrganize2,I4POrganize3; a null separator means route is expected to be null.
        Assert.Equal(separator == null ? null : code + "2" + separator + code + "3", (string)log["route"]);
    }

    [Theory]
    [MemberData(nameof(Controllers))]
    public void RePushOfACodeUpdatesItsRow(string ctrl)
    {
        var code = "I4R" + ctrl;
        app.Post($"api/{ctrl}/Save", Unit(code, "old"));
        // The id from the first push must survive both later pushes, so a re-push updates the row
        // instead of inserting a new one.
        var id = (int)Rows(ctrl, code).Single()["id"];
        app.Post($"api/{ctrl}/Save", Unit(code, "new"));
        app.Post($"api/{ctrl}/SaveList", new[] { Unit(code, "newer") });
        var row = Rows(ctrl, code).Single();
        Assert.Equal((id, "newer"), ((int)row["id"], (string)row["fName"]));
    }

    [Theory]
    [MemberData(nameof(Controllers))]
    public void CrudSet(string ctrl)
    {
        var code = "I4C" + ctrl;
        Assert.True((bool)app.Post($"api/{ctrl}/Insert", Unit(code + "1", "a"))["data"]["tbBillList"]);
        var id = (int)app.Post($"api/{ctrl}/InsertReturnIdentity", Unit(code + "2", "b"))["data"]["tbBillList"];
        Assert.Equal("b", (string)app.Post($"api/{ctrl}/GetById?id={id}")["data"]["tbBillList"]["fName"]);
        // Update sends the Id, so only that row changes to c, while the code1 row keeps a.
        app.Post($"api/{ctrl}/Update", new { Id = id, FNumber = code + "2", FName = "c" });
        Assert.Equal(new[] { "a", "c" }, Rows(ctrl, code).Select(r => (string)r["fName"]));
        // DeleteByIds receives the id tokens of every matched row as a JSON array.
        app.Post($"api/{ctrl}/DeleteByIds", Rows(ctrl, code).Select(r => r["id"]));
        Assert.Empty(Rows(ctrl, code));
    }

    [Fact]
    public void AFailedBatchKeepsNoneOfItAndIsLoggedAsFailed()
    {
        // The null second element makes the batch fail; status 1 and no I4TL row show that the
        // first element was rolled back too.
        Assert.Equal(1, (int)app.Post("api/MesLine/SaveList", new[] { Unit("I4TL", "x"), null })["status"]);
        Assert.Empty(Rows("MesLine", "I4TL"));
        // Takes the first row, which relies on getPushFailed listing the newest failure first.
        var log = app.Post("api/MessageCenter/getPushFailed", new { TableName = "MES_LINE" })["data"]["tbBillList"].First();
        // (0, 0) means the push failed and has not yet been dealt with.
        Assert.Equal((0, 0), ((int)log["result"], (int)log["dealWith"]));
        Assert.Contains("I4TL", (string)log["data"]);
    }

    [Fact]
    public void DemoSumAddsXAndY() => Assert.Equal(5, (int)app.Post("api/Demo/sum", new { x = 2, y = 3 })["data"]);

    [Fact]
    public void DemoReadsTheEmployeesOfADepartmentAndOneById()
    {
        app.Post("api/EmployeeInfo/SaveList", new[]
        {
            new { fNumber = "I4E1", fName = "a", fDeptNumber = "I4D" }, new { fNumber = "I4E2", fName = "b", fDeptNumber = "I4D" },
            new { fNumber = "I4E3", fName = "c", fDeptNumber = "I4X" }
        });
        // The department filter leaves out I4X's employee.
        var rows = app.Post("api/Demo/getData", new { deptNo = "I4D" })["data"]["tbBillList"];
        Assert.Equal(new[] { "I4E1", "I4E2" }, rows.Select(r => (string)r["fNumber"]));
        var id = (string)rows[1]["id"];
        Assert.Equal("b", (string)app.Post("api/Demo/getItemById", new { id })["data"]["tbBillList"].Single()["fName"]);
    }
}
