using SqlSugar;

namespace MES.Service.Modes;

/// <summary>An item to check in the incoming inspection (来料检, Llj) of a release (ReleaseNo), copied from the standard.</summary>
[SugarTable("MES_QA_ITEMS_DETECT_02")]
public class MesQaItemsDetect02
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public decimal Id { get; set; }
    public string ReleaseNo { get; set; }
    public string CheckItem { get; set; }
    public string Standard { get; set; }
    public decimal? SampleQty { get; set; }
    public string Remarks { get; set; }
}
