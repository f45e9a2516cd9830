/*
 * Exposes warehouse inbound-detail operations as HTTP POST endpoints that forward each request to
 * a single manager object and wrap whatever it returns in a common ResponseResult envelope. Every
 * action follows the same path: the bound input goes to one manager call, the result is stored
 * under a dynamic property named tbBillList, and that object becomes the data of a response with
 * status 0 and message "OK". Any exception thrown inside an action is caught and handed to
 * ResponseResult.ResponseError, so callers get a ResponseResult instead of an unhandled exception.
 * The actions do not depend on each other and need no particular call order.
 */
using System;
using System.Dynamic;
using MES.Service.Dto.service;
using MES.Service.service.Warehouse;
using MES.Service.util;
using MESApplication.Controllers;
using Microsoft.AspNetCore.Mvc;

namespace MESApplication.Controllers.Warehouse
{
    /// <summary>
    /// With ApiController, complex parameters such as WarehouseQuery bind from the JSON body even
    /// without FromBody, and a request that fails model validation gets an automatic 400 before the
    /// action runs; the route resolves to api/MesInvItemInCDetails.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class MesInvItemInCDetailsController : ControllerBase
    {
        /// <summary>
        /// Created inline rather than injected, so each controller instance builds its own manager;
        /// ASP.NET Core normally creates a controller per request.
        /// </summary>
        private readonly MesInvItemInCDetailsManager m = new MesInvItemInCDetailsManager();

        /// <summary>
        /// 审核
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost("Audit")]
        public ResponseResult Audit(WarehouseQuery entity)
        {
            try
            {
                // An ExpandoObject with a tbBillList member makes the payload serialize as an
                // object with a tbBillList property rather than as a bare value, which keeps every
                // endpoint's data shape the same for clients.
                dynamic tbBillList = new ExpandoObject();
                tbBillList.tbBillList = m.audit(entity);
                var result = new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList
                };
                return result;

            }
            catch (Exception ex)
            {
                // Catching Exception means any failure from the manager, including a null or
                // malformed query, is turned into an error ResponseResult instead of propagating.
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// Shares Audit's envelope and error handling; only the manager call differs.
        /// </summary>
        [HttpPost("DeApprove")]
        public ResponseResult DeApprove(WarehouseQuery entity)
        {
            try
            {
                dynamic tbBillList = new ExpandoObject();
                tbBillList.tbBillList = m.deApprove(entity);
                var result = new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList
                };
                return result;

            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 获取采购库
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost("GetPurchaseInventory")]
        public ResponseResult GetPurchaseInventory(WarehouseQuery entity)
        {
            try
            {
                dynamic tbBillList = new ExpandoObject();
                // Whatever the manager returns is passed through without checks, so an empty or
                // null result still comes back with status 0.
                tbBillList.tbBillList = m.getPurchaseInventory(entity);
                var result = new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList
                };
                return result;

            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// 条码列表
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost("GetInvItemInsList")]
        public ResponseResult GetInvItemInsList(WarehouseQuery entity)
        {
            try
            {
                dynamic tbBillList = new ExpandoObject();
                // The manager returns a tuple: Item1 holds the rows for this request and Item2 the
                // row count, which is reported separately so a client can page without a second
                // call.
                var queryResult = m.GetInvItemInsList(entity);
                var rowCount = queryResult.Item2;
                tbBillList.tbBillList = queryResult.Item1;
            
                // This is the only action that fills TotalCount; the others leave it at whatever
                // default ResponseResult has.
                var result = new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList,
                    TotalCount = rowCount
                };
                return result;
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// 扫描条码保存条码信息
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost("SaveBarCodes")]
        public ResponseResult SaveBarCodes(WarehouseQuery entity)
        {
            try
            {
                dynamic tbBillList = new ExpandoObject();
                // The request's barcode data goes to the manager as the whole WarehouseQuery; any
                // per-barcode checks happen there, and a failure surfaces through the catch below.
                tbBillList.tbBillList = m.SaveBarCodes(entity);

                var result = new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList
                };
                return result;
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// 扫描条码保存消息中心
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        [HttpPost("SaveMessageCenter")]
        public ResponseResult SaveMessageCenter(WarehouseQuery entity)
        {
            try
            {
                dynamic tbBillList = new ExpandoObject();
                // Same envelope as SaveBarCodes but calls the manager's message-center save with
                // the same query object.
                tbBillList.tbBillList = m.SaveMessageCenter(entity);
                var result = new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList
                };
                return result;
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        #region 基础增删改查
        /// <summary>
        /// 获取列表
        /// </summary>
        /// <returns></returns>
        [HttpPost("GetList")]
        public ResponseResult GetList()
        {
            try
            {
                dynamic tbBillList = new ExpandoObject();
                // Takes no filter, so the result is whatever the manager's GetList returns for the
                // whole set, with no paging or TotalCount.
                tbBillList.tbBillList = m.GetList();
                var result = new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList
                };
                return result;
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// id获取
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpPost("GetById")]
        public ResponseResult GetById(int id)
        {
            try
            {
                dynamic tbBillList = new ExpandoObject();
                // Because id is a simple type without FromBody, ApiController binds it from the
                // route or query string, so a client must send it as ?id=5 even though the verb is
                // POST.
                tbBillList.tbBillList = m.GetById(id);
                var result = new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList
                };
                return result;
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }

        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpPost("DeleteByIds")]
        public ResponseResult DeleteByIds([FromBody] object[] ids)
        {
            try
            {
                dynamic tbBillList = new ExpandoObject();
                // The body must be a JSON array; its elements are passed to the manager as untyped
                // objects, and an empty array is forwarded as is.
                tbBillList.tbBillList = m.DeleteByIds(ids);
                var result = new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList
                };
                return result;
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// 增加
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        [HttpPost("Insert")]
        public ResponseResult Add([FromBody] MES.Service.Modes.MesInvItemInCDetails data)
        {
            try
            {
                dynamic tbBillList = new ExpandoObject();
                // The route segment is Insert although the method is named Add; clients must call
                // api/MesInvItemInCDetails/Insert.
                tbBillList.tbBillList = m.Insert(data);
                var result = new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList
                };
                return result;
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        [HttpPost("InsertReturnIdentity")]
        public ResponseResult InsertReturnIdentity([FromBody] MES.Service.Modes.MesInvItemInCDetails data)
        {
            try
            {
                dynamic tbBillList = new ExpandoObject();
                // Differs from Insert only in calling the manager's InsertReturnIdentity, whose
                // result is returned in tbBillList.
                tbBillList.tbBillList = m.InsertReturnIdentity(data);
                var result = new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList
                };
                return result;
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// 修改
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        [HttpPost("Update")]
        public ResponseResult Update([FromBody] MES.Service.Modes.MesInvItemInCDetails data)
        {
            try
            {
                dynamic tbBillList = new ExpandoObject();
                // The full entity from the body is passed to the manager, so fields the client
                // omits arrive with their default values.
                tbBillList.tbBillList = m.Update(data);
                var result = new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList
                };
                return result;
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        #endregion
    }
}
