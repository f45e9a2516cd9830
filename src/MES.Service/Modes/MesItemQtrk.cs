using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A line of a miscellaneous receipt (杂项收货): stock put in without a source order.</summary>
[SugarTable("MesItemQtrk")]
public class MesItemQtrk : MiscStockLine
{
}
