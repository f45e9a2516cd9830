using MES.Service.Dto.webApi;
using MES.Service.Modes;

namespace MES.Service.service;

/// <summary>The sales delivery notices the ERP pushes (MES_OUTWARE), known by type and number.</summary>
public class MesOutwareManager : ErpDocumentManager<MesOutware, ErpOut>
{
    protected override void SaveOne(ErpOut doc)
    {
        var head = doc.ErpOutWares;
        Upsert(head, o => o.OutType == head.OutType && o.OutNo == head.OutNo);
    }

    public bool Delete(YFDelete data) => Remove(o => o.OutType == data.FBillTypeID && o.OutNo == data.FBillNo);
}
