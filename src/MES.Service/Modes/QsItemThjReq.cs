using SqlSugar;

namespace MES.Service.Modes;

/// <summary>
/// A returned-goods inspection bill (退货检验单, THJ): a QC bill for the return notice it inspects (ReturnType + ReturnNo,
/// MES_RETURNWARE); on submission its verdict (State) and who submitted it and when.
/// </summary>
[SugarTable("QS_ITEM_THJ_REQ")]
public class QsItemThjReq : QcBill
{
    public string ReturnType { get; set; }
    public string ReturnNo { get; set; }
    public string SubmitBy { get; set; }
    public DateTime? SubmitDate { get; set; }
}
