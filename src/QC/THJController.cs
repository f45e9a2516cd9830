/*
 * Exposes POST endpoints under api/THJ for returned-goods inspection work: paging bills,
 * numbering, inspection items and their results, remarks, return-order details and final
 * submission. Each action reads its arguments from the JSON body, either as a bound DTO or as a
 * loose JObject picked apart by key. It creates a fresh THJService per request, so no state is
 * shared between calls. Successful calls mostly answer status 0 with the payload placed under a
 * tbBillList member of an ExpandoObject. Input checks answer status 1 with a message and null
 * data, and any thrown exception becomes the response built by ResponseResult.ResponseError.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using MES.Service.Dto.service;
using MES.Service.Modes;
using MES.Service.service.QC;
using MES.Service.util;
using Newtonsoft.Json.Linq;
using System;
using System.Dynamic;

namespace MESApplication.Controllers.QC
{
    /// <summary>
    /// 退货检验API控制器
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class THJController : ControllerBase
    {
        /// <summary>
        /// 退货检验分页查询
        /// </summary>
        /// <param name="queryObj">查询参数</param>
        /// <returns>查询结果</returns>
        [HttpPost("getPage")]
        public ResponseResult GetPage([FromBody]THJPageResult queryObj)
        {
            // The whole body sits in the try, so a failing query in the service comes back as an
            // error response instead of an unhandled exception.
            try
            {
                // The ExpandoObject gives every endpoint the same envelope shape: clients always
                // read the payload from data.tbBillList, whatever its type.
                dynamic result = new ExpandoObject();
                THJService serv = new THJService();
                var tbBillList = serv.getPage(queryObj);
                result.tbBillList = tbBillList;
                return new ResponseResult { status = 0, message = "OK", data = result };
            }
            catch (Exception ex)
            {
                // Every catch in this controller hands the exception to
                // ResponseResult.ResponseError, so failures share one response format decided
                // there.
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 获取最大送检单号
        /// </summary>
        /// <returns>最大送检单号</returns>
        [HttpPost("getMaxReleaseNo")]
        public ResponseResult GetMaxReleaseNo()
        {
            try
            {
                dynamic result = new ExpandoObject();
                THJService serv = new THJService();
                string maxReleaseNo = serv.getMaxReleaseNo();
                // The value is a single string, not a list, but it is still stored under
                // tbBillList so the client reads it from the same key as the list endpoints.
                result.tbBillList = maxReleaseNo;
                return new ResponseResult { status = 0, message = "OK", data = result };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 获取退货检验项目
        /// </summary>
        /// <param name="data">参数 {pid, id}</param>
        /// <returns>检查项目列表</returns>
        [HttpPost("getQSItems")]
        public ResponseResult GetQSItems([FromBody]JObject data)
        {
            // These reads happen before the try, while the numeric conversion happens inside it; a
            // missing key gives null, and Convert.ToDecimal(null string) returns 0, so the service
            // is called with 0 rather than failing.
            string pid = data["pid"]?.ToString();
            string id = data["id"]?.ToString();
            
            try
            {
                dynamic result = new ExpandoObject();
                THJService serv = new THJService();
                // Conversion inside the try means a non-numeric value such as "abc" throws
                // FormatException and is turned into an error response by the catch below.
                var tbBillList = serv.getQSItems(
                    Convert.ToDecimal(pid),
                    Convert.ToDecimal(id)
                );
                result.tbBillList = tbBillList;
                return new ResponseResult { status = 0, message = "OK", data = result };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 保存检验项目
        /// </summary>
        /// <param name="thjDto">检验项目数据</param>
        /// <returns>保存结果</returns>
        [HttpPost("saveItem")]
        public ResponseResult SaveItem([FromBody]THJDto thjDto)
        {
            try
            {
                dynamic result = new ExpandoObject();
                THJService serv = new THJService();
                var tbBillList = serv.saveItem(thjDto);
                result.tbBillList = tbBillList;
                return new ResponseResult { status = 0, message = "OK", data = result };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 提交退货检验结果
        /// </summary>
        /// <param name="data">参数 {gid, userNo}</param>
        /// <returns>提交结果</returns>
        [HttpPost("submitTHJResult")]
        public ResponseResult SubmitTHJResult([FromBody]JObject data)
        {
            try
            {
                // Converting through ToString means a missing gid becomes a null string, which
                // Convert.ToDecimal turns into 0; the check below then rejects it. An empty string
                // throws FormatException instead and reaches the catch, not the status 1 message.
                decimal gid = Convert.ToDecimal(data["gid"]?.ToString());
                string userNo = data["userNo"]?.ToString();
                
                // Zero and negative values are both refused, e.g. gid "-5" converts to -5 and is
                // rejected here before the service is created.
                if (gid <= 0)
                {
                    return new ResponseResult 
                    { 
                        status = 1, 
                        message = "检验单ID不能为空", 
                        data = null 
                    };
                }
                
                // The user check runs only after gid passes, so a request missing both gets only
                // the gid message.
                if (string.IsNullOrEmpty(userNo))
                {
                    return new ResponseResult 
                    { 
                        status = 1, 
                        message = "操作人不能为空", 
                        data = null 
                    };
                }
                
                THJService service = new THJService();
                // The service reports plain success or failure; any detail about why it failed is
                // not passed back by this endpoint.
                bool success = service.SubmitTHJResult(gid, userNo);
                
                // On success the payload repeats the success flag and message inside tbBillList,
                // matching the shape the procedure-based submit returns further down.
                if (success)
                {
                    dynamic result = new ExpandoObject();
                    result.tbBillList = new { success = true, message = "提交成功" };
                    return new ResponseResult 
                    { 
                        status = 0, 
                        message = "提交成功", 
                        data = result
                    };
                }
                else
                {
                    // A false result is reported as status 1 with the generic message and null
                    // data, the same shape as the input checks above.
                    return new ResponseResult 
                    { 
                        status = 1, 
                        message = "提交失败", 
                        data = null 
                    };
                }
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 获取退货系统信息
        /// </summary>
        /// <param name="data">参数 {returnType, returnNo}</param>
        /// <returns>退货信息列表</returns>
        [HttpPost("getReturnwareInfo")]
        public ResponseResult GetReturnwareInfo([FromBody]JObject data)
        {
            try
            {
                string returnType = data["returnType"]?.ToString();
                string returnNo = data["returnNo"]?.ToString();
                
                // Both values are needed together; an empty string is treated the same as a
                // missing key.
                if (string.IsNullOrEmpty(returnType) || string.IsNullOrEmpty(returnNo))
                {
                    return new ResponseResult 
                    { 
                        status = 1, 
                        message = "退货单别和退货单号不能为空", 
                        data = null 
                    };
                }
                
                dynamic result = new ExpandoObject();
                THJService serv = new THJService();
                // Both values are passed on as strings, with no format check beyond being
                // non-empty.
                var returnInfo = serv.getReturnwareInfo(returnType, returnNo);
                result.tbBillList = returnInfo;
                return new ResponseResult { status = 0, message = "OK", data = result };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 根据检验单ID获取退货明细
        /// </summary>
        /// <param name="data">参数 {pid}</param>
        /// <returns>退货明细列表</returns>
        [HttpPost("getReturnDetails")]
        public ResponseResult GetReturnDetails([FromBody]JObject data)
        {
            try
            {
                // Unlike the numeric endpoints, pid stays a string here, so any non-empty text
                // passes the check and reaches the service unconverted.
                string pid = data["pid"]?.ToString();
                
                if (string.IsNullOrEmpty(pid))
                {
                    return new ResponseResult 
                    { 
                        status = 1, 
                        message = "检验单ID不能为空", 
                        data = null 
                    };
                }
                
                dynamic result = new ExpandoObject();
                THJService serv = new THJService();
                var returnDetails = serv.getReturnDetails(pid);
                result.tbBillList = returnDetails;
                return new ResponseResult { status = 0, message = "OK", data = result };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 根据检验单ID获取检验项目
        /// </summary>
        /// <param name="data">参数 {gid, updateBy}</param>
        /// <returns>检验项目列表</returns>
        [HttpPost("setInspectItem")]
        public ResponseResult SetInspectItem([FromBody]JObject data)
        {
            try
            {
                string gid = data["gid"]?.ToString();
                // The default applies only when the key is absent; an empty string is not null, so
                // ?? leaves it unchanged and it is passed on as it is.
                string updateBy = data["updateBy"]?.ToString() ?? "系统";
                
                // Only presence is checked; gid is handed to the service as text without numeric
                // parsing.
                if (string.IsNullOrEmpty(gid))
                {
                    return new ResponseResult 
                    { 
                        status = 1, 
                        message = "检验单ID不能为空", 
                        data = null 
                    };
                }
                
                dynamic result = new ExpandoObject();
                THJService serv = new THJService();
                // Although the route name suggests a write, the service's return value is sent
                // back to the client as the payload under tbBillList.
                var inspectItems = serv.setInspectItem(gid, updateBy);
                result.tbBillList = inspectItems;
                return new ResponseResult { status = 0, message = "OK", data = result };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 测试接口连接
        /// </summary>
        /// <returns>连接测试结果</returns>
        [HttpPost("testConnection")]
        public ResponseResult TestConnection()
        {
            try
            {
                // No service or database call is made, so a status 0 answer only shows that the
                // request reached this controller; the timestamp is the server's local time, and
                // this is the one success payload not wrapped in tbBillList.
                return new ResponseResult { 
                    status = 0, 
                    message = "连接正常", 
                    data = new { timestamp = DateTime.Now } 
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 根据ID获取退货检验明细
        /// </summary>
        /// <param name="data">参数 {id}</param>
        /// <returns>退货检验明细</returns>
        [HttpPost("getThjDetail02ById")]
        public ResponseResult GetThjDetail02ById([FromBody]JObject data)
        {
            try
            {
                // The JToken itself is converted, not its string: a missing key gives null, which
                // Convert.ToDecimal turns into 0, so the service is then asked for id 0 rather
                // than the request being rejected.
                decimal id = Convert.ToDecimal(data["id"]);
                
                THJService service = new THJService();
                var result = service.getThjDetail02ById(id);
                
                dynamic response = new ExpandoObject();
                response.tbBillList = result;
                
                return new ResponseResult { 
                    status = 0, 
                    message = "OK", 
                    data = response
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 设置单个检验项目结果
        /// </summary>
        /// <param name="data">参数 {pid, gid, fstand, fcheckResu, updateBy, count}</param>
        /// <returns>设置结果</returns>
        [HttpPost("SetQSItemDetail")]
        public ResponseResult SetQSItemDetail([FromBody]JObject data)
        {
            try
            {
                // pid and gid are converted straight from their JTokens, so missing keys arrive at
                // the service as 0 without any check in this action.
                decimal pid = Convert.ToDecimal(data["pid"]);
                decimal gid = Convert.ToDecimal(data["gid"]);
                string fstand = data["fstand"]?.ToString();
                string fcheckResu = data["fcheckResu"]?.ToString();
                string updateBy = data["updateBy"]?.ToString();
                // count is read the same way, with a missing key becoming 0, and it is passed to
                // the service as the last argument.
                int count = Convert.ToInt32(data["count"]);
                
                THJService service = new THJService();
                // The integer result from the service is returned unchanged under tbBillList; this
                // action does not test it, so status is 0 whenever no exception is thrown.
                int result = service.SetQSItemDetail(pid, gid, fstand, fcheckResu, updateBy,count);
                
                dynamic response = new ExpandoObject();
                response.tbBillList = result;
                
                return new ResponseResult { 
                    status = 0, 
                    message = "OK", 
                    data = response
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 更新单个检验项目结果
        /// </summary>
        /// <param name="data">参数 {id, pid, gid, fstand, fcheckResu, updateBy}</param>
        /// <returns>更新结果</returns>
        [HttpPost("UpdateQSItemDetail")]
        public ResponseResult UpdateQSItemDetail([FromBody]JObject data)
        {
            try
            {
                // 获取并验证必要参数
                decimal id;
                // TryParse fails on null, so here a missing or non-numeric id returns status 1
                // with a message, unlike the Convert-based actions where a missing key silently
                // becomes 0.
                if (!decimal.TryParse(data["id"]?.ToString(), out id))
                {
                    return new ResponseResult 
                    { 
                        status = 1, 
                        message = "检验结果ID不能为空或格式不正确", 
                        data = null 
                    };
                }
                
                decimal pid;
                // The checks run in order id, pid, gid, and the first failure returns at once, so
                // only one message is reported per request.
                if (!decimal.TryParse(data["pid"]?.ToString(), out pid))
                {
                    return new ResponseResult 
                    { 
                        status = 1, 
                        message = "检验项目ID不能为空或格式不正确", 
                        data = null 
                    };
                }
                
                decimal gid;
                // Zero and negative values pass TryParse; only presence and numeric format are
                // checked here.
                if (!decimal.TryParse(data["gid"]?.ToString(), out gid))
                {
                    return new ResponseResult 
                    { 
                        status = 1, 
                        message = "检验单ID不能为空或格式不正确", 
                        data = null 
                    };
                }
                
                // The text fields are not checked, so a missing key reaches the service as null.
                string fstand = data["fstand"]?.ToString();
                string fcheckResu = data["fcheckResu"]?.ToString();
                string updateBy = data["updateBy"]?.ToString();
                
                THJService service = new THJService();
                // As in SetQSItemDetail, the integer result is sent back as it is and status stays
                // 0 whatever value it holds.
                int result = service.UpdateQSItemDetail(id, pid, gid, fstand, fcheckResu, updateBy);
                
                dynamic response = new ExpandoObject();
                response.tbBillList = result;
                
                return new ResponseResult { 
                    status = 0, 
                    message = "OK", 
                    data = response
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 保存退货检验备注
        /// </summary>
        /// <param name="data">参数 {pid, remarks}</param>
        /// <returns>保存结果</returns>
        [HttpPost("saveRemarksPid")]
        public ResponseResult SaveRemarksPid([FromBody]JObject data)
        {
            try
            {
                // A missing pid converts to 0 and a missing remarks key gives null; both are
                // passed to the service without a check here.
                decimal pid = Convert.ToDecimal(data["pid"]);
                string remarks = data["remarks"]?.ToString();
                
                THJService service = new THJService();
                int result = service.saveRemarksPid(pid, remarks);
                
                dynamic response = new ExpandoObject();
                response.tbBillList = result;
                
                return new ResponseResult { 
                    status = 0, 
                    message = "OK", 
                    data = response
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 获取退货订单列表
        /// </summary>
        /// <returns>退货订单列表</returns>
        [HttpPost("getReturnOrders")]
        public ResponseResult GetReturnOrders()
        {
            try
            {
                THJService service = new THJService();
                var result = service.getReturnOrders();
                
                dynamic response = new ExpandoObject();
                response.tbBillList = result;
                
                return new ResponseResult { 
                    status = 0, 
                    message = "OK", 
                    data = response
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 保存退货明细信息
        /// </summary>
        /// <param name="data">参数 {returnDetails: JSON字符串}</param>
        /// <returns>保存结果</returns>
        [HttpPost("SaveReturnDetails")]
        public ResponseResult SaveReturnDetails([FromBody]JObject data)
        {
            try
            {
                // JToken.ToString returns a JSON string value as raw text, but an object or array
                // as formatted JSON text, so the service receives JSON text whether the client
                // sends the details as an encoded string or as real JSON.
                string returnDetails = data["returnDetails"]?.ToString();
                
                THJService service = new THJService();
                // No validation is done here, so a missing key sends null to the service.
                var result = service.SaveReturnDetails(returnDetails);
                
                dynamic response = new ExpandoObject();
                response.tbBillList = result;
                
                return new ResponseResult { 
                    status = 0, 
                    message = "OK", 
                    data = response
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 保存检验项目
        /// </summary>
        /// <param name="data">参数 {gid, items, userNo}</param>
        /// <returns>保存结果</returns>
        [HttpPost("saveInspectItem")]
        public ResponseResult SaveInspectItem([FromBody]JObject data)
        {
            try
            {
                string gid = data["gid"]?.ToString();
                // items follows the same JToken.ToString rule, so an array sent inline arrives as
                // its JSON text, and gid stays a string.
                string items = data["items"]?.ToString();
                string userNo = data["userNo"]?.ToString();
                
                THJService service = new THJService();
                // gid, items and userNo are all passed on without a presence check, unlike the
                // submit endpoints.
                var result = service.saveInspectItem(gid, items, userNo);
                
                dynamic response = new ExpandoObject();
                response.tbBillList = result;
                
                return new ResponseResult { 
                    status = 0, 
                    message = "OK", 
                    data = response
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 保存gid备注信息
        /// </summary>
        /// <param name="data">参数 {gid, remarks}</param>
        /// <returns>保存结果</returns>
        [HttpPost("saveRemarksGid")]
        public ResponseResult SaveRemarksGid([FromBody]JObject data)
        {
            try
            {
                // Converting through ToString means a missing gid becomes 0, while an empty string
                // throws FormatException and is handled by the catch.
                decimal gid = Convert.ToDecimal(data["gid"]?.ToString());
                string remarks = data["remarks"]?.ToString();
                
                THJService service = new THJService();
                int result = service.saveRemarksGid(gid, remarks);
                
                dynamic response = new ExpandoObject();
                response.tbBillList = result;
                
                return new ResponseResult { 
                    status = 0, 
                    message = "OK", 
                    data = response
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 调用存储过程提交退货检验结果
        /// </summary>
        /// <param name="data">参数 {releaseNo, userNo}</param>
        /// <returns>提交结果</returns>
        [HttpPost("submitTHJResultByProcedure")]
        public ResponseResult SubmitTHJResultByProcedure([FromBody]JObject data)
        {
            try
            {
                string releaseNo = data["releaseNo"]?.ToString();
                string userNo = data["userNo"]?.ToString();
                
                // The same order as SubmitTHJResult: the bill number is checked first, then the
                // operator, and the first failure returns at once.
                if (string.IsNullOrEmpty(releaseNo))
                {
                    return new ResponseResult 
                    { 
                        status = 1, 
                        message = "检验单号不能为空", 
                        data = null 
                    };
                }
                
                if (string.IsNullOrEmpty(userNo))
                {
                    return new ResponseResult 
                    { 
                        status = 1, 
                        message = "操作人不能为空", 
                        data = null 
                    };
                }

                THJService service = new THJService();
                // The service returns a tuple, so the message it builds is carried back to the
                // client on both success and failure.
                var (success, message) = service.SubmitTHJResultByProcedure(releaseNo, userNo);

                // On success the service message is used twice, as the top-level message and
                // inside the tbBillList payload.
                if (success)
                {
                    dynamic result = new ExpandoObject();
                    result.tbBillList = new { success = true, message = message };
                    return new ResponseResult { status = 0, message = message, data = result };
                }
                else
                {
                    // On failure the service message replaces the generic text, so the client sees
                    // the reason the service gave, with null data and status 1.
                    return new ResponseResult { status = 1, message = message, data = null };
                }
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
    }
}
