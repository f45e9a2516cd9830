using SqlSugar;

namespace MES.Service.Modes;

/// <summary>An issued line of an outbound bill (Pid): one scanned barcode, with its item, batch, section and quantity,
/// and who received it on the receiving side, and when (null until received).</summary>
[SugarTable("MES_INV_ITEM_OUT_C_DETAILS")]
public class MesInvItemOutCDetails
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    public int Pid { get; set; }
    public string ItemBarcode { get; set; }
    public string ItemNo { get; set; }
    public string LotNo { get; set; }
    public string DepotSectionCode { get; set; }
    public decimal Quantity { get; set; }
    public string ReceiveBy { get; set; }
    public DateTime? ReceiveDate { get; set; }
}
