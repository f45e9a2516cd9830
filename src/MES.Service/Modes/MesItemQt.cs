using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A line of a miscellaneous issue (杂发): stock taken out without a source order.</summary>
[SugarTable("MesItemQt")]
public class MesItemQt : MiscStockLine
{
}
