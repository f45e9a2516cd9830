using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A Dbcka document from the ERP.</summary>
[SugarTable("Dbcka")]
public class Dbcka
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    public string FBillNo { get; set; }
}
