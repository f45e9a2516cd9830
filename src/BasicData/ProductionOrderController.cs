using System.Dynamic;
using MES.Service.Dto.webApi;
using MES.Service.Modes;
using MES.Service.service;
using MES.Service.service.BasicData;
using MES.Service.util;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;


namespace MESApplication.Controllers.BasicData;


/// <summary>
/// Endpoints for production-order headers; none writes a MessageCenter log row. Save, SaveList and
/// GetList on this route are served by ProductionOrder/ProductionOrderController.
/// </summary>
[ApiController]
[Route("api/[controller]")]
public class ProductionOrderController : ControllerBase
{
    /// <summary>
    /// The manager is created per controller instance, so each request gets its own.
    /// </summary>
    private readonly ProductionOrderManager m=new ProductionOrderManager();

    /// <summary>
    ///     根据ID查询
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    [HttpPost("GetById")]
    public ResponseResult GetById(int id)
    {
        try
        {
            dynamic t = new ExpandoObject();
            t.tbBillList = m.GetById(id);
            return new ResponseResult { status = 0, message = "OK", data = t };
        }
        catch (Exception e)
        {
            return ResponseResult.ResponseError(e);
        }
    }

    /// <summary>
    ///     根据主键删除
    /// </summary>
    /// <param name="ids"></param>
    /// <returns></returns>
    [HttpPost("DeleteByIds")]
    public ResponseResult DeleteByIds([FromBody] object[] ids)
    {
        try
        {
            dynamic t = new ExpandoObject();
            t.tbBillList = m.DeleteByIds(ids);
            return new ResponseResult { status = 0, message = "OK", data = t };
        }
        catch (Exception e)
        {
            return ResponseResult.ResponseError(e);
        }
    }

    /// <summary>
    /// 插入一行数据
    /// </summary>
    /// <param name="data">实体实例(不能传null)</param>
    /// <returns></returns>
    [HttpPost("Insert")]
    public ResponseResult Add([FromBody] MES.Service.Modes.ProductionOrder data)
    {
        try
        {
            dynamic t = new ExpandoObject();
            t.tbBillList = m.Insert(data);
            return new ResponseResult { status = 0, message = "OK", data = t };
        }
        catch (Exception e)
        {
            return ResponseResult.ResponseError(e);
        }
    }

    /// <summary>
    ///     插入一行数据并返回自增列
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    [HttpPost("InsertReturnIdentity")]
    public ResponseResult InsertReturnIdentity([FromBody] MES.Service.Modes.ProductionOrder data)
    {
        try
        {
            dynamic t = new ExpandoObject();
            t.tbBillList = m.InsertReturnIdentity(data);
            return new ResponseResult { status = 0, message = "OK", data = t };
        }
        catch (Exception e)
        {
            return ResponseResult.ResponseError(e);
        }
    }

    /// <summary>
    /// 更新一行数据
    /// </summary>
    /// <returns></returns>
    [HttpPost("Update")]
    public ResponseResult Update([FromBody] MES.Service.Modes.ProductionOrder data)
    {
        try
        {
            dynamic t = new ExpandoObject();
            t.tbBillList = m.Update(data);
            return new ResponseResult { status = 0, message = "OK", data = t };
        }
        catch (Exception e)
        {
            return ResponseResult.ResponseError(e);
        }
    }
}
