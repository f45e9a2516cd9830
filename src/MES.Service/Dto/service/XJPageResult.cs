namespace MES.Service.Dto.service;

/// <summary>
/// The filter of an inspection bill list (part of the bill number, the state, the day made; StartIndex rows skipped,
/// Limit rows, 0: all), and a row of the XJ list: the bill's gid (Id), number, line, item, quantity, state, remarks.
/// </summary>
public class XJPageResult
{
    public string ReleaseNo { get; set; }
    public string State { get; set; }
    public DateTime? Date { get; set; }
    public int StartIndex { get; set; }
    public int Limit { get; set; }
    public decimal Id { get; set; }
    public string LineNo { get; set; }
    public string ItemNo { get; set; }
    public decimal? Quantity { get; set; }
    public string Remarks { get; set; }
    public string CreateBy { get; set; }
    public DateTime? CreateDate { get; set; }
}
