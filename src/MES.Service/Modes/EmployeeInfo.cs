using SqlSugar;

namespace MES.Service.Modes;

/// <summary>An employee, pushed by the ERP and kept by its code (FNumber), with the number of its department.</summary>
[SugarTable("Employee_Info")]
public class EmployeeInfo
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    public string FNumber { get; set; }
    public string FName { get; set; }
    public string FDeptNumber { get; set; }
}
