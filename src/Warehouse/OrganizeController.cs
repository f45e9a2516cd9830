/*
 * Exposes two POST endpoints under api/Organize. Each passes the work to one OrganizeService, puts
 * the result in a tbBillList property and wraps it in a ResponseResult with status 0 and "OK". A
 * thrown exception is caught and passed to ResponseResult.ResponseError instead.
 */
using Microsoft.AspNetCore.Mvc;
using MES.Service.model;
using MES.Service.util;
using MES.Service.Modes;
using MES.Service.service.Warehouse;
using MES.Service.Dto.service;
using System.Dynamic;

namespace MESApplication.Controllers.Warehouse
{
    [ApiController]
    [Route("api/[controller]")]
    public class OrganizeController : ControllerBase
    {
        /// <summary>
        /// ASP.NET Core builds a new controller for each request, so each request gets its own
        /// service instance.
        /// </summary>
        OrganizeService m = new OrganizeService();
        [HttpPost("GetOrganizes")]
        public ResponseResult GetOrganizes()
        {
            try
            {
                dynamic tbobj = new ExpandoObject();
                tbobj.tbBillList = m.GetOrganizes();

                return new ResponseResult { status = 0, message = "OK", data = tbobj };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// WarehouseQuery is a complex type, so ApiController binding reads it from the JSON
        /// request body.
        /// </summary>
        [HttpPost("GetBarcodeQcok")]
        public ResponseResult GetBarcodeQcok(WarehouseQuery query)
        {
            try
            {
                dynamic tbobj = new ExpandoObject();
                tbobj.tbBillList = m.GetBarcodeQcok(query);

                return new ResponseResult { status = 0, message = "OK", data = tbobj };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

    }

}
