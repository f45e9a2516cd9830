using SqlSugar;

namespace MES.Service.Modes;

/// <summary>The stock of one item and batch in one depot section (the smallest grain); it changes by batch through a bill, never by a single barcode.</summary>
[SugarTable("MES_INV_ITEM_STOCKS")]
public class MesInvItemStocks
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    public string ItemNo { get; set; }
    public string LotNo { get; set; }
    public string DepotCode { get; set; }
    public string DepotSectionCode { get; set; }
    public decimal Quantity { get; set; }
}
