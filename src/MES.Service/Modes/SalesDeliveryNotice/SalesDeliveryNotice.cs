using SqlSugar;

// The controller imports this namespace, so the class of the same name lives inside it.
namespace MES.Service.Modes.SalesDeliveryNotice;

/// <summary>A sales delivery notice the ERP pushed, known by its bill type and number; its lines are SalesDeliveryNoticeDetail rows (Pid = Id).</summary>
[SugarTable("SALES_DELIVERY_NOTICE")]
public class SalesDeliveryNotice
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    public string FBillTypeID { get; set; }
    public string FBillNo { get; set; }
    public DateTime? FDate { get; set; }
    public string FCustomerNo { get; set; }
    public string FCustomerName { get; set; }
    public string FNote { get; set; }
}
