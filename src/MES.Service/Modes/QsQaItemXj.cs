using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A patrol inspection bill (巡检单, XJ): its number, the line patrolled, the item and quantity inspected, state and remarks.</summary>
[SugarTable("QS_QA_ITEM_XJ")]
public class QsQaItemXj : IQcBill
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public decimal Id { get; set; }
    public string ReleaseNo { get; set; }
    public string LineNo { get; set; }
    public string ItemNo { get; set; }
    public decimal? Quantity { get; set; }
    public string State { get; set; }
    public string Remarks { get; set; }
    public string CreateBy { get; set; }
    public DateTime? CreateDate { get; set; }
}
