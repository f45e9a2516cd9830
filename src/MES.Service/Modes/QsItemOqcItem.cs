using SqlSugar;

namespace MES.Service.Modes;

/// <summary>An item to check on an RKJ bill (Gid), copied from the standard of its item number.</summary>
[SugarTable("QS_ITEM_OQC_ITEM")]
public class QsItemOqcItem
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public decimal Id { get; set; }
    public decimal Gid { get; set; }
    public string CheckItem { get; set; }
    public string Standard { get; set; }
    public decimal? SampleQty { get; set; }
    public string Remarks { get; set; }
}
