using SqlSugar;

namespace MES.Service.Modes;

/// <summary>An item to check on a THJ bill (Gid), copied from a row of the item number's standard.</summary>
[SugarTable("QS_ITEM_THJ_ITEM")]
public class QsItemThjItem
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public decimal Id { get; set; }
    public decimal Gid { get; set; }
    public string CheckItem { get; set; }
    public string Standard { get; set; }
    public decimal? SampleQty { get; set; }
    public string Remarks { get; set; }
    public string UpdateBy { get; set; }
}
