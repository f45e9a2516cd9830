using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A department, pushed by the ERP and kept by its code (FNumber).</summary>
[SugarTable("SYS_DEPARTMENT")]
public class SysDepartment
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    public string FNumber { get; set; }
    public string FName { get; set; }
}
