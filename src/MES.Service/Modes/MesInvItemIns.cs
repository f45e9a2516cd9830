using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A receipt bill: its scanned barcodes are summed into its lines (MesInvItemInCDetails); approving it (Status 1) puts the lines into stock.</summary>
[SugarTable("MES_INV_ITEM_INS")]
public class MesInvItemIns
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    public string BillNo { get; set; }
    /// <summary>0 saved, 1 approved.</summary>
    public short Status { get; set; }
    public string CreateBy { get; set; }
    public DateTime? CreateDate { get; set; }
}
