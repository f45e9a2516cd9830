using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A work order (DAA001) linked to an SJ bill (Gid).</summary>
[SugarTable("QS_ITEM_IPI_WORKNO")]
public class QsItemIpiWorkno
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public decimal Id { get; set; }
    public decimal Gid { get; set; }
    public string Daa001 { get; set; }
}
