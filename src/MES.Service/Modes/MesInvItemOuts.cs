using SqlSugar;

namespace MES.Service.Modes;

/// <summary>An outbound bill (a production picking bill when its OutType is ProductionPick): the items it issues
/// (MesInvItemOutItems) and the barcodes scanned for them (MesInvItemOutCDetails); approving it (Status 1) takes them out of stock.</summary>
[SugarTable("MES_INV_ITEM_OUTS")]
public class MesInvItemOuts
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    public const string ProductionPick = "生产领料";
    public string BillNo { get; set; }
    /// <summary>The kind of bill: ProductionPick ("生产领料") for production picking.</summary>
    public string OutType { get; set; }
    /// <summary>0 saved, 1 approved.</summary>
    public short Status { get; set; }
    /// <summary>The self-inspection flag: set to the approval state (SetNFlag) after an approval or un-approval.</summary>
    public short NFlag { get; set; }
    public string CreateBy { get; set; }
    public DateTime? CreateDate { get; set; }
}
