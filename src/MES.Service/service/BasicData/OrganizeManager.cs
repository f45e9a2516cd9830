/*
 * Upserts the organisations (plants) the ERP pushes, matched by FNumber; Map fills the same two
 * fields on a new row and on an existing one.
 */
using System.Linq.Expressions;
using MES.Service.Dto.webApi;
using MES.Service.Modes;

namespace MES.Service.service.BasicData;

public class OrganizeManager : ErpMasterDataManager<Organize, ErpOrganize>
{
    protected override Expression<Func<Organize, bool>> SameCode(ErpOrganize unit) => it => it.FNumber == unit.FNumber;

    protected override void Map(ErpOrganize unit, Organize row)
    {
        row.FNumber = unit.FNumber;
        row.FName = unit.FName;
    }
}
