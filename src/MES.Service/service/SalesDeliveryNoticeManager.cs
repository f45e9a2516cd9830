using MES.Service.Dto.webApi;
using MES.Service.Modes.SalesDeliveryNotice;

namespace MES.Service.service;

/// <summary>The sales delivery notices the ERP pushes (SALES_DELIVERY_NOTICE), known by bill type and number, with their lines.</summary>
public class SalesDeliveryNoticeManager : ErpDocumentManager<SalesDeliveryNotice, ErpSalesDelivery>
{
    private readonly SalesDeliveryNoticeDetailManager lines = new();

    protected override void SaveOne(ErpSalesDelivery doc)
    {
        var id = Upsert(doc, n => n.FBillTypeID == doc.FBillTypeID && n.FBillNo == doc.FBillNo);
        lines.Delete(l => l.Pid == id);
        doc.Details?.ForEach(l => { l.Pid = id; lines.Insert(l); });
    }
}
