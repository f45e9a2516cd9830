/*
 * Offers two POST endpoints on OpeningReceiptServer, for scanning an incoming barcode and for
 * loading a form. Each passes a WarehouseQuery to the server, returns the result under
 * data.tbBillList, and turns exceptions into error responses.
 */
using MES.Service.Dto.service;
using MES.Service.service.Warehouse;
using MES.Service.util;
using Microsoft.AspNetCore.Mvc;
using SqlSugar;

namespace MESApplication.Controllers.Warehouse
{
    [ApiController]
    [Route("api/[controller]")]
    public class OpeningReceiptController: ControllerBase
    {
        /// <summary>
        /// Built per controller instance by the field initializer and shared by both actions.
        /// </summary>
        private readonly OpeningReceiptServer m = new OpeningReceiptServer();

        /// <summary>
        /// 扫描进料-入库通知单
        /// </summary>
        [HttpPost("ScanInBarcodeQC")]
        public ResponseResult ScanInBarcodeQC(WarehouseQuery query)
        {
            try
            {
                // query is a complex type with no binding attribute, so ApiController inference
                // reads it from the JSON body.
                var tbBillList = m.ScanInBarcodeQC(query);
                return new ResponseResult()
                {
                    status = MES.Service.util.StatusCode.OK,
                    message = "OK",
                    data = new { tbBillList }
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        [HttpPost("GetForm")]
        public ResponseResult GetForm(WarehouseQuery query)
        {
            try
            {
                // Same binding and response shape as ScanInBarcodeQC, but calls the server's
                // GetForm.
                var tbBillList =  m.GetForm(query);
                return new ResponseResult()
                {
                    status = MES.Service.util.StatusCode.OK,
                    message = "OK",
                    data = new { tbBillList }
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
    }
}
