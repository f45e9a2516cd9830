using MES.Service.Modes;

namespace MES.Service.service.BasicData;

/// <summary>The delivery-note lines (the pushed lines of MesDeliveryNoteManager).</summary>
public class MesDeliveryDetailsManager : Repository<MesDeliveryNoteDetails>
{
}
