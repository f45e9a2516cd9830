using SqlSugar;

namespace MES.Service.Modes;

/// <summary>An incoming-inspection bill (来料检, Llj) of a release: the item and lot quantity, the final conclusion and who gave it.</summary>
[SugarTable("LTS_LLJ")]
public class LtsLlj
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public decimal Id { get; set; }
    public string ReleaseNo { get; set; }
    public string ItemNo { get; set; }
    public decimal? Quantity { get; set; }
    public string FcheckResu { get; set; }
    public string Remarks { get; set; }
    public string CreateBy { get; set; }
    public DateTime? CreateDate { get; set; }
    public string UpdateBy { get; set; }
}
