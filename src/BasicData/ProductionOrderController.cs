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
/// Endpoints for production-order headers. Only Save and SaveList write a MessageCenter log row;
/// the other endpoints return their result without logging.
/// </summary>
[ApiController]
[Route("api/[controller]")]
public class ProductionOrderController : ControllerBase
{
    /// <summary>
    /// Both managers are created per controller instance, so each request gets its own pair.
    /// </summary>
    private readonly MessageCenterManager _manager = new MessageCenterManager();
    private readonly ProductionOrderManager m=new ProductionOrderManager();
    private readonly string METHOD = "POST";
    private readonly string TableName = "PRODUCTION_ORDER";
    /// <summary>
    /// The logged Url is built from this fixed base plus the action name, so it stays the same
    /// whatever host actually served the request.
    /// </summary>
    private readonly string URL = "http://localhost:10054/api/ProductionOrder/";

    [HttpPost("Save")]
    public ResponseResult Save(ErpWYOrder rohIn)
    {
        var c = new MessageCenter();
        c.TableName = TableName;
        c.Url = URL+"Save" ;
        c.Method = METHOD;
        // The payload is serialized before the save runs, so the log keeps the request exactly as
        // received even if the save fails.
        c.Data = JsonConvert.SerializeObject(rohIn);
        c.Status = 1;
        c.CreateBy = "PL017";
        try
        {
            dynamic t = new ExpandoObject();
            var r = m.Save(rohIn);
            t.tbBillList = r;
            // Result is 1 only when the manager reports true. A false return still counts as
            // handled (DealWith 1) and still answers status 0.
            c.Result = 0;
            if (r) c.Result = 1;
            c.DealWith = 1;
            // The log row is written after the outcome is known. If this save throws, control
            // drops into the catch block, which records the request as unhandled and tries to
            // write the log again.
            _manager.save(c);
            return new ResponseResult { status = 0, message = "OK", data = t };
        }
        catch (Exception e)
        {
            // Failure path: the exception message goes into ResultData and the caller gets the
            // error response instead of status 0.
            c.Result = 0;
            c.DealWith = 0;
            c.ResultData = e.Message;
            _manager.save(c);
            return ResponseResult.ResponseError(e);
        }
    }
    /// <summary>
    /// Batch version of Save. The whole list is logged as one message row with a single Result, so
    /// a failure on one order can't be told apart from a failure of all.
    /// </summary>
    [HttpPost("SaveList")]
    public ResponseResult SaveList(List<ErpWYOrder> units)
    {
        var c = new MessageCenter();
        c.TableName = TableName;
        c.Url = URL+"SaveList" ;
        c.Method = METHOD;
        c.Data = JsonConvert.SerializeObject(units);
        c.Status = 1;
        c.CreateBy = "PL017";
        try
        {
            dynamic t = new ExpandoObject();
            // The list is passed to the manager as one call; one boolean comes back for the entire
            // batch.
            var r = m.SaveList(units);
            t.tbBillList = r;
            c.Result = 0;
            if (r) c.Result = 1;
            c.DealWith = 1;
            _manager.save(c);
            return new ResponseResult { status = 0, message = "OK", data = t };
        }
        catch (Exception e)
        {
            c.Result = 0;
            c.DealWith = 0;
            c.ResultData = e.Message;
            _manager.save(c);
            return ResponseResult.ResponseError(e);
        }
    }

    /// <summary>
    ///     查询所有
    /// </summary>
    /// <returns></returns>
    [HttpPost("GetList")]
    public ResponseResult GetList()
    {
        try
        {
            dynamic t = new ExpandoObject();
            t.tbBillList = m.GetList();
            return new ResponseResult { status = 0, message = "OK", data = t };
        }
        catch (Exception e)
        {
            return ResponseResult.ResponseError(e);
        }
    }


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
    public ResponseResult Add([FromBody] ProductionOrder data)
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
    public ResponseResult InsertReturnIdentity([FromBody] ProductionOrder data)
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
    public ResponseResult Update([FromBody] ProductionOrder data)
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
