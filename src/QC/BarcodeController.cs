/*
 * HTTP endpoints for generating and confirming barcodes. Each action checks the request body
 * itself and then hands it to a `BarcodeService`. Every reply is a `ResponseResult`: `status` 0
 * means success and 1 means a validation or argument failure. For validation failures, `message`
 * and `data` both carry the same text. An `ArgumentException` thrown by the service is turned into
 * a status-1 reply. Any other exception goes to `ResponseResult.ResponseError`.
 */
using MES.Service.Dto.webApi;
using MES.Service.util;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using MES.Service.service.QC;

namespace MESApplication.Controllers.QC
{
    [Route("api/[controller]")]
    [ApiController]
    public class BarcodeController : ControllerBase
    {
        /// <summary>
        /// The constructor creates this service directly rather than receiving it by dependency
        /// injection, so each controller instance has its own service object.
        /// </summary>
        private readonly BarcodeService _barcodeService;

        public BarcodeController()
        {
            _barcodeService = new BarcodeService();
        }

        [HttpPost("generateBarcode")]
        public ResponseResult GenerateBarcode([FromBody] GenerateBarcodeRequest request)
        {
            try
            {
                // A missing or unparsable JSON body binds as null. This check replies with a
                // status-1 message instead of letting the null reach the service.
                if (request == null)
                {
                    return new ResponseResult
                    {
                        status = 1,
                        message = "请求体不能为空",
                        data = "请求体不能为空"
                    };
                }

                // 基本参数验证
                if (request.panelQuantity <= 0)
                {
                    // Zero or a negative `panelQuantity` is rejected before the other fields are
                    // checked. So a request with `panelQuantity` 0 and no operator reports only
                    // the quantity problem.
                    return new ResponseResult
                    {
                        status = 1,
                        message = "panelQuantity 必须是大于0的数字",
                        data = "panelQuantity 必须是大于0的数字"
                    };
                }

                // 验证其他必填参数
                var missingParams = new List<string>();
                // The `@` prefix is needed because `operator` is a C# keyword. Both null and empty
                // strings count as missing here.
                if (string.IsNullOrEmpty(request.@operator))
                    missingParams.Add("operator");
                if (string.IsNullOrEmpty(request.workOrderNumber))
                    missingParams.Add("workOrderNumber");

                // All missing names are gathered before replying, so the caller sees them
                // together. If both fields are empty, the text ends with "operator,
                // workOrderNumber" in that order.
                if (missingParams.Count > 0)
                {
                    var errorMessage = $"缺少必填参数：{string.Join(", ", missingParams)}";
                    return new ResponseResult
                    {
                        status = 1,
                        message = errorMessage,
                        data = errorMessage
                    };
                }

                // This call is reached only after every check above passes. The service's return
                // value is sent back unchanged as `data`.
                var response = _barcodeService.GenerateBarcodes(request);
                return new ResponseResult
                {
                    status = 0,
                    message = "条码生成成功",
                    data = response
                };
            }
            catch (ArgumentException argEx)
            {
                // An `ArgumentException` from the service becomes a status-1 reply carrying the
                // exception's own message. It is not treated as a server error.
                return new ResponseResult
                {
                    status = 1,
                    message = argEx.Message,
                    data = argEx.Message
                };
            }
            catch (Exception ex)
            {
                // All other exceptions are handed to `ResponseError`, which builds the reply from
                // the exception.
                return ResponseResult.ResponseError(ex);
            }
        }

        [HttpPost("confirmBarcode")]
        public ResponseResult ConfirmBarcode([FromBody] ConfirmBarcodeRequest request)
        {
            try
            {
                if (request == null)
                {
                    return new ResponseResult
                    {
                        status = 1,
                        message = "请求体不能为空",
                        data = "请求体不能为空"
                    };
                }

                // 验证必填参数
                var missingParams = new List<string>();
                // A null list and an empty list are both reported as missing `barcodes`.
                if (request.barcodes == null || request.barcodes.Count == 0)
                    missingParams.Add("barcodes");
                if (string.IsNullOrEmpty(request.@operator))
                    missingParams.Add("operator");
                if (string.IsNullOrEmpty(request.workOrderNumber))
                    missingParams.Add("workOrderNumber");

                if (missingParams.Count > 0)
                {
                    var errorMessage = $"缺少必填参数：{string.Join(", ", missingParams)}";
                    return new ResponseResult
                    {
                        status = 1,
                        message = errorMessage,
                        data = errorMessage
                    };
                }

                // Nothing from the service is returned. Success is signalled only by reaching the
                // fixed status-0 reply below.
                _barcodeService.ConfirmBarcodes(request);
                return new ResponseResult
                {
                    status = 0,
                    message = "条码确认成功",
                    data = "条码确认已完成"
                };
            }
            catch (ArgumentException argEx)
            {
                // 根据错误信息判断具体是工单号还是条码的问题
                string errorMessage = argEx.Message.Contains("工单") ? "工单号无效" : 
                                    argEx.Message.Contains("条码") ? "条码格式不正确" :
                                    argEx.Message.Contains("列表") ? "缺少条码" : argEx.Message;

                // `message` holds the short text picked above, where the first match wins in the
                // order work order, barcode, list. A message that mentions both a work order and a
                // barcode therefore gets the work-order text. `data` keeps the original exception
                // message in full.
                return new ResponseResult
                {
                    status = 1,
                    message = errorMessage,
                    data = argEx.Message
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
    }
}
