/*
 * Exposes production-line endpoints under api/MesLine. Each endpoint makes one MesLineManager call
 * and wraps its result as tbBillList inside a ResponseResult with status 0 and message OK, or
 * returns an error result built from the caught exception. Only Save and SaveList also record the
 * request in the message center. They build a MessageCenter entry holding the serialized payload
 * before calling the manager, then set its outcome fields and persist it through
 * MessageCenterManager on both the success path and the exception path. The other endpoints take
 * or return MesLine records and keep no record of the call.
 */
using Microsoft.AspNetCore.Mvc;
using MES.Service.Dto.webApi;
using MES.Service.Modes;
using MES.Service.service;
using MES.Service.service.BasicData;
using MES.Service.util;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Dynamic;

namespace MESApplication.Controllers.BasicData
{
    [ApiController]
    [Route("api/[controller]")]
    public class MesLineController : ControllerBase
    {
        /// <summary>
        /// 接口定义（全局）
        /// </summary>
        ///
        private readonly MessageCenterManager _manager = new MessageCenterManager();
        /// <summary>
        /// Shared by every endpoint in this controller; ASP.NET Core by default creates a new
        /// controller per request, so a new manager is created with it.
        /// </summary>
        private readonly MesLineManager m = new MesLineManager();
        /// <summary>
        /// Copied into every MessageCenter entry written by Save and SaveList.
        /// </summary>
        private readonly string TableName = "MES_LINE";
        /// <summary>
        /// Save and SaveList append their action name to this base when filling the entry's Url,
        /// e.g. base + "Save".
        /// </summary>
        private readonly string URL = "http://localhost:10054/api/MesLine/";  //此处端口号就是服务地址的端口号
        private readonly string METHOD = "POST";


        [HttpPost("Save")]
        public ResponseResult Save(ErpSb device)
        {
            // The entry is filled before the manager call so that the catch block can still
            // persist it, with the request data, if saving throws.
            MessageCenter dto = new MessageCenter();
            dto.TableName = TableName;
            dto.Url = URL + "Save";
            dto.Method = METHOD;
            // The whole bound request object is serialized to JSON into Data, so the logged entry
            // keeps the payload as received.
            dto.Data = JsonConvert.SerializeObject(device);
            dto.Status = 1;
            dto.CreateBy = "U0001";

            try
            {
                dynamic ret = new ExpandoObject();
                // Under ApiController the complex ErpSb parameter is bound from the JSON request
                // body.
                bool isok = m.Save(device);
                // The manager's boolean is returned as tbBillList; a false result still yields
                // status 0 and OK, so only this value and the logged Result show the failure.
                ret.tbBillList = isok;

                // Result is 1 only when the manager reports success and 0 otherwise, while
                // DealWith 1 marks that the call finished without throwing.
                dto.Result = 0;
                if (isok)
                {
                    dto.Result = 1;
                }
                dto.DealWith = 1;
                _manager.save(dto);
                return new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = ret
                };
            }
            catch (Exception ex)
            {
                // On an exception, Result and DealWith are both 0 and the exception message goes
                // into ResultData before the entry is saved and an error response is returned.
                dto.Result = 0;
                dto.DealWith = 0;
                dto.ResultData = ex.Message;
                _manager.save(dto);
                return ResponseResult.ResponseError(ex);
            }
        }

        [HttpPost("SaveList")]
        public ResponseResult SaveList(List<ErpSb> devices)
        {
            // Same logging flow as Save, but Data holds the serialized list and Url ends in
            // SaveList.
            MessageCenter dto = new MessageCenter();
            dto.TableName = TableName;
            dto.Url = URL + "SaveList";
            dto.Method = METHOD;
            dto.Data = JsonConvert.SerializeObject(devices);
            dto.Status = 1;
            dto.CreateBy = "U0001";

            try
            {
                dynamic ret = new ExpandoObject();
                // A single boolean covers the whole list, so the response does not identify
                // individual items.
                bool isok = m.SaveList(devices);
                ret.tbBillList = isok;

                dto.Result = 0;
                if (isok)
                {
                    dto.Result = 1;
                }
                dto.DealWith = 1;
                _manager.save(dto);
                return new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = ret
                };
            }
            catch (Exception ex)
            {
                dto.Result = 0;
                dto.DealWith = 0;
                dto.ResultData = ex.Message;
                _manager.save(dto);
                return ResponseResult.ResponseError(ex);
            }
        }



        [HttpPost("GetList")]

        public ResponseResult GetList()
        {
            try
            {
                dynamic ret = new ExpandoObject();

                ret.tbBillList = m.GetList();

                return new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = ret
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// id is a simple type, so ApiController binds it from the query string even though the
        /// route uses POST.
        /// </summary>
        [HttpPost("GetById")]
        public ResponseResult GetById(int id)
        {
            try
            {
                dynamic ret = new ExpandoObject();

                ret.tbBillList = m.GetById(id);

                return new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = ret
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// The ids arrive as a JSON array of untyped values and are passed unchanged to
        /// DeleteByIds, whose return value becomes tbBillList.
        /// </summary>
        [HttpPost("DeleteByIds")]
        public ResponseResult DeleteByIds([FromBody] object[] ids)
        {
            try
            {
                dynamic ret = new ExpandoObject();

                ret.tbBillList = m.DeleteByIds(ids);

                return new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = ret
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }


        /// <summary>
        /// The route name Insert maps to the C# method Add, so clients call api/MesLine/Insert.
        /// </summary>
        [HttpPost("Insert")]
        public ResponseResult Add([FromBody] MesLine data)
        {
            try
            {
                dynamic ret = new ExpandoObject();

                ret.tbBillList = m.Insert(data);

                return new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = ret
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// Behaves like Insert, except that whatever InsertReturnIdentity returns is passed back as
        /// tbBillList.
        /// </summary>
        [HttpPost("InsertReturnIdentity")]
        public ResponseResult InsertReturnIdentity([FromBody] MesLine data)
        {
            try
            {
                dynamic ret = new ExpandoObject();

                ret.tbBillList = m.InsertReturnIdentity(data);

                return new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = ret
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        [HttpPost("Update")]
        public ResponseResult Update([FromBody] MesLine data)
        {
            try
            {
                dynamic ret = new ExpandoObject();

                ret.tbBillList = m.Update(data);

                return new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = ret
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
    }
}
