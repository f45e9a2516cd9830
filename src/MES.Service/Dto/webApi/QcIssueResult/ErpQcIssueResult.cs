namespace MES.Service.Dto.webApi.QcIssueResult;

/// <summary>The result of a QC issue, pushed in for its release (inspection request) number.</summary>
public class ErpQcIssueResult
{
    public string ReleaseNo { get; set; }
    public string Result { get; set; }
    public string Remark { get; set; }
}
