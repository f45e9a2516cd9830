using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A result (one sample) of an item (Pid) of a THJ bill (Gid): the judgement (Fstand, "不合格" = failed) and what was found.</summary>
[SugarTable("QS_ITEM_THJ_ITEM_DETAIL")]
public class QsItemThjItemDetail
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public decimal Id { get; set; }
    public decimal Pid { get; set; }
    public decimal Gid { get; set; }
    public string Fstand { get; set; }
    public string FcheckResu { get; set; }
    public string UpdateBy { get; set; }
}
