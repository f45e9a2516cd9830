using SqlSugar;

namespace MES.Service.Modes;

/// <summary>The barcode of a received item: item, batch, quantity, the depot section it was put in, the receipt bill it came in on, and its QC state.</summary>
[SugarTable("MES_INV_ITEM_BARCODES")]
public class MesInvItemBarcodes
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    public string ItemBarcode { get; set; }
    public string ItemNo { get; set; }
    public string LotNo { get; set; }
    public decimal Quantity { get; set; }
    public string DepotSectionCode { get; set; }
    public string BillNo { get; set; }
    /// <summary>The QC state of its item and batch when it was received (MesQaItemsDetect01.Passed = passed).</summary>
    public string FcheckResu { get; set; }
}
