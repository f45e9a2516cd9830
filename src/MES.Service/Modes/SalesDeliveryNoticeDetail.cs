using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A line of a sales delivery notice: the item and quantity to deliver; Pid is the SalesDeliveryNotice's Id.</summary>
[SugarTable("SALES_DELIVERY_NOTICE_DETAIL")]
public class SalesDeliveryNoticeDetail
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    public int? Pid { get; set; }
    public string FMaterialNo { get; set; }
    public string FMaterialName { get; set; }
    public decimal? FQty { get; set; }
}
