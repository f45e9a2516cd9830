using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A patrol inspection bill (巡检单, XJ): its number, the line patrolled, the item and quantity inspected, state and remarks.</summary>
[SugarTable("QS_QA_ITEM_XJ")]
public class QsQaItemXj : QcBill
{
    public string LineNo { get; set; }
}
