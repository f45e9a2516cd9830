/*
 * Serves POST endpoints under api/Purdka that list, fetch by id, delete, insert and update Purdka
 * records by calling the matching PurdkaManager method once. Each action places the manager's
 * return value in the tbBillList property of a new ExpandoObject, whatever the operation, and
 * returns it in a ResponseResult with status 0 and "OK". Exceptions are caught per action and
 * converted by ResponseResult.ResponseError, so callers get a ResponseResult in both cases.
 */
using Microsoft.AspNetCore.Mvc;
using MES.Service.model;
using MES.Service.util;
using MES.Service.Modes;
using MES.Service.service.Warehouse;
using System.Dynamic;

namespace MESApplication.Controllers.Warehouse
{
    [ApiController]
    [Route("api/[controller]")]
    public class PurdkaController : ControllerBase
    {
        /// <summary>
        /// One manager per controller instance, and ASP.NET Core creates controllers per request,
        /// so nothing here is shared across requests.
        /// </summary>
        PurdkaManager m = new PurdkaManager();
        [HttpPost("GetList")]
        public ResponseResult GetList()
        {
            try
            {
                dynamic tbobj = new ExpandoObject();
                tbobj.tbBillList = m.GetList();

                return new ResponseResult { status = 0, message = "OK", data = tbobj };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// With no binding attribute on a simple int, ApiController binds id from the query string,
        /// for example api/Purdka/GetById?id=7.
        /// </summary>
        [HttpPost("GetById")]
        public ResponseResult GetById(int id)
        {
            try
            {
                dynamic tbobj = new ExpandoObject();
                tbobj.tbBillList = m.GetById(id);

                return new ResponseResult { status = 0, message = "OK", data = tbobj };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// Expects a JSON array in the body, and its elements are passed on as plain objects
        /// without conversion.
        /// </summary>
        [HttpPost("DeleteByIds")]
        public ResponseResult DeleteByIds([FromBody] object[] ids)
        {
            try
            {
                dynamic tbobj = new ExpandoObject();
                tbobj.tbBillList = m.DeleteByIds(ids);

                return new ResponseResult { status = 0, message = "OK", data = tbobj };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// Clients reach this through the route Insert, not the method name Add.
        /// </summary>
        [HttpPost("Insert")]
        public ResponseResult Add([FromBody] Purdka data)
        {
            try
            {
                dynamic tbobj = new ExpandoObject();
                tbobj.tbBillList = m.Insert(data);

                return new ResponseResult { status = 0, message = "OK", data = tbobj };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// Differs from Insert only in which manager method runs, and whatever that method returns
        /// is sent back in tbBillList.
        /// </summary>
        [HttpPost("InsertReturnIdentity")]
        public ResponseResult InsertReturnIdentity([FromBody] Purdka data)
        {
            try
            {
                dynamic tbobj = new ExpandoObject();
                tbobj.tbBillList = m.InsertReturnIdentity(data);

                return new ResponseResult { status = 0, message = "OK", data = tbobj };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        [HttpPost("Update")]
        public ResponseResult Update([FromBody] Purdka data)
        {
            try
            {
                dynamic tbobj = new ExpandoObject();
                tbobj.tbBillList = m.Update(data);

                return new ResponseResult { status = 0, message = "OK", data = tbobj };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

    }

}
