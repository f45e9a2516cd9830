using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A line of a receipt bill (Pid): the quantity of one item and batch received into one depot section.</summary>
[SugarTable("MES_INV_ITEM_IN_C_DETAILS")]
public class MesInvItemInCDetails
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    public int Pid { get; set; }
    public string ItemNo { get; set; }
    public string LotNo { get; set; }
    public string DepotSectionCode { get; set; }
    public decimal Quantity { get; set; }
}
