using System.Text;
using MES.Service.Dto.webApi.QcIssueResult;
using MES.Service.Modes.QcIssueResult;
using MES.Service.util;
using Newtonsoft.Json;

namespace MES.Service.service.QcIssueResult;

public class QcIssueResultManager : Repository<MesQcIssueResult>
{
    private static readonly HttpClient Client = new();

    /// <summary>Starts the approval workflow of the QC issue at the workflow service (DingTalk:ProcessUrl) and returns its answer as text.</summary>
    public string GetProcessNo(GetQcIssueResultDetail detail)
    {
        var request = new HttpRequestMessage(HttpMethod.Post, AppSettings.Get("DingTalk:ProcessUrl"))
        {
            Content = new StringContent(JsonConvert.SerializeObject(detail), Encoding.UTF8, "application/json")
        };
        using var response = Client.Send(request);
        return new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
    }

    /// <summary>Stores the workflow instance id against the release.</summary>
    public bool SaveProcessNo(string releaseNo, string instanceId)
    {
        var row = Row(releaseNo);
        row.ProcessNo = instanceId;
        return Store(row);
    }

    /// <summary>Upserts the pushed result by its release number.</summary>
    public bool Save(ErpQcIssueResult data)
    {
        var row = Row(data.ReleaseNo);
        row.Result = data.Result;
        row.Remark = data.Remark;
        return Store(row);
    }

    private MesQcIssueResult Row(string releaseNo) =>
        GetFirst(it => it.ReleaseNo == releaseNo) ?? new MesQcIssueResult { ReleaseNo = releaseNo };

    private bool Store(MesQcIssueResult row) => row.Id == 0 ? Insert(row) : Update(row);
}
