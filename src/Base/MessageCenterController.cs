/*
 * Exposes HTTP POST endpoints over message center records, sending each request to a
 * MessageCenterManager instance, except Resend, which goes to a GetErpParametersServer instance.
 * Every action follows one pattern: call the service, put the result under a tbBillList property
 * of an ExpandoObject, and return it in a ResponseResult with status 0 and message OK. Exceptions
 * thrown inside the try block become an error result through ResponseResult.ResponseError instead
 * of propagating.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq.Expressions;
using MES.Service.Modes;
using MES.Service.service;
using MES.Service.util;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json.Linq;
using SqlSugar;

namespace MESApplication.Controllers.Base;

[ApiController]
[Route("api/[controller]")]
public class MessageCenterController : ControllerBase
{
    
    /// <summary>
    /// Used only by Resend; every other action goes through m.
    /// </summary>
    private readonly GetErpParametersServer ErpParametersServer = new GetErpParametersServer();
    private readonly MessageCenterManager m = new MessageCenterManager();

    [HttpPost("ResetUpdate")]
    public ResponseResult ResetUpdate([FromBody] MessageCenter data)
    {
        try
        {
            // The ExpandoObject gives the JSON body a tbBillList property, the shape every action
            // here returns.
            dynamic rows = new ExpandoObject();
            rows.tbBillList = m.ResetUpdate(data);
            return new ResponseResult { status = 0, message = "OK", data = rows };
        }
        catch (Exception e)
        {
            return ResponseResult.ResponseError(e);
        }
    }

    /// <summary>
    /// Has no FromBody attribute, but ApiController binding infers a complex-type parameter from
    /// the request body, so it binds like the other actions.
    /// </summary>
    [HttpPost("Resend")]
    public ResponseResult Resend(MessageCenter data)
    {
        try
        {
            dynamic rows = new ExpandoObject();
            // Resending is handed to the ERP parameter service rather than the message manager.
            rows.tbBillList = ErpParametersServer.Resend(data);
            return new ResponseResult { status = 0, message = "OK", data = rows };
        }
        catch (Exception e)
        {
            return ResponseResult.ResponseError(e);
        }
    }

     [HttpPost("SetError")]
    public ResponseResult SetError([FromBody] MessageCenter data)
    {
        try
        {
            dynamic rows = new ExpandoObject();
            rows.tbBillList = m.SetError(data);
            return new ResponseResult { status = 0, message = "OK", data = rows };
        }
        catch (Exception e)
        {
            return ResponseResult.ResponseError(e);
        }
    }
    
  
    [HttpPost("GetByPid")]
    public ResponseResult GetByPid([FromBody] JObject data)
    {
        // Parsed before the try block, so a missing pid key or a value Convert.ToDecimal rejects
        // throws out of the action instead of becoming a ResponseError result; for example,
        // {"pid": 12} gives 12m.
        decimal pid = Convert.ToDecimal(data["pid"].ToString());
        try
        {
            dynamic rows = new ExpandoObject();
            // Fetches the parent record by its own id, then every record whose Pid points at it.
            MessageCenter parentRow = m.GetById(pid);
            //创建MessageCenter类型的集合对象
            List<MessageCenter> childRows = m.GetList(it => it.Pid == pid);
            //添加进去
            childRows.Add(parentRow);

            // The children come first and the parent is appended last; for pid 12 with two
            // children the list has three entries, with the parent at index 2.
            rows.tbBillList = childRows;
            return new ResponseResult { status = 0, message = "OK", data = rows };
        }
        catch (Exception e)
        {
            return ResponseResult.ResponseError(e);
        }
    }

    [HttpPost("getPushFailed")]
    public ResponseResult getPushFailed(MessageCenter query)
    {
        try
        {
            dynamic rows = new ExpandoObject();
            // The query object is passed whole to GetPushFailedPage and, as with Resend, is bound
            // from the body.
            rows.tbBillList = m.GetPushFailedPage(query);
            return new ResponseResult { status = 0, message = "OK", data = rows };
        }
        catch (Exception e)
        {
            return ResponseResult.ResponseError(e);
        }
    }

    /// <summary>
    /// 获取实体对象集合
    /// </summary>
    [HttpPost("GetList")]
    public ResponseResult GetList()
    {
        try
        {
            dynamic rows = new ExpandoObject();
            rows.tbBillList = m.GetList();
            return new ResponseResult { status = 0, message = "OK", data = rows };
        }
        catch (Exception e)
        {
            return ResponseResult.ResponseError(e);
        }
    }

    /// <summary>
    /// 根据主键获取实体数据
    /// </summary>
    [HttpPost("GetById")]
    public ResponseResult GetById([FromBody] JObject data)
    {
        // As in GetByPid, the id is converted outside the try block, so a missing or non-numeric
        // id is not caught by ResponseError.
        decimal id = Convert.ToDecimal(data["id"].ToString());
        try
        {
            dynamic rows = new ExpandoObject();
            rows.tbBillList = m.GetById(id);
            return new ResponseResult { status = 0, message = "OK", data = rows };
        }
        catch (Exception e)
        {
            return ResponseResult.ResponseError(e);
        }
    }

    /// <summary>
    /// 根据主键批量删除
    /// </summary>
    [HttpPost("DeleteByIds")]
    public ResponseResult DeleteByIds([FromBody] object[] ids)
    {
        try
        {
            dynamic rows = new ExpandoObject();
            // The raw ids array from the body is passed through unchanged to the manager.
            rows.tbBillList = m.DeleteByIds(ids);
            return new ResponseResult { status = 0, message = "OK", data = rows };
        }
        catch (Exception e)
        {
            return ResponseResult.ResponseError(e);
        }
    }

    /// <summary>
    /// 添加实体
    /// </summary>
    [HttpPost("Insert")]
    public ResponseResult Add([FromBody] MessageCenter data)
    {
        try
        {
            dynamic rows = new ExpandoObject();
            // The Insert route maps to the Add action, which calls the manager's save method.
            rows.tbBillList = m.save(data);
            return new ResponseResult { status = 0, message = "OK", data = rows };
        }
        catch (Exception e)
        {
            return ResponseResult.ResponseError(e);
        }
    }

    /// <summary>
    /// 添加并返回自增长列主键值
    /// </summary>
    [HttpPost("InsertReturnIdentity")]
    public ResponseResult InsertReturnIdentity([FromBody] MessageCenter data)
    {
        try
        {
            dynamic rows = new ExpandoObject();
            rows.tbBillList = m.InsertReturnIdentity(data);
            return new ResponseResult { status = 0, message = "OK", data = rows };
        }
        catch (Exception e)
        {
            return ResponseResult.ResponseError(e);
        }
    }

    /// <summary>
    /// 修改实体
    /// </summary>
    [HttpPost("Update")]
    public ResponseResult Update([FromBody] MessageCenter data)
    {
        try
        {
            dynamic rows = new ExpandoObject();
            rows.tbBillList = m.Update(data);
            return new ResponseResult { status = 0, message = "OK", data = rows };
        }
        catch (Exception e)
        {
            return ResponseResult.ResponseError(e);
        }
    }
}
