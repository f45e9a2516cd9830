/*
 * Stores the production lines (ErpSb) the ERP pushes as MesLine rows, one per code, updated in
 * place when the code exists.
 */
using System.Linq.Expressions;
using MES.Service.Dto.webApi;
using MES.Service.Modes;

namespace MES.Service.service.BasicData;

public class MesLineManager : ErpMasterDataManager<MesLine, ErpSb>
{
    protected override Expression<Func<MesLine, bool>> SameCode(ErpSb unit) => it => it.FNumber == unit.FNumber;

    protected override void Map(ErpSb unit, MesLine row)
    {
        row.FNumber = unit.FNumber;
        row.FName = unit.FName;
    }
}
