using SqlSugar;

namespace MES.Service.Modes;

/// <summary>The log of the ERP's calls and of the reports the program owes the ERP, one row a call.</summary>
[SugarTable("MESSAGE_CENTER")]
public class MessageCenter
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public decimal Id { get; set; }
    public decimal? Pid { get; set; }
    public string TableName { get; set; }
    public string Url { get; set; }
    public string Method { get; set; }
    public string Data { get; set; }
    public short? Status { get; set; }
    public short? Result { get; set; }
    public short? DealWith { get; set; }
    public string ResultData { get; set; }
    public string PageName { get; set; }
    public string Title { get; set; }
    public string Route { get; set; }
    public string CreateBy { get; set; }
    public DateTime? CreateDate { get; set; }
}
