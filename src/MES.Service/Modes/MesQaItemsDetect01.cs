using SqlSugar;

namespace MES.Service.Modes;

/// <summary>An incoming-inspection request for one item and batch of a receipt notice (BillNo), with its QC state; the rows of one BillNo are the notice.</summary>
[SugarTable("MES_QA_ITEMS_DETECT_01")]
public class MesQaItemsDetect01
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    public const string Passed = "合格";
    public string ReleaseNo { get; set; }
    public string BillNo { get; set; }
    public string ItemNo { get; set; }
    public string LotNo { get; set; }
    public decimal? Quantity { get; set; }
    /// <summary>The QC state: Passed ("合格") when the inspection passed.</summary>
    public string FcheckResu { get; set; }
    /// <summary>The combination mark of the requests inspected together (ZuHeRequestOrder).</summary>
    public string Zhbs { get; set; }
}
