using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A production order from the ERP (also outsourced orders).</summary>
[SugarTable("WOMCAA")]
public class Womcaa
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    public string FBillTypeID { get; set; }
    public string FBillNo { get; set; }
}
