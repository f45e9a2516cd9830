using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A line of a move bill (Pid): one barcode (its item, batch and quantity) moved from one depot section to another.</summary>
[SugarTable("MES_INV_ITEM_MOVE_DETAILS")]
public class MesInvItemMoveDetails
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    public int Pid { get; set; }
    public string ItemBarcode { get; set; }
    public string ItemNo { get; set; }
    public string LotNo { get; set; }
    public decimal Quantity { get; set; }
    public string FromSectionCode { get; set; }
    public string ToSectionCode { get; set; }
}
