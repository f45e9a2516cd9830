/*
 * Exposes HTTP POST endpoints for delivery-note detail records, and each one forwards the request
 * to a single MesDeliveryDetailsManager call. Every action follows the same pattern: call the
 * manager, put its return value on a dynamic object under the key tbBillList, and wrap that object
 * in a ResponseResult with status 0 and message OK. Any exception thrown on that path is turned
 * into a response by ResponseResult.ResponseError instead of leaving the action.
 */
using System;
using System.Dynamic;
using Microsoft.AspNetCore.Mvc;
using MES.Service.util;
using MES.Service.Modes;
using MES.Service.service.BasicData;

namespace MESApplication.Controllers.BasicData
{
    /// <summary>
    /// [ApiController] makes a body that fails model validation return 400 before any action runs,
    /// and [controller] resolves to MesDeliveryNoteDetails, so the endpoints are
    /// api/MesDeliveryNoteDetails/GetList and so on.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class MesDeliveryNoteDetailsController : ControllerBase
    {
        /// <summary>
        /// ASP.NET Core creates a controller per request by default, so each request gets its own
        /// manager from this initializer and nothing is shared between requests through this field.
        /// </summary>
        private readonly MesDeliveryDetailsManager _repository = new MesDeliveryDetailsManager();

        /// <summary>
        /// 查询列表
        /// </summary>
        /// <returns></returns>
        [HttpPost("GetList")]
        public ResponseResult GetList()
        {
            // The try covers both the manager call and the building of the response, so a failure
            // in either one reaches ResponseError.
            try
            {
                // The manager's result is nested under tbBillList rather than returned directly,
                // so clients read data.tbBillList for every action here, whatever the operation.
                dynamic obj = new ExpandoObject();
                obj.tbBillList = _repository.GetList();
                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = obj,
                };
            }
            catch (Exception ex)
            {
                // The error result is returned as an ordinary value, so the HTTP status stays the
                // success status and clients must inspect the ResponseResult fields to detect a
                // failure.
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// 根据id查询
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpPost("GetById")]
        public ResponseResult GetById(int id)
        {
            // id has no binding attribute, so under [ApiController] it is bound from the query
            // string, e.g. POST api/MesDeliveryNoteDetails/GetById?id=5; if it is absent, it keeps
            // its default of 0.
            try
            {
                dynamic obj = new ExpandoObject();
                // Whatever GetById returns for an id with no matching record is passed through
                // unchanged.
                obj.tbBillList = _repository.GetById(id);
                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = obj,
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
		/// <summary>
        /// 根据IDS批量删除
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpPost("DeleteByIds")]
        public ResponseResult DeleteByIds([FromBody]dynamic[] ids)
        {
            // The ids come from a JSON array in the body, e.g. [1, 2, 3]; because the elements are
            // dynamic, whatever the serializer produces for each one is handed to DeleteByIds
            // without conversion.
            try
            {
                dynamic obj = new ExpandoObject();
                obj.tbBillList = _repository.DeleteByIds(ids);
                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = obj,
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// 插入实体
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        [HttpPost("Insert")]
        public ResponseResult Add([FromBody]MesDeliveryNoteDetails data)
        {
            try
            {
                dynamic obj = new ExpandoObject();
                // The route segment is Insert while the method is named Add, so the URL comes from
                // the HttpPost template, not from the method name.
                obj.tbBillList = _repository.Insert(data);
                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = obj,
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// 插入并返回自增ID值
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        [HttpPost("InsertReturnIdentity")]
        public ResponseResult InsertReturnIdentity([FromBody]MesDeliveryNoteDetails data)
        {
            try
            {
                dynamic obj = new ExpandoObject();
                // Clients that need the new key call this route rather than Insert; the value
                // InsertReturnIdentity yields is placed under tbBillList like every other result.
                obj.tbBillList = _repository.InsertReturnIdentity(data);
                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = obj,
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// 更新实体
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        [HttpPost("Update")]
        public ResponseResult Update([FromBody]MesDeliveryNoteDetails data)
        {
            try
            {
                dynamic obj = new ExpandoObject();
                // The whole entity bound from the body is passed to the manager as it arrives, and
                // Update's return value comes back under tbBillList.
                obj.tbBillList = _repository.Update(data);
                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = obj,
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
    }
}
