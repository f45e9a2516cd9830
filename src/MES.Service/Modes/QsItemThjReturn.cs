using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A line of the returned goods recorded on a THJ bill (Gid), taken from the lines of its return notice.</summary>
[SugarTable("QS_ITEM_THJ_RETURN")]
public class QsItemThjReturn
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public decimal Id { get; set; }
    public decimal Gid { get; set; }
    public string ItemNo { get; set; }
    public string ItemName { get; set; }
    public string ItemModel { get; set; }
    public decimal? Qty { get; set; }
}
