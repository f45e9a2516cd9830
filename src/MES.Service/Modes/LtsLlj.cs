using SqlSugar;

namespace MES.Service.Modes;

/// <summary>An incoming-inspection bill (来料检, Llj) of a release; its state is the final conclusion, given by UpdateBy.</summary>
[SugarTable("LTS_LLJ")]
public class LtsLlj : QcBill
{
    public string UpdateBy { get; set; }
}
