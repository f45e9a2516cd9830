using System.Data;

namespace MES.Service.service;

/// <summary>Demo: employees read with plain SQL.</summary>
public class DemoService
{
    /// <summary>The employees of the department with that number.</summary>
    public DataTable getAll(string deptNo) =>
        DbContext.Db.Ado.GetDataTable("SELECT * FROM Employee_Info WHERE FDeptNumber = @deptNo", new { deptNo });

    /// <summary>The employee with that id.</summary>
    public DataTable getItemById(string id) =>
        DbContext.Db.Ado.GetDataTable("SELECT * FROM Employee_Info WHERE Id = @id", new { id });
}
