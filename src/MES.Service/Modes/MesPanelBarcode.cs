using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A panel barcode made for a work order: unconfirmed when made, confirmed by whom and when.</summary>
[SugarTable("MES_PANEL_BARCODE")]
public class MesPanelBarcode
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public decimal Id { get; set; }
    public string WorkOrderNumber { get; set; }
    public string Barcode { get; set; }
    public bool Confirmed { get; set; }
    public string CreateBy { get; set; }
    public DateTime? CreateDate { get; set; }
    public string ConfirmBy { get; set; }
    public DateTime? ConfirmDate { get; set; }
}
