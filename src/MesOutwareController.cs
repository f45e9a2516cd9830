/*
 * Exposes POST endpoints for outbound-shipment records, passes each request to MesOutwareManager
 * and wraps what it returns in a ResponseResult whose data holds one tbBillList property. Save,
 * SaveList and Delete also fill a MessageCenter audit record before calling the manager (table,
 * endpoint address, method, serialized request). They persist it through MessageCenterManager on
 * both success and failure, with Result and DealWith set from the outcome. The other endpoints
 * only forward to the manager. Any exception caught here is returned through
 * ResponseResult.ResponseError instead of status 0.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using MES.Service.Dto.webApi;
using MES.Service.Modes;
using MES.Service.service;
using MES.Service.util;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using SqlSugar;

namespace MESApplication.Controllers
{
    /// <summary>
    /// With ApiController, complex parameters without an attribute bind from the JSON body, so
    /// Save, SaveList and Delete read the body even without FromBody.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class MesOutwareController : ControllerBase
    {
        /// <summary>
        /// ASP.NET Core creates a controller per request by default, so these managers are new for
        /// each request, not shared.
        /// </summary>
        private readonly MessageCenterManager _manager = new MessageCenterManager();

        /// <summary>
        /// 服务封装
        /// </summary>
        private MesOutwareManager outwareManager = new MesOutwareManager();
        /// <summary>
        /// Copied into every audit record so each entry names the HTTP method, the table and the
        /// full endpoint address (base plus action name).
        /// </summary>
        private readonly string METHOD = "POST";
        private readonly string TableName = "MES_OUTWARE";
        private readonly string URL = "http://localhost:10054/api/MesOutware/";

        [HttpPost("Save")]
        public ResponseResult Save(ErpOut OutWare)
        {
            MessageCenter center = new MessageCenter();
            center.TableName = TableName;
            center.Url = URL+"Save";
            center.Method = METHOD;
            // These assignments run before the try block, so an exception here, such as a null
            // ErpOutWares, is neither caught nor recorded below.
            center.PageName = OutWare.ErpOutWares.OutType+"-"+OutWare.ErpOutWares.OutNo;
            center.Title = "销售出货通知单";
            // Keeps the complete request as JSON inside the audit record.
            center.Data = JsonConvert.SerializeObject(OutWare);
            center.Status = 1;
            center.CreateBy = "EMP001";
            try
            {
                dynamic tbBillList = new ExpandoObject();

                // The result is held as dynamic; the if below needs it to convert to bool,
                // otherwise a runtime binder exception is raised and handled by the catch.
                tbBillList.tbBillList = outwareManager.Save(OutWare);

                // Starts as failure and is raised to 1 only when the manager returns true; here
                // DealWith follows Result.
                center.Result = 0;
                center.DealWith = 0;
                if (tbBillList.tbBillList)
                {
                    center.Result = 1;
                    center.DealWith = 1;
                }
                // If this save throws, the catch resets Result and DealWith to 0 and saves the
                // same record a second time.
                _manager.save(center);
                // data serializes as an object with a single member, for example {"tbBillList":
                // true}.
                return new ResponseResult { status = 0, message = "OK", data = tbBillList };
            }
            catch(Exception e)
            {
                // The exception message goes into ResultData so the stored record shows why the
                // call failed.
                center.Result = 0;
                center.DealWith = 0;
                center.ResultData = e.Message;
                _manager.save(center);
                return ResponseResult.ResponseError(e);
            }
           
        }

        [HttpPost("SaveList")]
        public ResponseResult SaveList(List<ErpOut> units)
        {
            // No PageName or Title is set, since a batch has no single bill type and number to
            // name it.
            MessageCenter center = new MessageCenter();
            center.TableName = TableName;
            center.Url = URL + "SaveList";
            center.Method = METHOD;
            center.Data = JsonConvert.SerializeObject(units);
            center.Status = 1;
            center.CreateBy = "EMP001";
            try
            {
                dynamic tbBillList = new ExpandoObject();

                tbBillList.tbBillList = outwareManager.SaveList(units);

                center.Result = 0;
                if (tbBillList.tbBillList)
                {
                    center.Result = 1;
                }   
                // DealWith is 1 whether or not the manager reported success; only Result tells the
                // outcome apart, unlike Save.
                center.DealWith = 1;
                _manager.save(center);
                return new ResponseResult { status = 0, message = "OK", data = tbBillList };
            }
            catch (Exception e)
            {
                center.Result = 0;
                center.DealWith = 0;
                center.ResultData = e.Message;
                _manager.save(center);
                return ResponseResult.ResponseError(e);
            }
        }

        [HttpPost("Delete")]
        public ResponseResult Delete(YFDelete data)
        {
            MessageCenter center = new MessageCenter();
            center.TableName = TableName;
            center.Url = URL + "Delete";
            center.Method = METHOD;
            // Runs before the try block, like Save; the page name joins bill type and bill number,
            // for example type X and number 7 give "X-7".
            center.PageName = data.FBillTypeID + "-" + data.FBillNo;
            center.Title = "销售出货通知单";
            center.Data = JsonConvert.SerializeObject(data);
            center.Status = 1;
            center.CreateBy = "EMP001";
            try
            {
                dynamic tbBillList = new ExpandoObject();

                tbBillList.tbBillList = outwareManager.Delete(data);
                center.Result = 0;
                if (tbBillList.tbBillList)
                {
                    center.Result = 1;
                }
                // As in SaveList, DealWith is 1 even when Result stays 0.
                center.DealWith = 1;
                _manager.save(center);
                return new ResponseResult { status = 0, message = "OK", data = tbBillList };
            }
            catch (Exception e)
            {
                center.Result = 0;
                center.DealWith = 0;
                center.ResultData = e.Message;
                _manager.save(center);
                return ResponseResult.ResponseError(e);
            }
        }
        /// <summary>
        /// 获取列表
        /// </summary>
        [HttpPost("GetList")]
        public ResponseResult GetList()
        {
            // Read-only endpoints write no audit record; errors reach the caller only through
            // ResponseError.
            try
            {
                // 获取列表的值
                dynamic tbBillList = new ExpandoObject();
                tbBillList.tbBillList = outwareManager.GetList();
                return new ResponseResult { status = 0, message = "OK", data = tbBillList };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 根据id获取
        /// </summary>
        [HttpPost("GetById")]
        public ResponseResult GetById(int id)
        {
            // id is a simple type with no FromBody, so it binds from the query string or route
            // rather than the body.
            try
            {
                // 根据id获取的值
                dynamic tbBillList = new ExpandoObject();
                tbBillList.tbBillList = outwareManager.GetById(id);
                return new ResponseResult { status = 0, message = "OK", data = tbBillList };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 根据id集合批量删除
        /// </summary>
        [HttpPost("DeleteByIds")]
        public ResponseResult DeleteByIds([FromBody] object[] ids)
        {
            // ids arrives as a JSON array in the body, and its untyped elements go to the manager
            // unchanged; unlike Delete, nothing is audited.
            try
            {
                // 根据id集合批量删除的值
                dynamic tbBillList = new ExpandoObject();
                tbBillList.tbBillList = outwareManager.DeleteByIds(ids);
                return new ResponseResult { status = 0, message = "OK", data = tbBillList };
            }
            catch (Exception ex)
            {

                return ResponseResult.ResponseError(ex);
            }
        }


        /// <summary>
        /// 添加数据
        /// </summary>
        [HttpPost("Insert")]
        public ResponseResult Add([FromBody] MesOutware data)
        {
            // The route is Insert although the action is named Add; clients address it by the
            // route.
            try
            {
                // 添加数据的值
                dynamic tbBillList = new ExpandoObject();
                tbBillList.tbBillList = outwareManager.Insert(data);
                return new ResponseResult { status = 0, message = "OK", data = tbBillList };
            }
            catch (Exception ex)
            {

                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 添加数据返回自增列
        /// </summary>
        [HttpPost("InsertReturnIdentity")]
        public ResponseResult InsertReturnIdentity([FromBody] MesOutware data)
        {
            try
            {
                // 添加数据返回自增列的值
                dynamic tbBillList = new ExpandoObject();
                // tbBillList carries the identity value the manager returns for the new row.
                tbBillList.tbBillList = outwareManager.InsertReturnIdentity(data);
                return new ResponseResult { status = 0, message = "OK", data = tbBillList };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 根据id修改一条数据
        /// </summary>
        [HttpPost("Update")]
        public ResponseResult Update([FromBody] MesOutware data)
        {
            try
            {
                // 根据id修改一条数据的值
                dynamic tbBillList = new ExpandoObject();
                // tbBillList carries the manager's update result unchanged.
                tbBillList.tbBillList = outwareManager.Update(data);
                return new ResponseResult { status = 0, message = "OK", data = tbBillList };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
    }
}
