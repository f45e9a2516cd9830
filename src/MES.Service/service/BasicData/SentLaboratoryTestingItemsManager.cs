using MES.Service.Modes.SentLaboratory;
using MES.Service.util;

namespace MES.Service.service.BasicData;

public class SentLaboratoryTestingItemsManager : Repository<MesQmsSampleItem>
{
    /// <summary>The next submission number of the bill type (prefix), after those saved in MES_QMS_SAMPLE_CHECK.</summary>
    public string GetBillCode(string orgCode, string factoryCode, string billType) =>
        BillNumbers.Next(billType, Context.Queryable<MesQmsSampleCheck>().Select(it => it.ReleaseNo));
}
