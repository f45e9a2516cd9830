using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A sales delivery notice (销售出货通知单) the ERP pushed, known by its type and number.</summary>
[SugarTable("MES_OUTWARE")]
public class MesOutware
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    public string OutType { get; set; }
    public string OutNo { get; set; }
    public DateTime? OutDate { get; set; }
    public string CustomerNo { get; set; }
    public string CustomerName { get; set; }
    public string Remark { get; set; }
}
