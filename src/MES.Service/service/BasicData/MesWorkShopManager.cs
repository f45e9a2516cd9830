/*
 * Stores the workshops and work centres the ERP pushes, one row per FNumber: a known code gets its
 * name overwritten and a new one is inserted.
 */
using System.Linq.Expressions;
using MES.Service.Dto.webApi;
using MES.Service.Modes;

namespace MES.Service.service.BasicData;

public class MesWorkShopManager : ErpMasterDataManager<MesWorkShopCenters, ErpWorkShopCenters>
{
    protected override Expression<Func<MesWorkShopCenters, bool>> SameCode(ErpWorkShopCenters unit) => it => it.FNumber == unit.FNumber;

    protected override void Map(ErpWorkShopCenters unit, MesWorkShopCenters row)
    {
        row.FNumber = unit.FNumber;
        row.FName = unit.FName;
    }
}
