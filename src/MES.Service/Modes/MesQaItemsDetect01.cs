using SqlSugar;

namespace MES.Service.Modes;

/// <summary>An incoming-inspection request (送检单): the receipt notice (BillNo) line it inspects and its QC state.</summary>
[SugarTable("MES_QA_ITEMS_DETECT_01")]
public class MesQaItemsDetect01
{
    /// <summary>The passed QC state.</summary>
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
