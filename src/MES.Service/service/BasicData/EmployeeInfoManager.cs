/*
 * Stores the employees the ERP pushes as EmployeeInfo rows, one per code, inserting new codes and
 * updating known ones.
 */
using System.Linq.Expressions;
using MES.Service.Dto.webApi;
using MES.Service.Modes;

namespace MES.Service.service.BasicData;

public class EmployeeInfoManager : ErpMasterDataManager<EmployeeInfo, ErpEmployeeInfo>
{
    /// <summary>
    /// Code is the only match key, so a renamed employee updates its row rather than adding one.
    /// </summary>
    protected override Expression<Func<EmployeeInfo, bool>> SameCode(ErpEmployeeInfo unit) => it => it.FNumber == unit.fNumber;

    protected override void Map(ErpEmployeeInfo unit, EmployeeInfo row)
    {
        row.FNumber = unit.fNumber;
        row.FName = unit.fName;
        row.FDeptNumber = unit.fDeptNumber;
    }
}
