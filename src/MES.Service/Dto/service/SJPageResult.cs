namespace MES.Service.Dto.service;

/// <summary>The filter of the SJ bill list: part of the bill number, the state, the day made; StartIndex rows skipped, Limit rows (0: all).</summary>
public class SJPageResult
{
    public string ReleaseNo { get; set; }
    public string State { get; set; }
    public DateTime? Date { get; set; }
    public int StartIndex { get; set; }
    public int Limit { get; set; }
}
