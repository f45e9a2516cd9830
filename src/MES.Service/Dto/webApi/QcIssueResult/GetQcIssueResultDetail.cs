namespace MES.Service.Dto.webApi.QcIssueResult;

/// <summary>A QC issue of a release, sent to the workflow service to start its approval.</summary>
public class GetQcIssueResultDetail
{
    public string ReleaseNo { get; set; }
    public string ItemNo { get; set; }
    public string ItemName { get; set; }
    public string Remark { get; set; }
}
