/*
 * Exposes POST endpoints for workshop-center records. Each endpoint hands its input to a
 * MesWorkShopManager and wraps what comes back in a ResponseResult, whose data object carries the
 * value under tbBillList. Save and SaveList also write one MessageCenter log record per call
 * through MessageCenterManager, holding the JSON request, the route, the method and the table
 * name. In that record, Result follows the manager's boolean and DealWith shows whether the call
 * finished without an exception. The other endpoints only forward the call, and every endpoint
 * turns an exception into ResponseResult.ResponseError.
 */
using System;
using System.Collections.Generic;
using MES.Service.Dto.webApi;
using MES.Service.Modes;
using MES.Service.service;
using MES.Service.service.BasicData;
using MES.Service.util;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;

namespace MESApplication.Controllers.BasicData;

[Route("api/[controller]")]
[ApiController]
public class MesWorkShopController : ControllerBase
{
    /// <summary>
    /// Does the actual reads and writes, and every endpoint delegates to it.
    /// </summary>
    private readonly MesWorkShopManager m = new MesWorkShopManager();
    /// <summary>
    /// Stores the MessageCenter log records written by Save and SaveList.
    /// </summary>
    private readonly MessageCenterManager _manager = new MessageCenterManager();
    private readonly string METHOD = "POST";
    private readonly string TableName = "MES_WORKSHOP_CENTERS";
    /// <summary>
    /// Base address joined with the action name to form each log record's Url, so Save logs the
    /// base plus "Save".
    /// </summary>
    private readonly string URL = "http://localhost:10054/api/MesWorkShop/";

    [HttpPost]
    [Route("Save")]
    public ResponseResult Save(ErpWorkShopCenters unit) 
    {
        // Built before the try so that the catch block can still complete and store the record
        // when saving fails.
        var c = new MessageCenter();
        c.TableName = TableName;
        c.Url = URL + "Save";
        c.Method = METHOD;
        // The input is serialized before saving, so the log keeps the request even if m.Save
        // throws.
        c.Data = JsonConvert.SerializeObject(unit);
        c.Status = 1;
        c.CreateBy = "USER01";
        try
        {
            dynamic data = new System.Dynamic.ExpandoObject();
            // The boolean from the manager is returned to the caller and also mapped into the log:
            // true gives Result 1 and false gives 0.
            var b = m.Save(unit); 
            data.tbBillList = b;
            c.Result = 0;
            if (b)
            {
                c.Result = 1;
            }
            // DealWith 1 only means no exception occurred, so a false save is logged as DealWith 1
            // with Result 0.
            c.DealWith = 1;
            // The log is stored before replying, and if this call throws, the catch sets DealWith
            // 0 and calls save again with the same record.
            _manager.save(c);
            return new ResponseResult
            {
                status = 0,
                message = "OK",
                data = data
            };
        }
        catch (Exception ex)
        {
            // On an exception the record keeps the exception message in ResultData, and the caller
            // gets ResponseError instead of the OK wrapper.
            c.Result = 0;
            c.DealWith = 0;
            c.ResultData = ex.Message;
            _manager.save(c);
            return ResponseResult.ResponseError(ex);
        }
    }

    [HttpPost]
    [Route("SaveList")]
    public ResponseResult SaveList(List<ErpWorkShopCenters> units) 
    {
        // Works like Save, but the whole list becomes one Data string and one log record.
        var c = new MessageCenter();
        c.TableName = TableName;
        c.Url = URL + "SaveList";
        c.Method = METHOD;
        c.Data = JsonConvert.SerializeObject(units);
        c.Status = 1;
        c.CreateBy = "USER01";
        try
        {
            dynamic data = new System.Dynamic.ExpandoObject();
            // One boolean covers the whole batch, so the log cannot show which items failed.
            var b = m.SaveList(units);
            data.tbBillList = b;
            c.Result = 0;
            if (b)
            {
                c.Result = 1;
            }
            c.DealWith = 1;
            _manager.save(c);
            return new ResponseResult
            {
                status = 0,
                message = "OK",
                data = data
            };
        }
        catch (Exception ex)
        {
            c.Result = 0;
            c.DealWith=0;
            c.ResultData = ex.Message;
            _manager.save(c);
            return ResponseResult.ResponseError(ex);
        }
    }
    #region 基本数据操作

    /// <summary>
    /// 获取数据集合
    /// </summary>
    [HttpPost]
    [Route("GetList")]
    public ResponseResult GetList()
    {
        try
        {
            dynamic data = new System.Dynamic.ExpandoObject();
            // No logging happens here, and the full list from the manager is returned under
            // tbBillList.
            data.tbBillList = m.GetList();
            return new ResponseResult
            {
                status = 0,
                message = "OK",
                data = data
            };
        }
        catch (Exception ex)
        {
            return ResponseResult.ResponseError(ex);
        }
    }

    /// <summary>
    /// 查询单条数据
    /// </summary>
    [HttpPost]
    [Route("GetById")]
    public ResponseResult GetById(int id)
    {
        try
        {
            dynamic data = new System.Dynamic.ExpandoObject();
            // id has no FromBody attribute, so it is bound from the query string rather than the
            // body.
            data.tbBillList = m.GetById(id);
            return new ResponseResult
            {
                status = 0,
                message = "OK",
                data = data
            };
        }
        catch (Exception ex)
        {
            return ResponseResult.ResponseError(ex);
        }
    }

    /// <summary>
    /// 根据ID批量删除
    /// </summary>
    [HttpPost]
    [Route("DeleteByIds")]
    public ResponseResult DeleteByIds([FromBody] object[] ids)
    {
        try
        {
            dynamic data = new System.Dynamic.ExpandoObject();
            // The ids arrive as an untyped JSON array and are passed through unchanged, with the
            // manager's result returned as is.
            data.tbBillList = m.DeleteByIds(ids);
            return new ResponseResult
            {
                status = 0,
                message = "OK",
                data = data
            };
        }
        catch (Exception ex)
        {
            return ResponseResult.ResponseError(ex);
        }
    }

    /// <summary>
    /// 插入一条数据
    /// </summary>
    [HttpPost]
    [Route("Insert")]
    public ResponseResult Add([FromBody] MesWorkShopCenters data)
    {
        try
        {
            dynamic rdata = new System.Dynamic.ExpandoObject();
            // Served at route Insert. This endpoint, InsertReturnIdentity and Update take
            // MesWorkShopCenters, while Save and SaveList take ErpWorkShopCenters.
            rdata.tbBillList = m.Insert(data);
            return new ResponseResult
            {
                status = 0,
                message = "OK",
                data = rdata
            };
        }
        catch (Exception ex)
        {
            return ResponseResult.ResponseError(ex);
        }
    }

    /// <summary>
    /// 插入一条数据返回ID
    /// </summary>
    [HttpPost]
    [Route("InsertReturnIdentity")]
    public ResponseResult InsertReturnIdentity([FromBody] MesWorkShopCenters data)
    {
        try
        {
            dynamic rdata = new System.Dynamic.ExpandoObject();
            // The identity from the manager is returned under tbBillList, in the same wrapper as
            // the other endpoints.
            rdata.tbBillList = m.InsertReturnIdentity(data);
            return new ResponseResult
            {
                status = 0,
                message = "OK",
                data = rdata
            };
        }
        catch (Exception ex)
        {
            return ResponseResult.ResponseError(ex);
        }
    }

    /// <summary>
    /// 修改一条数据
    /// </summary>
    [HttpPost]
    [Route("Update")]
    public ResponseResult Update([FromBody] MesWorkShopCenters data)
    {
        try
        {
            dynamic rdata = new System.Dynamic.ExpandoObject();
            rdata.tbBillList = m.Update(data);
            return new ResponseResult
            {
                status = 0,
                message = "OK",
                data = rdata
            };
        }
        catch (Exception ex)
        {
            return ResponseResult.ResponseError(ex);
        }
    }
    #endregion
}
