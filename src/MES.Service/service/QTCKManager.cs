using MES.Service.Dto.webApi;
using MES.Service.Modes;

namespace MES.Service.service;

/// <summary>The other-outbound orders the ERP pushes (MES_ERPQTCK), known by bill type and number.</summary>
public class QTCKManager : ErpDocumentManager<QTCK, ErpQTCK>
{
    protected override void SaveOne(ErpQTCK doc) => Upsert(doc, q => q.FBillTypeID == doc.FBillTypeID && q.FBillNo == doc.FBillNo);
}
