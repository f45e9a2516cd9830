/*
 * Upserts the ERP's Db documents as Dbcka rows by bill number, with a list saved in one
 * transaction.
 */
using MES.Service.Dto.webApi.FbsDb;
using MES.Service.Modes;

namespace MES.Service.service.FBSDB;

/// <summary>The ERP's Dbcka documents, upserted by bill number.</summary>
public class FbsDbManager : Repository<Dbcka>
{
    public bool Save(ErpDb db)
    {
        var row = GetFirst(it => it.FBillNo == db.FBillNo) ?? new Dbcka();
        row.FBillNo = db.FBillNo;
        // A fresh row still has Id 0, so it is inserted.
        return row.Id == 0 ? Insert(row) : Update(row);
    }

    public bool SaveList(List<ErpDb> dbs) => UseTran(() => dbs.ForEach(it => Save(it)));
}
