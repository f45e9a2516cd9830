using MES.Service.Modes;

namespace MES.Service.Dto.service;

/// <summary>
/// An SJ bill as the handheld posts it: the bill (Gid, 0 for a new one) and its header fields, the items to save
/// with it, the work orders to link to it, and the remarks to set on the bill, an item (Pid) or a result (Id).
/// </summary>
public class QsItem
{
    public decimal Gid { get; set; }
    public decimal Pid { get; set; }
    public decimal Id { get; set; }
    public string ReleaseNo { get; set; }
    public string ItemNo { get; set; }
    public decimal? Quantity { get; set; }
    public string State { get; set; }
    public string Remarks { get; set; }
    public string CreateBy { get; set; }
    public List<QsItemIpiItem> Items { get; set; }
    public List<QsItemIpiWorkno> Worknos { get; set; }
}
