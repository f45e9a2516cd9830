using MES.Service.Modes;

namespace MES.Service.Dto.service;

/// <summary>
/// An RKJ bill as the handheld posts it (and getXjDetail02ById answers it): the bill (Gid, 0 for a new one) and its
/// header fields, its items and results, and the remarks to set on the bill (with the row-box number), an item (Pid)
/// or a result (Id).
/// </summary>
public class RKJDto
{
    public decimal Gid { get; set; }
    public decimal Pid { get; set; }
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
    public List<QsItemOqcItem> Items { get; set; }
    public List<QsItemOqcItemDetail> Details { get; set; }
}
