/*
 * Upserts the departments the ERP pushes by their code; on a match only FNumber and FName are
 * rewritten, and the row's other columns keep what was read.
 */
using System.Linq.Expressions;
using MES.Service.Dto.webApi;
using MES.Service.Modes;

namespace MES.Service.service.BasicData;

public class SysDepartmentManager : ErpMasterDataManager<SysDepartment, ErpDepartment>
{
    protected override Expression<Func<SysDepartment, bool>> SameCode(ErpDepartment unit) => it => it.FNumber == unit.FNumber;

    protected override void Map(ErpDepartment unit, SysDepartment row)
    {
        row.FNumber = unit.FNumber;
        row.FName = unit.FName;
    }
}
