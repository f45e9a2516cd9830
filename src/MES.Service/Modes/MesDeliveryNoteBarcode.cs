using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A barcode the ERP printed for a delivery note, found by the note's number and the barcode.</summary>
[SugarTable("MES_DELIVERY_NOTE_BARCODE")]
public class MesDeliveryNoteBarcode
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    public string BillNo { get; set; }
    public string Barcode { get; set; }
    public string ItemNo { get; set; }
    public decimal? Qty { get; set; }
}
