using SqlSugar;

namespace MES.Service.Modes;

/// <summary>An item an outbound bill (Pid) is to issue, with its quantity.</summary>
[SugarTable("MES_INV_ITEM_OUT_ITEMS")]
public class MesInvItemOutItems
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    public int Pid { get; set; }
    public string ItemNo { get; set; }
    public decimal Quantity { get; set; }
}
