/*
 * Exposes warehouse outbound-detail operations as POST endpoints. Each action passes its input to
 * one shared manager and puts the result on a new ExpandoObject under a single tbBillList
 * property. On success it returns status 0 with message "OK". Any exception is turned into an
 * error ResponseResult instead of propagating, so callers must check status rather than rely on
 * HTTP failure codes.
 */
using Microsoft.AspNetCore.Mvc;
using MES.Service.Dto.service;
using MES.Service.Modes;
using MES.Service.service.Warehouse;
using MES.Service.util;
using System;
using System.Dynamic;

namespace MESApplication.Controllers.Warehouse
{
    /// <summary>
    /// The [controller] token drops the Controller suffix, so GetOutItemList is reached at POST
    /// api/MesInvItemOutCDetails/GetOutItemList.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class MesInvItemOutCDetailsController : ControllerBase
    {
        /// <summary>
        /// A new manager is built with each controller instance. Nothing else here holds state
        /// between actions.
        /// </summary>
        private readonly MesInvItemOutCDetailsManager manager = new MesInvItemOutCDetailsManager();
        /// <summary>
        /// Under [ApiController], the complex WarehouseQuery parameter is inferred to come from the
        /// request body.
        /// </summary>
        [HttpPost("GetOutItemList")]
        public ResponseResult GetOutItemList(WarehouseQuery query)
        {
            try
            {
                // Clients read the payload as data.tbBillList whatever the manager returns, so
                // changing this property name breaks every consumer of these endpoints.
                dynamic tbBillList = new ExpandoObject();
                tbBillList.tbBillList = manager.GetOutList(query);
                return new ResponseResult { status = 0, message = "OK", data = tbBillList };
            }
            catch (Exception ex)
            {
                // Catching every exception here means a failed query still comes back through the
                // normal ResponseResult shape that ResponseError builds.
                return ResponseResult.ResponseError(ex);
            }
        }
        [HttpPost("GetFormList")]
        public ResponseResult GetFormList(WarehouseQuery query)
        {
            try
            {
                dynamic tbBillList = new ExpandoObject();
                tbBillList.tbBillList = manager.GetFormList(query);
                return new ResponseResult { status = 0, message = "OK", data = tbBillList };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// This endpoint changes stored state through the manager's confirmReceipt, unlike the two
        /// query endpoints above that share its WarehouseQuery input.
        /// </summary>
        [HttpPost("ConfirmReceipt")]
        public ResponseResult ConfirmReceipt(WarehouseQuery query)
        {
            try
            {
                dynamic tbBillList = new ExpandoObject();
                tbBillList.tbBillList = manager.confirmReceipt(query);
                return new ResponseResult { status = 0, message = "OK", data = tbBillList };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 查询列表
        /// </summary>
        /// <returns></returns>
        [HttpPost("GetList")]
        public ResponseResult GetList()
        {
            try
            {
                dynamic tbBillList = new ExpandoObject();
                tbBillList.tbBillList = this.manager.GetList();
                return new ResponseResult { status = 0, message = "OK", data = tbBillList };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }


        /// <summary>
        /// 根据Id查询
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpPost("GetById")]
        public ResponseResult GetById(int id)
        {
            // The id is a simple type with no route placeholder, so [ApiController] binds it from
            // the query string rather than the body.
            try
            {
                dynamic tbBillList = new ExpandoObject();
                tbBillList.tbBillList = this.manager.GetById(id);
                return new ResponseResult { status = 0, message = "OK", data = tbBillList };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 根据Id集合批量删除
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpPost("DeleteByIds")]
        public ResponseResult DeleteByIds([FromBody] object[] ids)
        {
            // The ids arrive as an untyped JSON array in the body. The manager alone decides how
            // each element is read as a key.
            try
            {
                dynamic tbBillList = new ExpandoObject();
                tbBillList.tbBillList = manager.DeleteByIds(ids);
                return new ResponseResult { status = 0, message = "OK", data = tbBillList };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }



        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        [HttpPost("Insert")]
        public ResponseResult Add([FromBody] MesInvItemOutCDetails data)
        {
            // Although the method is named Add, its route segment is Insert.
            try
            {
                dynamic tbBillList = new ExpandoObject();
                tbBillList.tbBillList = this.manager.Insert(data);
                return new ResponseResult { status = 0, message = "OK", data = tbBillList };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 新增返回自增Id
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        [HttpPost("InsertReturnIdentity")]
        public ResponseResult InsertReturnIdentity([FromBody] MesInvItemOutCDetails data)
        {
            // This differs from Insert only in calling InsertReturnIdentity, so the generated key,
            // not the insert result, is placed under tbBillList.
            try
            {
                dynamic tbBillList = new ExpandoObject();
                tbBillList.tbBillList = this.manager.InsertReturnIdentity(data);
                return new ResponseResult { status = 0, message = "OK", data = tbBillList };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 编辑
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        [HttpPost("Update")]
        public ResponseResult Update([FromBody] MesInvItemOutCDetails data)
        {
            try
            {
                // The whole entity comes from the body and is passed to the manager's Update
                // unchanged. No fields are checked or merged here.
                dynamic tbBillList = new ExpandoObject();
                tbBillList.tbBillList = this.manager.Update(data);
                return new ResponseResult { status = 0, message = "OK", data = tbBillList };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
    }
}
