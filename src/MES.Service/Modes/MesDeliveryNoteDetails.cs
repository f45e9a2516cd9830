using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A line of a delivery note (BillNo is the note's number): as the ERP pushes it, and as api/MesDeliveryNoteDetails keeps it.</summary>
[SugarTable("MES_DELIVERY_NOTE_DETAILS")]
public class MesDeliveryNoteDetails
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    public string BillNo { get; set; }
    public int? EntryId { get; set; }
    public string ItemNo { get; set; }
    public decimal? Qty { get; set; }
}
