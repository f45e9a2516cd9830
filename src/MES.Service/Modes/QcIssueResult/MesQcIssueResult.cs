using SqlSugar;

namespace MES.Service.Modes.QcIssueResult;

/// <summary>A QC issue of a release: its approval workflow instance (ProcessNo) and its result.</summary>
[SugarTable("MES_QCISSUE_RESULT")]
public class MesQcIssueResult
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public decimal Id { get; set; }
    public string ReleaseNo { get; set; }
    public string ProcessNo { get; set; }
    public string Result { get; set; }
    public string Remark { get; set; }
}
