using SqlSugar;

namespace MES.Service.Modes;

/// <summary>An item to check on an XJ bill (Gid), copied from a row of the item number's standard.</summary>
[SugarTable("QS_QA_ITEM_XJ01")]
public class QsQaItemXj01
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public decimal Id { get; set; }
    public decimal Gid { get; set; }
    public string CheckItem { get; set; }
    public string Standard { get; set; }
    public decimal? SampleQty { get; set; }
    public string Remarks { get; set; }
}
