/*
 * Tests the message-center log routes: generic CRUD, listing by parent, the failed-push filter,
 * state resets, and Resend, which replays a logged HTTP call. Log inserts a row and returns its
 * identity, and Row reads a row back by id.
 */
using Newtonsoft.Json.Linq;
using Xunit;

namespace MESApplication.Tests;

[Collection("app")]
public class MessageCenterTests(App app)
{
    private decimal Log(object row) => (decimal)app.Post("api/MessageCenter/InsertReturnIdentity", row)["data"]["tbBillList"];

    private JToken Row(decimal id) => app.Post("api/MessageCenter/GetById", new { id })["data"]["tbBillList"];

    [Fact]
    public void CrudSet()
    {
        Assert.True((bool)app.Post("api/MessageCenter/Insert", new { TableName = "CRUD", Result = 1 })["data"]["tbBillList"]);
        var id = Log(new { TableName = "CRUD", Title = "a" });
        Assert.Equal("a", (string)Row(id)["title"]);
        Assert.True((bool)app.Post("api/MessageCenter/Update", new { Id = id, TableName = "CRUD", Title = "b" })["data"]["tbBillList"]);
        Assert.Equal("b", (string)Row(id)["title"]);
        // Counts the rows of this TableName, which are the Insert row and the Log row.
        Assert.Equal(2, app.Post("api/MessageCenter/GetList")["data"]["tbBillList"].Count(r => (string)r["tableName"] == "CRUD"));
        app.Post("api/MessageCenter/DeleteByIds", new[] { id });
        // For a deleted id, data.tbBillList is expected to be JSON null.
        Assert.Equal(JTokenType.Null, Row(id).Type);
    }

    [Fact]
    public void GetByPidListsChildrenThenTheRow()
    {
        var parent = Log(new { TableName = "PID" });
        Log(new { Pid = parent, TableName = "CHILD" });
        var rows = app.Post("api/MessageCenter/GetByPid", new { pid = parent })["data"]["tbBillList"];
        // Children are expected first, then the parent row itself.
        Assert.Equal(new[] { "CHILD", "PID" }, rows.Select(r => (string)r["tableName"]));
    }

    [Fact]
    public void GetPushFailedFiltersFailedRowsNewestFirst()
    {
        Log(new { TableName = "FAILED", Result = 0, Title = "old" });
        Log(new { TableName = "FAILED", Result = 1, Title = "ok" });
        Log(new { TableName = "FAILED", Result = 0, Title = "new" });
        Log(new { TableName = "OTHER", Result = 0 });
        var rows = app.Post("api/MessageCenter/getPushFailed", new { TableName = "FAILED" })["data"]["tbBillList"];
        // Only Result 0 rows of the named table are listed, newest first; the Result 1 row and the
        // OTHER table are excluded.
        Assert.Equal(new[] { "new", "old" }, rows.Select(r => (string)r["title"]));
    }

    [Fact]
    public void ResetUpdateAndSetError()
    {
        var id = Log(new { TableName = "STATE", Result = 1, DealWith = 1 });
        // ResetUpdate clears dealWith; SetError then sets result to 0 and stores the text in
        // resultData.
        app.Post("api/MessageCenter/ResetUpdate", new { Id = id });
        Assert.Equal(0, (int)Row(id)["dealWith"]);
        app.Post("api/MessageCenter/SetError", new { Id = id, ResultData = "ERP refused" });
        var row = Row(id);
        Assert.Equal(0, (int)row["result"]);
        Assert.Equal("ERP refused", (string)row["resultData"]);
    }

    [Fact]
    public void ResendReplaysTheLoggedCall()
    {
        var target = Log(new { TableName = "TARGET", Title = "before" });
        // The logged call targets this app's own Update route, so the replay shows up in the
        // target row.
        var id = Log(new
        {
            TableName = "RESEND", Result = 0, Method = "POST", Url = app.Client.BaseAddress + "api/MessageCenter/Update",
            Data = $"{{\"Id\":{target},\"TableName\":\"TARGET\",\"Title\":\"after\"}}"
        });
        Assert.True((bool)app.Post("api/MessageCenter/Resend", new { Id = id })["data"]["tbBillList"]);
        Assert.Equal("after", (string)Row(target)["title"]);
        // A successful replay marks the log row with result 1.
        Assert.Equal(1, (int)Row(id)["result"]);
    }

    [Fact]
    public void ResendRecordsAFailedCall()
    {
        // An unknown route makes the replay fail; the row is still expected to be marked dealt
        // with (dealWith 1), although Resend answers false.
        var id = Log(new { TableName = "RESEND", Result = 0, Method = "POST", Url = app.Client.BaseAddress + "api/NoSuchRoute", Data = "{}" });
        Assert.False((bool)app.Post("api/MessageCenter/Resend", new { Id = id })["data"]["tbBillList"]);
        Assert.Equal(1, (int)Row(id)["dealWith"]);
    }

    [Fact]
    public void EveryResponseIsWrittenToTheHourlyLog()
    {
        // Id 424242 need not exist; the response is expected to be logged either way.
        app.Post("api/MessageCenter/GetById", new { id = 424242 });
        // The file is named by the current hour, yyyyMMddHH, in the log folder beside the test
        // binaries.
        var file = Path.Combine(AppContext.BaseDirectory, "log", DateTime.Now.ToString("yyyyMMddHH") + ".log");
        Assert.Contains("完成请求POST/MessageCenter/GetById接口", File.ReadAllText(file));
    }
}
