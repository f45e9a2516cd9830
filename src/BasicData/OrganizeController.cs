/*
 * Exposes HTTP POST endpoints for organization records. Each endpoint delegates to one
 * OrganizeManager and wraps the manager's return under data.tbBillList in a ResponseResult with
 * status 0. Save and SaveList also fill a MessageCenter log entry before calling the manager. The
 * entry records the request body as JSON, the FNumber route and whether the call succeeded, and
 * MessageCenterManager persists it on both success and exception. The other endpoints only pass
 * calls through, turning any exception into ResponseResult.ResponseError.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Masuit.Tools;
using MES.Service.Dto.webApi;
using MES.Service.Modes;
using MES.Service.service;
using MES.Service.service.BasicData;
using MES.Service.util;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;

namespace MESApplication.Controllers.BasicData;

[ApiController]
[Route("api/[controller]")]
public class OrganizeController : ControllerBase
{
    /// <summary>
    /// Both managers are field-initialized, so every controller instance, which ASP.NET Core by
    /// default creates per request, gets its own pair.
    /// </summary>
    private readonly MessageCenterManager _manager = new();
    private readonly OrganizeManager m = new();
    private readonly string METHOD = "POST";
    private readonly string TableName = "Organize";
    /// <summary>
    /// The log entry's Url is this base with the action name appended, so Save records the base
    /// followed by "Save".
    /// </summary>
    private readonly string URL = "http://localhost:10054/api/Organize/";

    #region 单据

    /// <summary>
    ///     单据
    /// </summary>
    [HttpPost("Save")]
    public ResponseResult Save(ErpOrganize unit)
    {
        // The entry is filled before the try block so its request fields are already set on both
        // the success path and the exception path.
        var c = new MessageCenter();
        c.TableName = TableName;
        c.Url = URL + "Save";
        c.Method = METHOD;
        c.Data = JsonConvert.SerializeObject(unit);
        c.Status = 1;
        c.CreateBy = "PL017";
        c.Route = unit.FNumber;
        try
        {
            dynamic data = new System.Dynamic.ExpandoObject();
            // The manager's return is stored on a dynamic object, so the following if converts it
            // to bool at run time and Result becomes 1 only when Save reports true.
            data.tbBillList = m.Save(unit);
            c.Result = 0;
            if (data.tbBillList)
                c.Result = 1; //1 接口调用成功-则为 1 否则为 0 
            // DealWith 1 means the call finished without an exception, independent of Result,
            // which reflects the manager's answer.
            c.DealWith = 1;
            _manager.save(c);
            return new ResponseResult { status = 0, message = "OK", data = data };
        }
        catch (Exception ex)
        {
            // On exception both flags are 0 and the message goes into ResultData; the entry is
            // still saved before the error response is returned.
            c.Result = 0;
            c.DealWith = 0;
            c.ResultData = ex.Message;
            _manager.save(c);
            return ResponseResult.ResponseError(ex);
        }
    }

    /// <summary>
    ///     批量新增保存
    /// </summary>
    [HttpPost("SaveList")]
    public ResponseResult SaveList(List<ErpOrganize> units)
    {
        var c = new MessageCenter();
        c.TableName = TableName;
        c.Url = URL + "SaveList";
        c.Method = METHOD;
        c.Data = JsonConvert.SerializeObject(units);
        c.Status = 1;
        c.CreateBy = "PL017";
        // Route joins every FNumber with commas, so records numbered A1 and B2 give "A1,B2".
        c.Route = units.Select(it => it.FNumber).Join(",");
        try
        {
            dynamic data = new System.Dynamic.ExpandoObject();
            data.tbBillList = m.SaveList(units);
            c.Result = 0;
            // As in Save, Result is 1 only when the manager's return converts to true.
            if (data.tbBillList)
                c.Result = 1; //1 接口调用成功-则为 1 否则为 0 
            c.DealWith = 1;
            _manager.save(c);
            return new ResponseResult { status = 0, message = "OK", data = data };
        }
        catch (Exception ex)
        {
            c.Result = 0;
            c.DealWith = 0;
            c.ResultData = ex.Message;
            _manager.save(c);
            return ResponseResult.ResponseError(ex);
        }
    }

    #endregion

    #region 查询

    /// <summary>
    ///     查询集合
    /// </summary>
    [HttpPost("GetList")]
    public ResponseResult GetList()
    {
        try
        {
            dynamic data = new System.Dynamic.ExpandoObject();
            // Queries write no MessageCenter entry; only Save and SaveList are logged.
            data.tbBillList = m.GetList();
            return new ResponseResult { status = 0, message = "OK", data = data };
        }
        catch (Exception ex)
        {
            return ResponseResult.ResponseError(ex);
        }
    }

    /// <summary>
    ///     查询单条
    /// </summary>
    [HttpPost("GetById")]
    public ResponseResult GetById(int id)
    {
        try
        {
            dynamic data = new System.Dynamic.ExpandoObject();
            // The id is not marked FromBody, so under ApiController it binds from the route or
            // query string.
            data.tbBillList = m.GetById(id);
            return new ResponseResult { status = 0, message = "OK", data = data };
        }
        catch (Exception ex)
        {
            return ResponseResult.ResponseError(ex);
        }
    }
    #endregion

    #region 命令

    /// <summary>
    ///     删除
    /// </summary>
    [HttpPost("DeleteByIds")]
    public ResponseResult DeleteByIds([FromBody] object[] ids)
    {
        try
        {
            dynamic data = new System.Dynamic.ExpandoObject();
            // The ids are read from the JSON body as untyped objects and passed unchanged to the
            // manager.
            data.tbBillList = m.DeleteByIds(ids);
            return new ResponseResult { status = 0, message = "OK", data = data };
        }
        catch (Exception ex)
        {
            return ResponseResult.ResponseError(ex);
        }
    }

    /// <summary>
    ///     新增保存
    /// </summary>
    [HttpPost("Insert")]
    public ResponseResult Add([FromBody] Organize data)
    {
        try
        {
            dynamic d = new System.Dynamic.ExpandoObject();
            // Insert, InsertReturnIdentity and Update take the Organize entity, while Save and
            // SaveList take ErpOrganize.
            d.tbBillList = m.Insert(data);
            return new ResponseResult { status = 0, message = "OK", data = d };
        }
        catch (Exception ex)
        {
            return ResponseResult.ResponseError(ex);
        }
    }

    /// <summary>
    ///     新增保存并返回自增列
    /// </summary>
    [HttpPost("InsertReturnIdentity")]
    public ResponseResult InsertReturnIdentity([FromBody] Organize data)
    {
        try
        {
            dynamic d = new System.Dynamic.ExpandoObject();
            // tbBillList holds whatever the manager returns for the new row's identity column.
            d.tbBillList = m.InsertReturnIdentity(data);
            return new ResponseResult { status = 0, message = "OK", data = d };
        }
        catch (Exception ex)
        {
            return ResponseResult.ResponseError(ex);
        }
    }

    /// <summary>
    ///     修改保存
    /// </summary>
    [HttpPost("Update")]
    public ResponseResult Update([FromBody] Organize data)
    {
        try
        {
            dynamic d = new System.Dynamic.ExpandoObject();
            // Like the other command endpoints, Update returns the manager's result without
            // logging.
            d.tbBillList = m.Update(data);
            return new ResponseResult { status = 0, message = "OK", data = d };
        }
        catch (Exception ex)
        {
            return ResponseResult.ResponseError(ex);
        }
    }
    #endregion
}
