using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A result of an item (Pid) of an SJ bill (Gid): the judgement against the standard (Fstand) and what was found (FcheckResu).</summary>
[SugarTable("QS_ITEM_IPI_ITEM_DETAIL")]
public class QsItemIpiItemDetail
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
