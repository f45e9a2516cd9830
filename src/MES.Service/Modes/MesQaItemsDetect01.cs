using SqlSugar;

namespace MES.Service.Modes;

/// <summary>The incoming-inspection requests (owner: the warehouse part); Zhbs is the combination mark shared by combined requests.</summary>
[SugarTable("MES_QA_ITEMS_DETECT_01")]
public class MesQaItemsDetect01
{
    public const string Passed = "合格";

    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    public string ReleaseNo { get; set; }
    public string BillNo { get; set; }
    public string ItemNo { get; set; }
    public string LotNo { get; set; }
    public decimal? Quantity { get; set; }
    public string FcheckResu { get; set; }
    public string Zhbs { get; set; }
}
