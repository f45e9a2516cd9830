using MES.Service.Dto.webApi.DeliveryNote;
using MES.Service.Modes;
using MES.Service.service.BasicData;

namespace MES.Service.service;

/// <summary>The delivery notes the ERP pushes and withdraws, each with its lines.</summary>
public class MesDeliveryNoteManager : Repository<MesDeliveryNote>
{
    private readonly MesDeliveryDetailsManager details = new();

    /// <summary>Inserts or updates the note found by its number; the pushed lines replace its lines.</summary>
    public bool Save(Delivery delivery) => UseTran(() =>
    {
        var note = GetFirst(it => it.BillNo == delivery.BillNo) ?? new MesDeliveryNote();
        note.BillNo = delivery.BillNo;
        note.BillDate = delivery.BillDate;
        note.CustomerNo = delivery.CustomerNo;
        if (note.Id == 0) Insert(note); else Update(note);
        details.Delete(it => it.BillNo == delivery.BillNo);
        foreach (var line in delivery.Details ?? [])
        {
            line.BillNo = delivery.BillNo;
            details.Insert(line);
        }
    });

    public bool SaveList(List<Delivery> deliveries) => UseTran(() => deliveries.ForEach(it => Save(it)));

    /// <summary>Removes the note with its lines; false where there is no such note.</summary>
    public bool DeleteDelivery(ErpDelivery delivery) => IsAny(it => it.BillNo == delivery.BillNo) && UseTran(() =>
    {
        details.Delete(it => it.BillNo == delivery.BillNo);
        Delete(it => it.BillNo == delivery.BillNo);
    });

    /// <summary>Removes the notes that are there; false if any one is not.</summary>
    public bool DeleteDeliveryList(List<ErpDelivery> deliveries)
    {
        var all = true;
        UseTran(() => deliveries.ForEach(it => all = DeleteDelivery(it) && all));
        return all;
    }
}
