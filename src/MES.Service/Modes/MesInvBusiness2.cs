using SqlSugar;

namespace MES.Service.Modes;

/// <summary>One change of stock made by a bill: the quantity added to (or, negative, taken from) an item and batch in a depot section.</summary>
[SugarTable("MES_INV_BUSINESS2")]
public class MesInvBusiness2
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    public string BillNo { get; set; }
    public string ItemNo { get; set; }
    public string LotNo { get; set; }
    public string DepotSectionCode { get; set; }
    public decimal Quantity { get; set; }
}
