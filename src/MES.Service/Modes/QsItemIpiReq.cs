using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A first-article inspection bill (首检单, SJ): its number, the item and quantity inspected, state and remarks.</summary>
[SugarTable("QS_ITEM_IPI_REQ")]
public class QsItemIpiReq : IQcBill
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public decimal Id { get; set; }
    public string ReleaseNo { get; set; }
    public string ItemNo { get; set; }
    public decimal? Quantity { get; set; }
    public string State { get; set; }
    public string Remarks { get; set; }
    public string CreateBy { get; set; }
    public DateTime? CreateDate { get; set; }
}
