using SqlSugar;

namespace MES.Service.Modes;

/// <summary>
/// A warehouse-entry inspection bill (入库检单, RKJ): besides what every bill has, the line and work order inspected,
/// the row-box number (DICECONTAINERNO), who submitted it and when; its state is the judgement once submitted.
/// </summary>
[SugarTable("QS_ITEM_OQC_REQ")]
public class QsItemOqcReq : QcBill
{
    public string LineNo { get; set; }
    public string Daa001 { get; set; }
    public string DiceContainerNo { get; set; }
    public string SubmitBy { get; set; }
    public DateTime? SubmitDate { get; set; }
}
