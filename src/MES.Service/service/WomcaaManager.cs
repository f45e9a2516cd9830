using MES.Service.Dto.webApi;
using MES.Service.Modes;

namespace MES.Service.service;

/// <summary>The ERP's production orders (WOMCAA): pushed, upserted by bill number, withdrawn.</summary>
public class WomcaaManager : Repository<Womcaa>
{
    public bool Save(ErpWOM rohIn)
    {
        var caa = rohIn.ErpCaa;
        var row = GetFirst(it => it.FBillNo == caa.FBillNo) ?? new Womcaa();
        row.FBillTypeID = caa.FBillTypeID;
        row.FBillNo = caa.FBillNo;
        return row.Id == 0 ? Insert(row) : Update(row);
    }

    public bool SaveList(List<ErpWOM> units) => UseTran(() => units.ForEach(it => Save(it)));

    /// <summary>Removes the order of that bill type and number; false where there is none.</summary>
    public bool Delete(YFDelete data) => Delete(it => it.FBillTypeID == data.FBillTypeID && it.FBillNo == data.FBillNo);
}

/// <summary>Outsourced orders, pushed into the same table.</summary>
public class WomcaaWWManager : WomcaaManager
{
    public bool SaveWw(ErpWOM rohIn) => Save(rohIn);
}
