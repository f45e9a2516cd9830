/*
 * Exposes MesDepotSectionsManager operations as HTTP POST endpoints under api/MesDepotSections.
 * Each action passes its input to one manager method, puts the return value into a new
 * ExpandoObject under the member tbBillList, and sends it back with status 0 and message OK.
 * Clients therefore read data.tbBillList whatever the endpoint. Any exception from the manager is
 * caught inside the action and returned through ResponseResult.ResponseError(e), so it never
 * reaches the framework.
 */
using MES.Service.Dto.service;
using MES.Service.Modes;
using MES.Service.service.Warehouse;
using MES.Service.util;
using Microsoft.AspNetCore.Mvc;

namespace MESApplication.Controllers.Warehouse
{
    /// <summary>
    /// With ApiController, complex parameters such as WarehouseQuery bind from the JSON body and
    /// simple ones such as int id bind from the query string. The route template drops the
    /// Controller suffix, so GetList answers at api/MesDepotSections/GetList.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class MesDepotSectionsController : ControllerBase
    {
        // 定义一个类变量
        readonly MesDepotSectionsManager manager = new MesDepotSectionsManager();

        #region 收料

        /// <summary>
        /// 扫描容器编码
        /// </summary>
        /// <returns></returns>
        [HttpPost("ScanInDepotSectionsName")]
        public ResponseResult ScanInDepotSectionsName(WarehouseQuery query)
        {
            try
            {
                // ExpandoObject lets the result be attached under a member name chosen at runtime,
                // and tbBillList is the one key used for every result shape the manager returns.
                dynamic d = new System.Dynamic.ExpandoObject();
                d.tbBillList = manager.ScanInDepotSectionsName(query);
                return new ResponseResult() { status = 0, message = "OK", data = d };
            }
            catch (Exception e)
            {
                // The failure is reported in the response body through ResponseError, not by
                // letting the exception propagate to the ASP.NET Core pipeline.
                return ResponseResult.ResponseError(e);
            }
        }

        /// <summary>
        /// 扫描编辑条码信息
        /// </summary>
        /// <param name="query">一个包含查询条件的对象，用于确定扫描的条码信息</param>
        /// <returns>返回包含扫描结果的响应对象</returns>
        [HttpPost("ScanEditBarcode")]
        public ResponseResult ScanEditBarcode(WarehouseQuery query)
        {
            try
            {
                dynamic d = new System.Dynamic.ExpandoObject();
                // Takes the same WarehouseQuery body as ScanInDepotSectionsName; only the manager
                // method called differs.
                d.tbBillList = manager.ScanEditBarcode(query);
                return new ResponseResult() { status = 0, message = "OK", data = d };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }

        #endregion

        #region 发料

        /// <summary>
        /// Follows the same wrap-and-catch pattern as the receiving endpoints, reading a
        /// WarehouseQuery from the body.
        /// </summary>
        [HttpPost("GetSectionName")]
        public ResponseResult GetSectionName(WarehouseQuery query)
        {
            try
            {
                dynamic d = new System.Dynamic.ExpandoObject();
                d.tbBillList = manager.GetSectionName(query);
                return new ResponseResult() { status = 0, message = "OK", data = d };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }

        #endregion

        /// <summary>
        /// Even read-only lookups are POST routes, so callers must send POST here, with no body
        /// needed.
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
        /// id has no binding attribute, so with ApiController it comes from the query string, e.g.
        /// POST api/MesDepotSections/GetById?id=5.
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
        /// ids is read from the JSON body as object[], so its elements are not converted to a key
        /// type here and go to the manager as deserialized.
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
        /// The C# method is named Add, but the HttpPost template sets the path, so clients call
        /// api/MesDepotSections/Insert.
        /// </summary>
        [HttpPost("Insert")]
        public ResponseResult Add([FromBody] MesDepotSections data)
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
        /// Identical to Insert except that it calls InsertReturnIdentity, and that call's return
        /// value goes back under tbBillList.
        /// </summary>
        [HttpPost("InsertReturnIdentity")]
        public ResponseResult InsertReturnIdentity([FromBody] MesDepotSections data)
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
        /// The whole MesDepotSections object from the body is forwarded unchanged; any field
        /// matching or validation is left to the manager.
        /// </summary>
        [HttpPost("Update")]
        public ResponseResult Update([FromBody] MesDepotSections data)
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
