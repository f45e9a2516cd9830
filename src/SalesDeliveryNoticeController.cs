/*
 * Exposes HTTP POST endpoints for sales delivery notices. Each endpoint forwards its input to a
 * SalesDeliveryNoticeManager and wraps the outcome in a ResponseResult, whose data is a dynamic
 * object with a single tbBillList property. Save and SaveList also build a MessageCenter record
 * holding the table name, target address, method and serialized payload. They mark that record by
 * outcome and persist it through MessageCenterManager. The other endpoints only forward the call,
 * and any exception thrown is turned into ResponseResult.ResponseError.
 */
using System.Dynamic;
using Microsoft.AspNetCore.Mvc;
using MES.Service.Dto.webApi;
using MES.Service.Modes;
using MES.Service.Modes.SalesDeliveryNotice;
using MES.Service.service;
using MES.Service.util;
using Newtonsoft.Json;
 

namespace MESApplication.Controllers;

/// <summary>
/// Because of [ApiController], complex parameters such as ErpSalesDelivery bind from the request
/// body even without [FromBody], while simple ones such as int bind from the query string.
/// </summary>
[ApiController]
[Route("api/[controller]")]
public class SalesDeliveryNoticeController : ControllerBase
{
    #region 可编辑区域

    /// <summary>
    /// 接口的消息体
    /// </summary>
    private readonly MessageCenterManager _manager = new MessageCenterManager();
    /// <summary>
    /// 服务接口
    /// </summary>
    private SalesDeliveryNoticeManager m = new SalesDeliveryNoticeManager();
    /// <summary>
    /// 推送的方法
    /// </summary>
    private readonly string METHOD = "POST";
    /// <summary>
    /// 推送的表名
    /// </summary>
    private readonly string TableName = "SALES_DELIVERY_NOTICE";
    /// <summary>
    /// 推送的地址
    /// </summary>
    private readonly string URL = "http://localhost:10054/api/SalesDeliveryNotice/";

    /// <summary>
    /// 保存数据
    /// </summary>
    /// <param name="salesOrder"></param>
    [HttpPost("Save")]
    public ResponseResult Save(ErpSalesDelivery salesOrder)
    {
        // The record is built before the try so that the catch block can still complete and save
        // it when m.Save throws.
        MessageCenter message = new MessageCenter();
        message.TableName = TableName;
        message.Url = URL + "Save";
        message.Method = METHOD;
        // The payload is serialized before the manager runs, so the stored Data reflects what the
        // caller sent, even when saving fails.
        message.Data = JsonConvert.SerializeObject(salesOrder);
        message.Status = 1;
        message.CreateBy = "PL017";

        try
        {
            dynamic mes = new ExpandoObject();
            bool result = m.Save(salesOrder);
            mes.tbBillList = result;
            // Result becomes 1 only when m.Save returns true; a false return leaves it at 0.
            message.Result = 0;
            if (result)
            {
                message.Result = 1;
            }
            // DealWith 1 means the call finished without an exception, even if Result is 0.
            message.DealWith = 1;
            _manager.save(message);
            // Status 0 and "OK" are returned whether result was true or false, so callers must
            // read tbBillList to learn the boolean outcome.
            return new ResponseResult
            {
                status = 0,
                message = "OK",
                data = mes
            };
        }
        catch (Exception z)
        {
            // On an exception, Result and DealWith are both 0 and ResultData carries the exception
            // message; the record is saved before the error response is built.
            message.Result = 0;
            message.DealWith = 0;
            message.ResultData = z.Message;
            _manager.save(message);
            return ResponseResult.ResponseError(z);
        }
    }

    /// <summary>
    /// 保存数据
    /// </summary>
    /// <param name="units"></param>
    [HttpPost("SaveList")]
    public ResponseResult SaveList(List<ErpSalesDelivery> units)
    {
        // This follows the same logging flow as Save, but the whole list is serialized as one JSON
        // array, so each request produces one record, not one per item.
        MessageCenter message = new MessageCenter();
        message.TableName = TableName;
        message.Url = URL + "SaveList";
        message.Method = METHOD;
        message.Data = JsonConvert.SerializeObject(units);
        message.Status = 1;
        message.CreateBy = "PL017";

        try
        {
            dynamic mes = new ExpandoObject();
            // One boolean covers the entire list, so a partial outcome cannot be told apart from
            // the response.
            bool result = m.SaveList(units);
            mes.tbBillList = result;
            message.Result = 0;
            if (result)
            {
                message.Result = 1;
            }
            message.DealWith = 1;
            _manager.save(message);
            return new ResponseResult
            {
                status = 0,
                message = "OK",
                data = mes
            };
        }
        catch (Exception z)
        {
            message.Result = 0;
            message.DealWith = 0;
            message.ResultData = z.Message;
            _manager.save(message);
            return ResponseResult.ResponseError(z);
        }
    }

    /// <summary>
    /// 获取数据列表
    /// </summary>
    /// <returns></returns>
    [HttpPost("GetList")]
    public ResponseResult GetList()
    {
        try
        {
            dynamic mes = new ExpandoObject();
            // Unlike the save endpoints, this read endpoint writes no MessageCenter record.
            mes.tbBillList = m.GetList();
            return new ResponseResult { status = 0, message = "OK", data = mes };
        }
        catch (Exception ex)
        {
            return ResponseResult.ResponseError(ex);
        }
    }

    /// <summary>
    /// 通过ID获取数据
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    [HttpPost("GetById")]
    public ResponseResult GetById(int id)
    {
        try
        {
            dynamic mes = new ExpandoObject();
            // The id comes from the query string, and whatever m.GetById returns is passed through
            // unchanged.
            mes.tbBillList = m.GetById(id);
            return new ResponseResult { status = 0, message = "OK", data = mes };
        }
        catch (Exception ex)
        {
            return ResponseResult.ResponseError(ex);
        }
    }

    /// <summary>
    /// 通过ID删除数据,支持批量删除
    /// </summary>
    /// <param name="ids"></param>
    /// <returns></returns>
    [HttpPost("DeleteByIds")]
    public ResponseResult DeleteByIds([FromBody]object[] ids)
    {
        try
        {
            dynamic mes = new ExpandoObject();
            // The ids array arrives from the JSON body as untyped objects and is handed to the
            // manager as is, so several rows can be deleted in one call.
            mes.tbBillList = m.DeleteByIds(ids);
            return new ResponseResult { status = 0, message = "OK", data = mes };
        }
        catch (Exception ex)
        {
            return ResponseResult.ResponseError(ex);
        }
    }

    /// <summary>
    /// 单行数据插入
    /// </summary>
    /// <returns></returns>
    [HttpPost("Insert")]
    public ResponseResult Add([FromBody] SalesDeliveryNotice data)
    {
        try
        {
            dynamic mes = new ExpandoObject();
            // The C# method is named Add, but the route exposes it as Insert.
            mes.tbBillList = m.Insert(data);
            return new ResponseResult { status = 0, message = "OK", data = mes };
        }
        catch (Exception ex)
        {
            return ResponseResult.ResponseError(ex);
        }
    }

    /// <summary>
    /// 插入成功返回自增id
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    [HttpPost("InsertReturnIdentity")]
    public ResponseResult InsertReturnIdentity([FromBody] SalesDeliveryNotice data)
    {
        try
        {
            dynamic mes = new ExpandoObject();
            // According to its summary, tbBillList here holds the auto-increment id that
            // m.InsertReturnIdentity returns for the new row.
            mes.tbBillList = m.InsertReturnIdentity(data);
            return new ResponseResult { status = 0, message = "OK", data = mes };
        }
        catch (Exception ex)
        {
            return ResponseResult.ResponseError(ex);
        }
    }

    /// <summary>
    /// 更新单个实体
    /// </summary>
    /// <returns></returns>
    [HttpPost("Update")]
    public ResponseResult Update([FromBody] SalesDeliveryNotice data)
    {
        try
        {
            dynamic mes = new ExpandoObject();
            // The manager's update result is returned unchanged, with no check made here that a
            // row was matched.
            mes.tbBillList = m.Update(data);
            return new ResponseResult { status = 0, message = "OK", data = mes };
        }
        catch (Exception ex)
        {
            return ResponseResult.ResponseError(ex);
        }
    }

    #endregion
}
