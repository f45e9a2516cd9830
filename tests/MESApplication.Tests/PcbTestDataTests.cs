/*
 * Pushes board test results from a named device through the PcbTestData endpoints and reads them
 * back by board serial, id, page and statistics. Each record keeps the component lines that Test
 * builds, and deleting a record removes them too. A status of 0 marks success and 1 marks a
 * refusal.
 */
using Newtonsoft.Json.Linq;
using Xunit;

namespace MESApplication.Tests;

[Collection("app")]
public class PcbTestDataTests(App app)
{
    private JToken Post(string action, object body) => app.Post("api/PcbTestData/" + action, body);

    /// <summary>
    /// Every designator becomes a component line carrying the same result as the board.
    /// </summary>
    private static object Test(string device, string sn, string result, string time, params string[] designators) => new
        { deviceName = device, pcbSn = sn, testResult = result, testTime = time, components = designators.Select(d => new { designator = d, testResult = result }) };

    [Fact]
    public void TestMachinesPushResultsWithTheirComponents()
    {
        Assert.Equal(0, (int)Post("SaveWholeboardData", Test("PCBT-AOI", "PCBT-SN-1", "PASS", "2026-03-01T08:00:00", "R1", "C1"))["status"]);
        Post("SaveSingleBoardData", Test("PCBT-AOI", "PCBT-SN-1", "FAIL", "2026-03-02T08:00:00"));
        // SaveTestData picks the kind from dataType, and the lowercase single is stored as SINGLE.
        Post("SaveTestData", new { dataType = "single", data = Test("PCBT-AOI", "PCBT-SN-2", "PASS", "2026-03-03T08:00:00") });
        var records = Post("GetByPcbSn", new { pcbSn = "PCBT-SN-1" })["data"]["testDataList"];
        Assert.Equal(["WHOLE", "SINGLE"], records.Select(r => (string)r["dataType"]));
        var id = (decimal)records[0]["id"];
        var byId = Post("GetById", new { id })["data"];
        Assert.Equal(("PCBT-SN-1", 2), ((string)byId["testData"]["pcbSn"], byId["componentData"].Count()));
        // Both SINGLE records from 2026-03-02 on match, so totalCount is 2, and the one-row first
        // page holds the later SN-2.
        var page = Post("GetPage", new { dataType = "SINGLE", deviceName = "PCBT-AOI", startTime = "2026-03-02", pageSize = 1 });
        Assert.Equal((2, "PCBT-SN-2"), ((int)page["totalCount"], (string)page["data"]["items"].Single()["pcbSn"]));
        Assert.True((bool)Post("Delete", new { id })["data"]["result"]);
        Assert.Empty(Post("GetComponentData", new { testDataId = id })["data"]["componentData"]);
        // A second delete of the same id answers status 1.
        Assert.Equal(1, (int)Post("Delete", new { id })["status"]);
    }

    [Fact]
    public void StatisticsCountPassAndFailOfTheMatchingResults()
    {
        foreach (var (result, time) in new[] { ("PASS", "2026-04-01"), ("PASS", "2026-04-02"), ("FAIL", "2026-04-03"), ("PASS", "2026-04-04"), ("FAIL", "2026-05-01") })
            Post("SaveWholeboardData", Test("PCBT-STAT", "PCBT-ST", result, time));
        // endTime 2026-04-30 leaves out the May result, giving 4 records with 3 PASS and 1 FAIL,
        // so passRate is 3 / 4 × 100 = 75.
        var stats = Post("GetStatistics", new { deviceName = "PCBT-STAT", endTime = "2026-04-30" })["data"]["statistics"];
        Assert.Equal((4, 3, 1, 75m), ((int)stats["totalCount"], (int)stats["passCount"], (int)stats["failCount"], (decimal)stats["passRate"]));
    }

    [Fact]
    public void AnUnsupportedDataTypeIsRefusedAndLogged()
    {
        var answer = Post("SaveTestData", new { dataType = "PCBT-HALF", data = Test("PCBT-X", "PCBT-X", "PASS", null) });
        Assert.Equal((1, "不支持的数据类型，请指定WHOLE或SINGLE"), ((int)answer["status"], (string)answer["message"]));
        Assert.Empty(Post("GetByPcbSn", new { pcbSn = "PCBT-X" })["data"]["testDataList"]);
        // The refused request is still logged in the message center, with result 0 and the refusal
        // text.
        var log = app.Post("api/MessageCenter/GetList")["data"]["tbBillList"].Last(r => ((string)r["data"]).Contains("PCBT-HALF"));
        Assert.Equal((0, "不支持的数据类型，请指定WHOLE或SINGLE"), ((int)log["result"], (string)log["resultData"]));
    }
}
