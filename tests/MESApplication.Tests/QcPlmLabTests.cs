/*
 * Tests several quality and document endpoints against the shared app. It uses app.Post for JSON
 * answers, Send when the raw status code or text matters, and Sql to seed or inspect tables
 * directly. Rows use an I8 prefix so queries only see this class's data. The file tests write into
 * the configured PLM document folder and the IQC photo folder, and check that listings and deletes
 * stay inside them.
 */
using System.Text;
using MES.Service.util;
using Microsoft.Data.Sqlite;
using Newtonsoft.Json.Linq;
using Xunit;

namespace MESApplication.Tests;

/// <summary>QC issue results and their workflow, combined inspection requests, PLM drawings and IQC photos, lab submissions.</summary>
[Collection("app")]
public class QcPlmLabTests(App app)
{
    /// <summary>
    /// Route prefix of the lab submission controller, joined with each action name.
    /// </summary>
    private const string Lab = "api/SentLaboratoryTestingItemsControllor/";

    /// <summary>Runs SQL on the test database and returns the first column of each row.</summary>
    private static List<object> Sql(string sql)
    {
        using var db = new SqliteConnection("Data Source=" + App.DbFile);
        db.Open();
        using var cmd = db.CreateCommand();
        cmd.CommandText = sql;
        using var reader = cmd.ExecuteReader();
        var rows = new List<object>();
        while (reader.Read()) rows.Add(reader.IsDBNull(0) ? null : reader.GetValue(0));
        return rows;
    }

    /// <summary>Sends the request and returns the status code and the text of the answer.</summary>
    private (int, string) Send(HttpMethod method, string route, string json = null)
    {
        var request = new HttpRequestMessage(method, route);
        if (json != null) request.Content = new StringContent(json, Encoding.UTF8, "application/json");
        // The fixture's client is used directly, so non-success answers come back with their code
        // instead of being unwrapped.
        var response = app.Client.Send(request);
        return ((int)response.StatusCode, response.Content.ReadAsStringAsync().Result);
    }

    [Fact]
    public void QcIssueResultPushIsUpsertedByRelease()
    {
        Assert.True((bool)app.Post("api/QcIssueResult/Save", new { ReleaseNo = "I8-QI1", Result = "退货" })["data"]["tbBillList"]);
        app.Post("api/QcIssueResult/Save", new { ReleaseNo = "I8-QI1", Result = "让步接收" });
        // The second save replaced the result of the same ReleaseNo instead of adding a row.
        Assert.Equal(new object[] { "让步接收" }, Sql("select Result from MES_QCISSUE_RESULT where ReleaseNo = 'I8-QI1'"));
    }

    [Fact]
    public void GetProcessNoStartsTheWorkflowAndStoresItsInstanceId()
    {
        // ReleaseNo goes in percent-encoded, and the stored row is found under I8-QI2, so the
        // endpoint decodes it.
        var (code, text) = Send(HttpMethod.Post, "api/QcIssueResult/GetProcessNo", "{\"ReleaseNo\":\"I8%2DQI2\",\"Remark\":\"scratch\"}");
        Assert.Equal(200, code);
        // The answer has text before its JSON object, so parsing starts at the first brace.
        var instanceId = (string)JObject.Parse(text[text.IndexOf('{')..])["InstanceId"];
        Assert.Equal(new object[] { instanceId }, Sql("select ProcessNo from MES_QCISSUE_RESULT where ReleaseNo = 'I8-QI2'"));
    }

    [Fact]
    public void CombineAndReleaseInspectionRequests()
    {
        Sql("insert into MES_QA_ITEMS_DETECT_01 (ReleaseNo) values ('I8-R1'), ('I8-R2'), ('I8-R3')");
        List<object> Marks() => Sql("select Zhbs from MES_QA_ITEMS_DETECT_01 where ReleaseNo like 'I8-R%' order by ReleaseNo");
        Assert.Equal("true", Send(HttpMethod.Post, "api/ZuHeRequestOrder/UpdateZHBS", "{\"ComboSingle\":[\"I8-R1\",\"I8-R2\"]}").Item2);
        var marks = Marks();
        Assert.NotNull(marks[0]);
        // Both combined requests share one non-null mark, and I8-R3 stays unmarked.
        Assert.Equal(marks[0], marks[1]);
        Assert.Null(marks[2]);
        Send(HttpMethod.Post, "api/ZuHeRequestOrder/ReleaseCombination", "{\"ComboSingle\":[\"I8-R1\"]}");
        // Releasing I8-R1 clears only its own mark, and I8-R2 keeps the shared one.
        Assert.Equal(new[] { null, marks[1], null }, Marks());
        Assert.Equal(400, Send(HttpMethod.Post, "api/ZuHeRequestOrder/UpdateZHBS", "{\"ComboSingle\":[]}").Item1);
    }

    [Fact]
    public void DrawingsOfAnItemAndTheirFiles()
    {
        Sql("insert into MES_PLM_DRAWING (ItemNo, FileId, FName) values ('I8-ITEM', 'I8-F1', 'i8.pdf')");
        var drawing = app.Post("api/PLM/RetrieveDrawings?ItemNo=I8-ITEM")["data"].Single();
        Assert.Equal("I8-F1", (string)drawing["fileId"]);
        // OpenDrawings reads a file named by fileId from the configured PLM:DocFolder, so the file
        // is placed there.
        var folder = Directory.CreateDirectory(AppSettings.Get("PLM:DocFolder")).FullName;
        File.WriteAllText(Path.Combine(folder, "I8-F1"), "drawing I8");
        Assert.Equal((200, "drawing I8"), Send(HttpMethod.Post, "api/PLM/OpenDrawings?fileId=I8-F1&fName=i8.pdf"));
        var (code, text) = Send(HttpMethod.Get, "api/PLM/OpenDrawingsGet?fileId=I8-NONE&fName=x.pdf");
        // A missing file answers 500 with a JSON body whose status is 1.
        Assert.Equal(500, code);
        Assert.Equal(1, (int)JObject.Parse(text)["status"]);
    }

    [Fact]
    public void IqcPhotosOfAReleaseAreListedAndDeletedOnlyInsideTheFolder()
    {
        var folder = Directory.CreateDirectory(Path.Combine(Path.GetFullPath(@"D:\MES_FTP\IQC\"), "I8-REL")).FullName;
        File.WriteAllText(Path.Combine(folder, "a.png"), "png");
        File.WriteAllText(Path.Combine(folder, "b.txt"), "txt");
        // Exactly one entry is listed, so b.txt is not taken as a photo; the entry's filePath is
        // what DeleteImageFile accepts.
        var photo = JObject.Parse(Send(HttpMethod.Get, "api/PLM/GetImageNames?releaseNo=I8-REL").Item2)["data"].Single();
        Assert.Equal("cG5n", (string)photo["base64Image"]);
        Assert.Equal(200, Send(HttpMethod.Post, "api/PLM/DeleteImageFile?filePath=" + Uri.EscapeDataString((string)photo["filePath"])).Item1);
        Assert.False(File.Exists(Path.Combine(folder, "a.png")));
        var outside = Path.GetTempFileName();
        // A path outside the release folder is refused with 400, and the file stays.
        Assert.Equal((400, "文件路径无效"), Send(HttpMethod.Post, "api/PLM/DeleteImageFile?filePath=" + Uri.EscapeDataString(outside)));
        Assert.True(File.Exists(outside));
        // A releaseNo that climbs out of the IQC folder is refused as well.
        Assert.Equal(400, Send(HttpMethod.Get, "api/PLM/GetImageNames?releaseNo=../I8-REL").Item1);
        File.Delete(outside);
    }

    [Fact]
    public void LabSubmissionIsNumberedSavedListedAndDeleted()
    {
        Sql("insert into MES_QMS_SAMPLE_ITEM (ItemNo, ItemName) values ('I8-S1', 'steel')");
        var list = app.Post(Lab + "GetList")["data"];
        Assert.Contains(list["tbBillList"], it => (string)it["itemNo"] == "I8-S1");
        // GetList proposes the next submission number alongside the sample items.
        var number = (string)list["ReleaseNo"];
        Assert.StartsWith("SJDH" + DateTime.Now.ToString("yyyyMMdd"), number);
        Assert.True((bool)app.Post(Lab + "SaveLaboratoryDetails", new { ReleaseNo = number, Items = new[] { new { ItemNo = "I8-S1", Quantity = 2 }, new { ItemNo = "I8-S2", Quantity = 1 } } }));
        // Once a number is saved, GetList proposes an ordinally greater one.
        Assert.True(string.CompareOrdinal((string)app.Post(Lab + "GetList")["data"]["ReleaseNo"], number) > 0);
        app.Post(Lab + "SaveLaboratoryDetails", new { ReleaseNo = number, Items = new[] { new { ItemNo = "I8-S1", Quantity = 3 } } });
        var lines = app.Post(Lab + "GetLaboratoryList?RELEASE_NO=" + number)["data"]["tbBillList"];
        // Saving the same number again replaced its lines: I8-S2 is gone and I8-S1 now has 3.
        Assert.Equal(3, (int)lines.Single()["quantity"]);
        Assert.True((bool)app.Post(Lab + "DeleteLaboratoryDetails?JYDH=" + number));
        Assert.Empty(app.Post(Lab + "GetLaboratoryList?RELEASE_NO=" + number)["data"]["tbBillList"]);
    }
}
