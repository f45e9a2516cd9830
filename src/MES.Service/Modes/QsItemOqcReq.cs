using SqlSugar;

namespace MES.Service.Modes;

/// <summary>
/// A warehouse-entry inspection bill (入库检单, RKJ): the line, work order, item and quantity inspected, the row-box
/// number (DICECONTAINERNO), its state (the judgement once submitted), who submitted it and when.
/// </summary>
[SugarTable("QS_ITEM_OQC_REQ")]
public class QsItemOqcReq
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public decimal Id { get; set; }
    public string ReleaseNo { get; set; }
    public string LineNo { get; set; }
    public string Daa001 { get; set; }
    public string ItemNo { get; set; }
    public decimal? Quantity { get; set; }
    public string State { get; set; }
    public string Remarks { get; set; }
    public string DiceContainerNo { get; set; }
    public string CreateBy { get; set; }
    public DateTime? CreateDate { get; set; }
    public string SubmitBy { get; set; }
    public DateTime? SubmitDate { get; set; }
}
