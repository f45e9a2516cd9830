using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A delivery note the ERP pushes, found by its number; its lines are MesDeliveryNoteDetails.</summary>
[SugarTable("MES_DELIVERY_NOTE")]
public class MesDeliveryNote
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public int Id { get; set; }
    public string BillNo { get; set; }
    public DateTime? BillDate { get; set; }
    public string CustomerNo { get; set; }
}
