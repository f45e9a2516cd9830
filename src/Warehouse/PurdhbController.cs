/*
 * Offers POST endpoints under api/Purdhb for listing, reading by id, deleting, inserting and
 * updating Purdhb records, each a thin pass-through to one PurdhbManager call. Every action builds
 * an ExpandoObject and stores the manager's return value in its tbBillList property, whatever that
 * value is. It then wraps the object in a ResponseResult with status 0 and "OK". An exception from
 * the manager is caught and handed to ResponseResult.ResponseError, so failures come back as a
 * ResponseResult too.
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
    public class PurdhbController : ControllerBase
    {
        /// <summary>
        /// Created along with the controller, which ASP.NET Core builds per request, so no manager
        /// state outlives one request.
        /// </summary>
        PurdhbManager m = new PurdhbManager();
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
        /// The int id has no binding attribute, so ApiController rules read it from the query
        /// string, as in api/Purdhb/GetById?id=5.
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
        /// The body must be a JSON array of keys, and its elements reach the manager unchanged as
        /// untyped objects.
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
        /// The route is Insert although the method is named Add, so clients post to
        /// api/Purdhb/Insert.
        /// </summary>
        [HttpPost("Insert")]
        public ResponseResult Add([FromBody] Purdhb data)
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
        [HttpPost("InsertReturnIdentity")]
        public ResponseResult InsertReturnIdentity([FromBody] Purdhb data)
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
        public ResponseResult Update([FromBody] Purdhb data)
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
