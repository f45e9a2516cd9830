using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A organisation (plant) of the ERP, pushed by the ERP and kept by its code (FNumber).</summary>
[SugarTable("Organize")]
public class Organize
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    public string FNumber { get; set; }
    public string FName { get; set; }
}
