using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A line of a sales return notice (销售退货通知单明细): the returned item and quantity; Pid is the MesReturnware's Id.</summary>
[SugarTable("SALES_RETURN_NOTICE_DETAIL")]
public class SalesReturnNoticeDetail
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    public int? Pid { get; set; }
    public string ItemNo { get; set; }
    public string ItemName { get; set; }
    public string ItemModel { get; set; }
    public decimal? Qty { get; set; }
}
