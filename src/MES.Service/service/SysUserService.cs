using System.Data;
using System.Dynamic;
using MES.Service.Dto.service;
using MES.Service.Modes;
using MES.Service.util;

namespace MES.Service.service;

/// <summary>The RF (handheld) functions: a user's permissions, a function's fields and their steps.</summary>
public class SysUserService : Repository<RfPurview>
{
    /// <summary>The RF functions the user may open.</summary>
    public List<UserPermission> QueryPurview(string userno) => GetList(p => p.UserNo == userno)
        .Select(p => new UserPermission { UserNo = p.UserNo, FunctionName = p.FunctionName }).ToList();

    /// <summary>The fields of the function in screen order; status 1 when it has none.</summary>
    public ResponseResult GetRfSetup(string functionName)
    {
        var fields = Context.Queryable<RfSetup>().Where(s => s.FunctionName == functionName).OrderBy(s => s.Id).ToList();
        if (fields.Count == 0) return new ResponseResult { status = 1, message = "功能不存在！" };
        dynamic c = new ExpandoObject();
        c.tbBillList = fields;
        return new ResponseResult { status = 0, message = "OK", data = c };
    }

    /// <summary>
    /// Runs the step of the function's field with the value; answers its outputs named by the comma-separated
    /// outFiles (the value alone when outFiles is empty). A failing step gives status 1 with its message.
    /// </summary>
    public ResponseResult GetExcProc(string functionName, string fileName, string pmachtype, string fileValue, string outFiles)
    {
        try
        {
            var step = Context.Queryable<RfSetup>().FirstOrDefault(s => s.FunctionName == functionName && s.FileName == fileName)
                       ?? throw new Exception($"功能不存在：{functionName}/{fileName}");
            var row = Context.Ado.GetDataTable(step.ExcProc, new { pmachtype, fileValue }).Rows.Cast<DataRow>().FirstOrDefault();
            object data = fileValue;
            if (!string.IsNullOrEmpty(outFiles))
                data = outFiles.Split(',').Select((name, i) => (name, i)).ToDictionary(o => o.name, o => row?[o.i]);
            return new ResponseResult { status = 0, message = "OK", data = data };
        }
        catch (Exception e)
        {
            return ResponseResult.ResponseError(e);
        }
    }
}
