/*
 * HTTP endpoints for sales delivery notice detail records. Each action passes its input straight
 * to a `SalesDeliveryNoticeDetailManager` with no validation of its own. On success, the manager's
 * result goes into an `ExpandoObject` under `tbBillList` and is returned with `status` 0 and
 * message "OK". Any exception is handed to `ResponseResult.ResponseError` instead.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using MES.Service.service;
using System.Runtime.ConstrainedExecution;
using MES.Service.Modes;
using MES.Service.util;


namespace MESApplication.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class SalesDeliveryNoticeDetailController : ControllerBase
    {
        /// <summary>
        /// One manager is created per controller instance and shared by every action in it.
        /// </summary>
        private readonly SalesDeliveryNoticeDetailManager m = new SalesDeliveryNoticeDetailManager();
        [HttpPost("GetList")]
        public ResponseResult GetList()
        {
            try
            {
                dynamic result = new System.Dynamic.ExpandoObject();
                // The key is always `tbBillList`, so clients read the payload from
                // `data.tbBillList`.
                result.tbBillList = m.GetList();
                return new ResponseResult { status = 0, message = "OK", data = result };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }
        
        /// <summary>
        /// `id` has no binding attribute. Under `[ApiController]` a simple type like this binds
        /// from the route or query string, not from the POST body.
        /// </summary>
        [HttpPost("GetById")]
        public ResponseResult GetById(int id)
        {
            try
            {
                dynamic result = new System.Dynamic.ExpandoObject();
                result.tbBillList = m.GetById(id);
                return new ResponseResult { status = 0, message = "OK", data = result };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }
        
        /// <summary>
        /// The ids arrive as an untyped JSON array and are passed on as-is. Whatever the manager
        /// returns is still placed under `tbBillList`.
        /// </summary>
        [HttpPost("DeleteByIds")]
        public ResponseResult DeleteByIds([FromBody] object[] ids)
        {
            try
            {
                dynamic result = new System.Dynamic.ExpandoObject();
                result.tbBillList = m.DeleteByIds(ids);
                return new ResponseResult { status = 0, message = "OK", data = result };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }

        /// <summary>
        /// The route is "Insert" even though the method is named `Add`, so clients must call
        /// `api/SalesDeliveryNoticeDetail/Insert`.
        /// </summary>
        [HttpPost("Insert")]
        public ResponseResult Add([FromBody] SalesDeliveryNoticeDetail data)
        {
            try
            {
                dynamic result = new System.Dynamic.ExpandoObject();
                result.tbBillList = m.Insert(data);
                return new ResponseResult { status = 0, message = "OK", data = result };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }

        /// <summary>
        /// This works like `Insert` above: the whole body binds to one record, and the manager's
        /// return value is wrapped under `tbBillList`.
        /// </summary>
        [HttpPost("InsertReturnIdentity")]
        public ResponseResult InsertReturnIdentity([FromBody] SalesDeliveryNoticeDetail data)
        {
            try
            {
                dynamic result = new System.Dynamic.ExpandoObject();
                result.tbBillList = m.InsertReturnIdentity(data);
                return new ResponseResult { status = 0, message = "OK", data = result };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }
        
        /// <summary>
        /// The record to update comes entirely from the request body. No id is read from the route
        /// or query.
        /// </summary>
        [HttpPost("Update")]
        public ResponseResult Update([FromBody] SalesDeliveryNoticeDetail data)
        {
            try
            {
                dynamic result = new System.Dynamic.ExpandoObject();
                result.tbBillList = m.Update(data);
                return new ResponseResult { status = 0, message = "OK", data = result };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }
    }
}
