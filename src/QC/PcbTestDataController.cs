/*
 * Exposes HTTP POST endpoints that save, query, count and delete PCB test records by passing the
 * work to one PcbTestDataService and wrapping each outcome in a ResponseResult. The four write
 * endpoints (the two typed saves, the dataType-dispatched save and delete) first build a
 * MessageCenter entry. That entry carries the table name, the endpoint's own route URL, the HTTP
 * method and the serialized request body. Once the outcome is known, whether success, service
 * failure, validation rejection or exception, the entry is stored through
 * MessageCenterManager.save. Read endpoints skip that logging: they pull loose fields from a
 * JObject and treat missing or unparsable dates as absent filters. In the replies built here,
 * status 0 means success and 1 means failure.
 */
using System;
using System.Dynamic;
using MES.Service.Dto.service;
using MES.Service.Modes;
using MES.Service.service;
using MES.Service.service.QC;
using MES.Service.util;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MESApplication.Controllers.QC
{
    /// <summary>
    /// PCB检测数据控制器
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class PcbTestDataController : ControllerBase
    {
        /// <summary>
        /// Both helpers are created with each controller instance, which ASP.NET Core builds per
        /// request by default, so no state carries over between calls.
        /// </summary>
        private readonly MessageCenterManager _manager = new MessageCenterManager();
        private readonly PcbTestDataService _service = new PcbTestDataService();
        private readonly string METHOD = "POST";
        private readonly string TableName = "MES_PCB_TEST_DATA";
        /// <summary>
        /// Each logged entry's Url is this base plus the action name, for example URL + "Delete",
        /// so the base must end with a slash for the result to match the routes declared below.
        /// </summary>
        private readonly string URL = "http://localhost:10054/api/PcbTestData/";

        /// <summary>
        /// 保存整板检测数据
        /// </summary>
        /// <param name="dto">整板生成数据DTO</param>
        /// <returns>响应结果</returns>
        [HttpPost("SaveWholeboardData")]
        public ResponseResult SaveWholeboardData([FromBody] WholeboardGenerateDto dto)
        {
            //保存到消息中心
            var messageCenter = new MessageCenter();
            // The entry is filled before the try block so the catch can still log it. Status is
            // set to 1 up front, while Result and DealWith are only decided once the outcome is
            // known.
            messageCenter.TableName = TableName;
            messageCenter.Url = URL + "SaveWholeboardData";
            messageCenter.Method = METHOD;
            // The body is serialized before the service call, so the log keeps the request as
            // received even when the service throws.
            messageCenter.Data = JsonConvert.SerializeObject(dto);
            messageCenter.Status = 1;
            messageCenter.CreateBy = "EMP001";

            try
            {
                dynamic data = new ExpandoObject();

                // The service's bool drives everything that follows: the message inside data, the
                // logged Result and the reply status.
                var result = _service.SaveWholeboardData(dto);
                data.result = result;
                data.message = result ? "整板检测数据保存成功" : "整板检测数据保存失败";

                // Result mirrors the service flag as 1 or 0. DealWith is 1 on this path because
                // the call returned normally, whereas the catch path below sets it to 0.
                messageCenter.Result = result ? (short)1 : (short)0;
                messageCenter.DealWith = 1;
                _manager.save(messageCenter);

                // true gives status 0 with "OK" and false gives status 1 with "FAIL"; the readable
                // message travels inside data.
                return new ResponseResult
                {
                    status = result ? 0 : 1,
                    message = result ? "OK" : "FAIL",
                    data = data
                };
            }
            catch (Exception ex)
            {
                // The failed call is logged with Result 0, DealWith 0 and the exception text
                // before ResponseError builds the reply. If save itself throws here, that
                // exception leaves the action unhandled.
                messageCenter.Result = 0;
                messageCenter.DealWith = 0;
                messageCenter.ResultData = ex.Message;
                _manager.save(messageCenter);
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 保存单板检测数据
        /// </summary>
        /// <param name="dto">单板生成数据DTO</param>
        /// <returns>响应结果</returns>
        [HttpPost("SaveSingleBoardData")]
        public ResponseResult SaveSingleBoardData([FromBody] SingleBoardGenerateDto dto)
        {
            //保存到消息中心
            var messageCenter = new MessageCenter();
            messageCenter.TableName = TableName;
            // The logging sequence is the same as in SaveWholeboardData; only the route suffix
            // differs, so entries from the two endpoints can be told apart by Url.
            messageCenter.Url = URL + "SaveSingleBoardData";
            messageCenter.Method = METHOD;
            messageCenter.Data = JsonConvert.SerializeObject(dto);
            messageCenter.Status = 1;
            messageCenter.CreateBy = "EMP001";

            try
            {
                dynamic data = new ExpandoObject();

                // The call is wrapped in the try, so an exception from the service is logged with
                // DealWith 0 rather than reaching the client raw.
                var result = _service.SaveSingleBoardData(dto);
                data.result = result;
                data.message = result ? "单板检测数据保存成功" : "单板检测数据保存失败";

                messageCenter.Result = result ? (short)1 : (short)0;
                messageCenter.DealWith = 1;
                _manager.save(messageCenter);

                return new ResponseResult
                {
                    status = result ? 0 : 1,
                    message = result ? "OK" : "FAIL",
                    data = data
                };
            }
            catch (Exception ex)
            {
                messageCenter.Result = 0;
                messageCenter.DealWith = 0;
                messageCenter.ResultData = ex.Message;
                _manager.save(messageCenter);
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 分页查询检测数据
        /// </summary>
        /// <param name="request">查询参数</param>
        /// <returns>响应结果</returns>
        [HttpPost("GetPage")]
        public ResponseResult GetPage([FromBody] JObject request)
        {
            try
            {
                var dataType = request["dataType"]?.ToString();
                var deviceName = request["deviceName"]?.ToString();
                var pcbSn = request["pcbSn"]?.ToString();
                var startTimeStr = request["startTime"]?.ToString();
                var endTimeStr = request["endTime"]?.ToString();
                // Only a missing key falls back to the defaults: {"pageSize":50} gives page 1 with
                // 50 rows. A non-numeric value makes ToObject throw, which the catch turns into an
                // error reply.
                var pageIndex = request["pageIndex"]?.ToObject<int>() ?? 1;
                var pageSize = request["pageSize"]?.ToObject<int>() ?? 20;

                DateTime? startTime = null;
                DateTime? endTime = null;

                // A date that DateTime.TryParse rejects, such as "abc", is silently dropped and
                // leaves that bound open instead of failing the request. The same applies to
                // endTime below.
                if (StringUtil.IsNotNullOrEmpty(startTimeStr) && DateTime.TryParse(startTimeStr, out var start))
                {
                    startTime = start;
                }

                if (StringUtil.IsNotNullOrEmpty(endTimeStr) && DateTime.TryParse(endTimeStr, out var end))
                {
                    endTime = end;
                }

                // The service returns the page rows and the total match count as a tuple. The
                // count goes into ResponseResult.TotalCount, outside data, so a client can work
                // out the number of pages.
                var (items, totalCount) = _service.GetPcbTestDataPage(dataType, deviceName, pcbSn, startTime, endTime,
                    pageIndex, pageSize);

                dynamic data = new ExpandoObject();
                data.items = items;

                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = data,
                    TotalCount = totalCount
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 根据ID查询检测数据
        /// </summary>
        /// <param name="request">查询参数</param>
        /// <returns>响应结果</returns>
        [HttpPost("GetById")]
        public ResponseResult GetById([FromBody] JObject request)
        {
            try
            {
                // ToObject is reached only when the key exists, so a missing id yields null and
                // the status 1 reply below. A value that cannot convert to decimal throws into the
                // catch.
                var id = request["id"]?.ToObject<decimal>();
                if (id == null)
                    return new ResponseResult
                    {
                        status = 1, message = "ID不能为空", data = null
                    };

                // Two separate service lookups use the same id, and the reply nests their results
                // under testData and componentData. No check here ties the two together or
                // confirms the record exists.
                var testData = _service.GetPcbTestDataById(id.Value);
                var componentData = _service.GetComponentDataByTestDataId(id.Value);
                dynamic data = new ExpandoObject();
                data.testData = testData;
                data.componentData = componentData;

                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = data
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 根据PCB条码查询检测数据
        /// </summary>
        /// <param name="request">查询参数</param>
        /// <returns>响应结果</returns>
        [HttpPost("GetByPcbSn")]
        public ResponseResult GetByPcbSn([FromBody] JObject request)
        {
            try
            {
                var pcbSn = request["pcbSn"]?.ToString();
                // A missing key and an empty string are both rejected before any lookup, with
                // status 1 and no data.
                if (StringUtil.IsNullOrEmpty(pcbSn))
                {
                    return new ResponseResult
                    {
                        status = 1, message = "PCB条码不能为空", data = null
                    };
                }

                // One barcode may map to several records, so the result is returned as
                // testDataList rather than a single object.
                var testDataList = _service.GetPcbTestDataByPcbSn(pcbSn);
                dynamic data = new ExpandoObject();
                data.testDataList = testDataList;

                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = data
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 根据测试数据ID查询元器件检测数据
        /// </summary>
        /// <param name="request">查询参数</param>
        /// <returns>响应结果</returns>
        [HttpPost("GetComponentData")]
        public ResponseResult GetComponentData([FromBody] JObject request)
        {
            try
            {
                // This validates the same way as GetById, but only the component lookup runs,
                // keyed by the parent test record id.
                var testDataId = request["testDataId"]?.ToObject<decimal>();
                if (testDataId == null)
                {
                    return new ResponseResult
                    {
                        status = 1, message = "测试数据ID不能为空", data = null
                    };
                }

                var componentData = _service.GetComponentDataByTestDataId(testDataId.Value);
                dynamic data = new ExpandoObject();
                data.componentData = componentData;

                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = data
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 查询检测统计数据
        /// </summary>
        /// <param name="request">查询参数</param>
        /// <returns>响应结果</returns>
        [HttpPost("GetStatistics")]
        public ResponseResult GetStatistics([FromBody] JObject request)
        {
            try
            {
                var dataType = request["dataType"]?.ToString();
                var deviceName = request["deviceName"]?.ToString();
                var startTimeStr = request["startTime"]?.ToString();
                var endTimeStr = request["endTime"]?.ToString();

                DateTime? startTime = null;
                DateTime? endTime = null;

                // The date handling matches GetPage: unparsable or empty values leave the bound
                // null. There are no paging fields; the service summarizes all matches.
                if (StringUtil.IsNotNullOrEmpty(startTimeStr) && DateTime.TryParse(startTimeStr, out var start))
                {
                    startTime = start;
                }

                if (StringUtil.IsNotNullOrEmpty(endTimeStr) && DateTime.TryParse(endTimeStr, out var end))
                {
                    endTime = end;
                }

                var statistics = _service.GetTestStatistics(dataType, deviceName, startTime, endTime);
                dynamic data = new ExpandoObject();
                data.statistics = statistics;

                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = data
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 删除检测数据
        /// </summary>
        /// <param name="request">删除参数,包含ID</param>
        /// <returns>响应结果</returns>
        [HttpPost("Delete")]
        public ResponseResult Delete([FromBody] JObject request)
        {
            //保存到消息中心
            var messageCenter = new MessageCenter();
            messageCenter.TableName = TableName;
            messageCenter.Url = URL + "Delete";
            messageCenter.Method = METHOD;
            // Here the raw JObject is serialized, so the log keeps exactly the fields the client
            // sent, including extra ones.
            messageCenter.Data = JsonConvert.SerializeObject(request);
            messageCenter.Status = 1;
            messageCenter.CreateBy = "EMP001";

            try
            {
                // Unlike the read endpoints, a rejected delete is still logged, with Result 0,
                // DealWith 0 and the reason as ResultData.
                var id = request["id"]?.ToObject<decimal>();
                if (id == null)
                {
                    messageCenter.Result = 0;
                    messageCenter.DealWith = 0;
                    messageCenter.ResultData = "ID不能为空";
                    _manager.save(messageCenter);

                    return new ResponseResult
                    {
                        status = 1,
                        message = "ID不能为空",
                        data = null
                    };
                }

                // A false result is logged with DealWith 1 and returned as status 1 "FAIL". This
                // separates a completed call that deleted nothing from a thrown exception, which
                // gets DealWith 0.
                var result = _service.DeletePcbTestData(id.Value);
                dynamic data = new ExpandoObject();
                data.result = result;
                data.message = result ? "删除成功" : "删除失败";

                messageCenter.Result = result ? (short)1 : (short)0;
                messageCenter.DealWith = 1;
                _manager.save(messageCenter);

                return new ResponseResult
                {
                    status = result ? 0 : 1,
                    message = result ? "OK" : "FAIL",
                    data = data
                };
            }
            catch (Exception ex)
            {
                messageCenter.Result = 0;
                messageCenter.DealWith = 0;
                messageCenter.ResultData = ex.Message;
                _manager.save(messageCenter);
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 统一保存检测数据接口（根据dataType区分WHOLE和SINGLE）
        /// </summary>
        /// <param name="request">请求数据，包含dataType（WHOLE或SINGLE）和data（具体的数据DTO）</param>
        /// <returns>响应结果</returns>
        [HttpPost("SaveTestData")]
        public ResponseResult SaveTestData([FromBody] JObject request)
        {
            //保存到消息中心
            var messageCenter = new MessageCenter();
            messageCenter.TableName = TableName;
            messageCenter.Url = URL + "SaveTestData";
            messageCenter.Method = METHOD;
            messageCenter.Data = JsonConvert.SerializeObject(request);
            messageCenter.Status = 1;
            messageCenter.CreateBy = "EMP001";

            try
            {
                var dataType = request["dataType"]?.ToString();
                // The missing-type rejection is logged before returning, so every outcome of this
                // endpoint leaves exactly one MessageCenter entry.
                if (StringUtil.IsNullOrEmpty(dataType))
                {
                    messageCenter.Result = 0;
                    messageCenter.DealWith = 0;
                    messageCenter.ResultData = "数据类型不能为空，请指定WHOLE或SINGLE";
                    _manager.save(messageCenter);

                    return new ResponseResult
                    {
                        status = 1, message = "数据类型不能为空，请指定WHOLE或SINGLE", data = null
                    };
                }

                dynamic data = new ExpandoObject();

                var result = false;
                string resultMessage;

                // ToUpper makes the match case-insensitive, so "whole", "Whole" and "WHOLE" all
                // select the first branch.
                switch (dataType.ToUpper())
                {
                    case "WHOLE":
                        // The nested "data" object is converted to the typed DTO. If it is absent
                        // the result is null and is rejected below; if it cannot be converted,
                        // ToObject throws and the catch logs the error.
                        var wholeboardDto = request["data"]?.ToObject<WholeboardGenerateDto>();
                        if (wholeboardDto == null)
                        {
                            messageCenter.Result = 0;
                            messageCenter.DealWith = 0;
                            messageCenter.ResultData = "整板数据不能为空";
                            _manager.save(messageCenter);

                            return new ResponseResult
                            {
                                status = 1, message = "整板数据不能为空", data = null
                            };
                        }

                        // This calls the same service method as SaveWholeboardData, so both routes
                        // save whole-board data identically and differ only in the logged Url and
                        // body.
                        result = _service.SaveWholeboardData(wholeboardDto);
                        resultMessage = result ? "整板检测数据保存成功" : "整板检测数据保存失败";
                        break;
                    case "SINGLE":
                        var singleBoardDto = request["data"]?.ToObject<SingleBoardGenerateDto>();
                        if (singleBoardDto == null)
                        {
                            messageCenter.Result = 0;
                            messageCenter.DealWith = 0;
                            messageCenter.ResultData = "单板数据不能为空";
                            _manager.save(messageCenter);

                            return new ResponseResult
                            {
                                status = 1, message = "单板数据不能为空", data = null
                            };
                        }

                        // The single-board path mirrors the whole-board one, calling the same
                        // method as SaveSingleBoardData.
                        result = _service.SaveSingleBoardData(singleBoardDto);
                        resultMessage = result ? "单板检测数据保存成功" : "单板检测数据保存失败";
                        break;
                    // Any other value, for example "PANEL", is logged with the reason text and
                    // rejected with status 1.
                    default:
                        messageCenter.Result = 0;
                        messageCenter.DealWith = 0;
                        messageCenter.ResultData = "不支持的数据类型，请指定WHOLE或SINGLE";
                        _manager.save(messageCenter);

                        return new ResponseResult
                        {
                            status = 1, message = "不支持的数据类型，请指定WHOLE或SINGLE", data = null
                        };
                }

                // resultMessage is always assigned at this point, because every branch that does
                // not set it has already returned.
                data.result = result;
                data.message = resultMessage;

                // One save at the end covers both DTO types, so logging for a successful dispatch
                // lives in one place.
                messageCenter.Result = result ? (short)1 : (short)0;
                messageCenter.DealWith = 1;
                _manager.save(messageCenter);

                return new ResponseResult
                {
                    status = result ? 0 : 1,
                    message = result ? "OK" : "FAIL",
                    data = data
                };
            }
            catch (Exception ex)
            {
                // Exceptions from the conversion or the service are logged with the exception text
                // as ResultData and DealWith 0.
                messageCenter.Result = 0;
                messageCenter.DealWith = 0;
                messageCenter.ResultData = ex.Message;
                _manager.save(messageCenter);
                return ResponseResult.ResponseError(ex);
            }
        }
    }
}
