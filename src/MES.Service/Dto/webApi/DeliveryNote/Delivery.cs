using MES.Service.Modes;

namespace MES.Service.Dto.webApi.DeliveryNote;

/// <summary>The ERP's push of a delivery note: its header with its lines.</summary>
public class Delivery
{
    public string BillNo { get; set; }
    public DateTime? BillDate { get; set; }
    public string CustomerNo { get; set; }
    public List<MesDeliveryNoteDetails> Details { get; set; }
}
