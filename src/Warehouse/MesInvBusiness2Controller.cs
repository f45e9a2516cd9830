/*
 * Exposes MesInvBusiness2Manager list, lookup, delete, insert and update operations as POST
 * endpoints under api/MesInvBusiness2. Each action calls one manager method, wraps the result in
 * an ExpandoObject as tbBillList, and returns status 0 with message OK. Any exception is caught
 * and returned through ResponseResult.ResponseError(e).
 */
using MES.Service.Modes;
using MES.Service.service.Warehouse;
using MES.Service.util;
using Microsoft.AspNetCore.Mvc;

namespace MESApplication.Controllers.Warehouse
{
    /// <summary>
    /// ApiController makes the MesInvBusiness2 parameters bind from the body and id from the query
    /// string. The route resolves to api/MesInvBusiness2/&lt;path&gt;, e.g.
    /// api/MesInvBusiness2/Update.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class MesInvBusiness2Controller : ControllerBase
    {
        // 定义一个类变量
        readonly MesInvBusiness2Manager manager = new MesInvBusiness2Manager();

        /// <summary>
        /// A POST route even though it only reads; it takes no parameters.
        /// </summary>
        [HttpPost("GetList")]
        public ResponseResult GetList()
        {
            try
            {
                dynamic d = new System.Dynamic.ExpandoObject();
                d.tbBillList = manager.GetList();
                return new ResponseResult() { status = 0, message = "OK", data = d };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }

        /// <summary>
        /// id is bound from the query string, e.g. POST api/MesInvBusiness2/GetById?id=5.
        /// </summary>
        [HttpPost("GetById")]
        public ResponseResult GetById(int id)
        {
            try
            {
                dynamic d = new System.Dynamic.ExpandoObject();
                d.tbBillList = manager.GetById(id);
                return new ResponseResult() { status = 0, message = "OK", data = d };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }

        /// <summary>
        /// The JSON array arrives as object[], so the elements keep whatever types the deserializer
        /// produced when they reach the manager.
        /// </summary>
        [HttpPost("DeleteByIds")]
        public ResponseResult DeleteByIds([FromBody] object[] ids)
        {
            try
            {
                dynamic d = new System.Dynamic.ExpandoObject();
                d.tbBillList = manager.DeleteByIds(ids);
                return new ResponseResult() { status = 0, message = "OK", data = d };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }

        /// <summary>
        /// Exposed at the path Insert although the method is named Add; the attribute template, not
        /// the method name, fixes the route.
        /// </summary>
        [HttpPost("Insert")]
        public ResponseResult Add([FromBody] MesInvBusiness2 data)
        {
            try
            {
                dynamic d = new System.Dynamic.ExpandoObject();
                d.tbBillList = manager.Insert(data);
                return new ResponseResult() { status = 0, message = "OK", data = d };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }

        /// <summary>
        /// Same flow as Insert; the difference is that InsertReturnIdentity is called, and that
        /// call's return value is what comes back in tbBillList.
        /// </summary>
        [HttpPost("InsertReturnIdentity")]
        public ResponseResult InsertReturnIdentity([FromBody] MesInvBusiness2 data)
        {
            try
            {
                dynamic d = new System.Dynamic.ExpandoObject();
                d.tbBillList = manager.InsertReturnIdentity(data);
                return new ResponseResult() { status = 0, message = "OK", data = d };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }

        /// <summary>
        /// Forwards the full body object to the manager, and any failure there ends in the
        /// ResponseError branch below.
        /// </summary>
        [HttpPost("Update")]
        public ResponseResult Update([FromBody] MesInvBusiness2 data)
        {
            try
            {
                dynamic d = new System.Dynamic.ExpandoObject();
                d.tbBillList = manager.Update(data);
                return new ResponseResult() { status = 0, message = "OK", data = d };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }
    }
}
