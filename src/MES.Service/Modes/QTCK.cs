using SqlSugar;

namespace MES.Service.Modes;

/// <summary>An other-outbound order (其他出库) the ERP pushed, known by its bill type and number.</summary>
[SugarTable("MES_ERPQTCK")]
public class QTCK
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    public string FBillTypeID { get; set; }
    public string FBillNo { get; set; }
    public DateTime? FDate { get; set; }
    public string FDeptNo { get; set; }
    public string FNote { get; set; }
}
