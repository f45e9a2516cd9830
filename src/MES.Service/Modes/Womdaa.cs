using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A work order (工单): DAA001 its number, DAA002 the item number it makes, DAA008 its quantity.</summary>
[SugarTable("womdaa")]
public class Womdaa
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public decimal Id { get; set; }
    public string Daa001 { get; set; }
    public string Daa002 { get; set; }
    public decimal? Daa008 { get; set; }
    /// <summary>The production line (MesLine.FNumber) it runs on.</summary>
    public string Daa020 { get; set; }
}
