using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A move bill: its lines (MesInvItemMoveDetails) move scanned barcodes from their section to another; approving it (Status 1) moves their stock.</summary>
[SugarTable("MES_INV_ITEM_MOVES")]
public class MesInvItemMoves
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    public string BillNo { get; set; }
    /// <summary>0 saved, 1 approved.</summary>
    public short Status { get; set; }
    public string CreateBy { get; set; }
    public DateTime? CreateDate { get; set; }
}
