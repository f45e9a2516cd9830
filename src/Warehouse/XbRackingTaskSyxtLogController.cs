/*
 * Exposes plain list, lookup, delete, insert and update endpoints for XbRackingTaskSyxtLog
 * records, and forwards each call directly to one XbRackingTaskSyxtLogManager instance. Each
 * successful result is placed in an ExpandoObject under tbBillList and returned with status 0. Any
 * exception is turned into ResponseResult.ResponseError. Unlike the audit-logged controllers,
 * these actions write no MessageCenter record.
 */
using Masuit.Tools;
using MES.Service.Modes;
using MES.Service.service.Warehouse;
using MES.Service.util;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Dynamic;

namespace MESApplication.Controllers.Warehouse
{
    [ApiController]
    [Route("api/[controller]")]
    public class XbRackingTaskSyxtLogController : ControllerBase
    {
        /// <summary>
        /// A single manager instance is shared by all actions of this controller instance.
        /// </summary>
        private readonly XbRackingTaskSyxtLogManager m = new XbRackingTaskSyxtLogManager();
        [HttpPost("GetList")]
        public ResponseResult GetList()
        {
            try
            {
                dynamic resData = new ExpandoObject();
                // The manager result is passed through as is; this action applies no filtering or
                // paging.
                resData.tbBillList = m.GetList();
                return new ResponseResult { status = 0, message = "OK", data = resData };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// Because the action is under ApiController and id is a simple type without FromBody, id
        /// is bound from the query string or route rather than from the JSON body.
        /// </summary>
        [HttpPost("GetById")]
        public ResponseResult GetById(decimal id)
        {
            try
            {
                dynamic resData = new ExpandoObject();
                resData.tbBillList = m.GetById(id);
                return new ResponseResult { status = 0, message = "OK", data = resData };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// The ids arrive as a JSON array in the body, typed as object, and are handed to the
        /// manager without any conversion.
        /// </summary>
        [HttpPost("DeleteByIds")]
        public ResponseResult DeleteByIds([FromBody] object[] ids)
        {
            try
            {
                dynamic resData = new ExpandoObject();
                resData.tbBillList = m.DeleteByIds(ids);
                return new ResponseResult { status = 0, message = "OK", data = resData };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// The route name is Insert even though the C# method is named Add, so clients must call
        /// the Insert path.
        /// </summary>
        [HttpPost("Insert")]
        public ResponseResult Add([FromBody] XbRackingTaskSyxtLog data)
        {
            try
            {
                dynamic resData = new ExpandoObject();
                resData.tbBillList = m.Insert(data);
                return new ResponseResult { status = 0, message = "OK", data = resData };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// Returns whatever InsertReturnIdentity yields, which by its name is the new row's
        /// identity value.
        /// </summary>
        [HttpPost("InsertReturnIdentity")]
        public ResponseResult InsertReturnIdentity([FromBody] XbRackingTaskSyxtLog data)
        {
            try
            {
                dynamic resData = new ExpandoObject();
                resData.tbBillList = m.InsertReturnIdentity(data);
                return new ResponseResult { status = 0, message = "OK", data = resData };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// The whole entity comes from the body, and the manager's return value is passed back
        /// unchanged.
        /// </summary>
        [HttpPost("Update")]
        public ResponseResult Update([FromBody] XbRackingTaskSyxtLog data)
        {
            try
            {
                dynamic resData = new ExpandoObject();
                resData.tbBillList = m.Update(data);
                return new ResponseResult { status = 0, message = "OK", data = resData };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
    }
}
