using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A sales order (销售订单) the ERP pushed, known by its bill type and number.</summary>
[SugarTable("MES_SALES_ORDER")]
public class MesSalesOrder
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
