using SqlSugar;

namespace MES.Service.Modes;

/// <summary>What a bill of every QC kind has (the inspection model): its number, item number, quantity, state, remarks, who made it and when.</summary>
public abstract class QcBill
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
