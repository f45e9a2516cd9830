using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A line of a bill that takes stock out or puts it in without a source order (MesItemQt, MesItemQtrk): an item and batch in a depot section.</summary>
public class MiscStockLine
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    public string BillNo { get; set; }
    public string ItemNo { get; set; }
    public string LotNo { get; set; }
    public string DepotSectionCode { get; set; }
    public decimal Quantity { get; set; }
    public string CreateBy { get; set; }
    public DateTime? CreateDate { get; set; }
}
