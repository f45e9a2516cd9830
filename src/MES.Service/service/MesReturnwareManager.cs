using MES.Service.Dto.webApi;
using MES.Service.Modes;
using MES.Service.service.BasicData;

namespace MES.Service.service;

/// <summary>The sales return notices the ERP pushes (MES_RETURNWARE), known by type and number, with their lines.</summary>
public class MesReturnwareManager : ErpDocumentManager<MesReturnware, ErpReturn>
{
    private readonly SalesReturnDetailManager lines = new();

    protected override void SaveOne(ErpReturn doc)
    {
        var head = doc.ErpReturnWares;
        var id = Upsert(head, r => r.ReturnType == head.ReturnType && r.ReturnNo == head.ReturnNo);
        lines.Delete(l => l.Pid == id);
        doc.ErpReturnDetails?.ForEach(l => { l.Pid = id; lines.Insert(l); });
    }

    public bool Delete(YFDelete data) =>
        Remove(r => r.ReturnType == data.FBillTypeID && r.ReturnNo == data.FBillNo, id => lines.Delete(l => l.Pid == id));
}
