using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A work order (制令单, DAA001) linked to an XJ bill (Gid).</summary>
[SugarTable("QS_QA_ITEM_XJ_WORKNO")]
public class QsQaItemXjWorkno
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public decimal Id { get; set; }
    public decimal Gid { get; set; }
    public string Daa001 { get; set; }
}
