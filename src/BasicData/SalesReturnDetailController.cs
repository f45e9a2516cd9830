/*
 * Serves HTTP POST endpoints for sales-return detail rows, with each action forwarding to one
 * SalesReturnDetailManager call. The insert and update actions accept a SalesReturnNoticeDetail
 * body. Each successful call is wrapped the same way: the manager's return value goes on an
 * ExpandoObject as tbBillList, inside a ResponseResult with status 0 and message OK. Exceptions
 * are caught per action and converted by ResponseResult.ResponseError.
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
    /// The [controller] token yields the prefix api/SalesReturnDetail, and [ApiController] rejects
    /// invalid bodies with 400 before the action code runs.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class SalesReturnDetailController : ControllerBase
    {
        /// <summary>
        /// Built anew with each controller instance, which by default means once per request.
        /// </summary>
        private readonly SalesReturnDetailManager _repository = new SalesReturnDetailManager();

        /// <summary>
        /// 查询列表
        /// </summary>
        /// <returns></returns>
        [HttpPost("GetList")]
        public ResponseResult GetList()
        {
            try
            {
                // An ExpandoObject serializes as a JSON object whose properties are those set at
                // runtime, here just tbBillList.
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
                // Because the catch returns a value rather than rethrowing, the caller still gets
                // a normal HTTP response and must read status and message to tell success from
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
            // Without [FromBody], the int id is read from the query string, e.g. ?id=12; if it is
            // omitted, the action runs with id 0 and no binding error.
            try
            {
                dynamic obj = new ExpandoObject();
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
            try
            {
                dynamic obj = new ExpandoObject();
                // Each element of ids is dynamic, so its type is whatever the JSON body held, and
                // that value reaches DeleteByIds as it is.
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
        public ResponseResult Add([FromBody]SalesReturnNoticeDetail data)
        {
            try
            {
                dynamic obj = new ExpandoObject();
                // Served at api/SalesReturnDetail/Insert even though the method is Add; the body
                // must deserialize into a SalesReturnNoticeDetail.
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
        public ResponseResult InsertReturnIdentity([FromBody]SalesReturnNoticeDetail data)
        {
            try
            {
                dynamic obj = new ExpandoObject();
                // This result is what distinguishes the route from Insert, yet clients still read
                // it from tbBillList.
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
        public ResponseResult Update([FromBody]SalesReturnNoticeDetail data)
        {
            try
            {
                dynamic obj = new ExpandoObject();
                // Update receives the complete bound SalesReturnNoticeDetail, and its result is
                // returned under the same tbBillList key as every other action.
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
                // A failure on the update path is reported through ResponseError like the other
                // actions, with no distinct handling.
                return ResponseResult.ResponseError(ex);
            }
        }
    }
}
