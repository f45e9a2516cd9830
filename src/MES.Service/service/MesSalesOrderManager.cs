using MES.Service.Dto.webApi;
using MES.Service.Modes;

namespace MES.Service.service;

/// <summary>The sales orders the ERP pushes (MES_SALES_ORDER), known by bill type and number.</summary>
public class MesSalesOrderManager : ErpDocumentManager<MesSalesOrder, ErpSales>
{
    protected override void SaveOne(ErpSales doc)
    {
        var head = doc.ErpOrder;
        Upsert(head, o => o.FBillTypeID == head.FBillTypeID && o.FBillNo == head.FBillNo);
    }

    public bool Delete(YFDelete data) => Remove(o => o.FBillTypeID == data.FBillTypeID && o.FBillNo == data.FBillNo);
}
