using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A product detail (产品明细) of an item (Pid) of an XJ bill (Gid): the judgement (Fstand) and what was found (FcheckResu).</summary>
[SugarTable("QS_QA_ITEM_XJ02")]
public class QsQaItemXj02
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public decimal Id { get; set; }
    public decimal Pid { get; set; }
    public decimal Gid { get; set; }
    public string Fstand { get; set; }
    public string FcheckResu { get; set; }
    public string Remarks { get; set; }
    public string UpdateBy { get; set; }
}
