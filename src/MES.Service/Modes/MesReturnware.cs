using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A sales return notice (销售退货通知单) the ERP pushed, known by its type and number; its lines are SalesReturnNoticeDetail rows (Pid = Id).</summary>
[SugarTable("MES_RETURNWARE")]
public class MesReturnware
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    public string ReturnType { get; set; }
    public string ReturnNo { get; set; }
    public DateTime? ReturnDate { get; set; }
    public string CustomerNo { get; set; }
    public string CustomerName { get; set; }
    public string Remark { get; set; }
}
