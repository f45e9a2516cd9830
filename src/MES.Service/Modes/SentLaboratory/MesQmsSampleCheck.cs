using SqlSugar;

namespace MES.Service.Modes.SentLaboratory;

/// <summary>A line of a laboratory submission: an item sent under the submission number.</summary>
[SugarTable("MES_QMS_SAMPLE_CHECK")]
public class MesQmsSampleCheck
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public decimal Id { get; set; }
    public string ReleaseNo { get; set; }
    public string ItemNo { get; set; }
    public string ItemName { get; set; }
    public decimal? Quantity { get; set; }
}
