using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A production line, pushed by the ERP and kept by its code (FNumber).</summary>
[SugarTable("MES_LINE")]
public class MesLine
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    public string FNumber { get; set; }
    public string FName { get; set; }
}
