/*
 * Exposes a set of POST actions for box, stack and unbind operations, and passes each request to
 * one shared WomdaaManager instance. Every action follows the same sequence. It builds a
 * MessageCenter record describing the call, runs the manager operation, sets the record's outcome
 * fields and saves it through MessageCenterManager, then returns a ResponseResult. When an
 * exception is thrown, the record is saved with a zero outcome and the exception text, and
 * ResponseResult.ResponseError is returned. Because the save happens inside the try block, a
 * failing save on the success path reaches the catch block and saves the record a second time.
 */
using AngleSharp.Text;
using MES.Service.Dto.service;
using MES.Service.Modes;
using MES.Service.service;
using MES.Service.service.Warehouse;
using MES.Service.util;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Primitives;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Dynamic;
using static System.Net.Mime.MediaTypeNames;

namespace MESApplication.Controllers.Warehouse
{
    /// <summary>
    /// 整盒拆盘
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class womdaaController : ControllerBase
    {
        /// <summary>
        /// One manager instance is created per controller instance and serves every action below.
        /// </summary>
        private readonly WomdaaManager m = new WomdaaManager();
        /// <summary>
        /// Persists the MessageCenter audit record that each action writes before it returns.
        /// </summary>
        private readonly MessageCenterManager _manager = new MessageCenterManager();
        /// <summary>
        /// Base of the Url stored in each audit record; every action appends its own route name to
        /// it.
        /// </summary>
        private readonly string URL = "http://localhost:10054/api/womdaa/";
        private readonly string TableName = "womdaa";
        private readonly string METHOD = "POST";

/// <summary>
/// 获取料号
/// </summary>
/// <param name="ccLoginDto"></param>
/// <returns></returns>
[HttpPost("GetTickeInfo")]
        public ResponseResult GetTickeInfo(CCLoginDto ccLoginDto)
        {
            // The record is filled before the try block so that the success path and the failure
            // path save the same request details.
            MessageCenter message = new MessageCenter();
            message.TableName = TableName;
            message.Url = URL + "GetTickeInfo";
            message.Method = METHOD;
            // The incoming DTO is serialized before the manager call, so the log holds the input
            // as it was received.
            message.Data = JsonConvert.SerializeObject(ccLoginDto);
            message.Status = 1;
            message.CreateBy = "PL017";
            try
            {
                // The DataTable from the manager is returned unchanged as the response data.
                DataTable tbBillList = m.GetTickeInfo(ccLoginDto.LineId, ccLoginDto.LoginId);   
                // Result 1 with DealWith 1 marks a call that completed successfully.
                message.Result = 1;
                message.DealWith = 1;
                _manager.save(message);
                var result = new ResponseResult() { status = 0, message = "OK" };
                result.data = tbBillList;
                return result;
            }
            catch (Exception ex)
            {
                // Result 0 with DealWith 0 marks a call that ended in an exception; ResultData
                // keeps the exception message.
                message.Result = 0;
                message.DealWith = 0;
                message.ResultData = ex.Message;
                _manager.save(message);
                return ResponseResult.ResponseError(ex);
            }
        }


/// <summary>
/// 添加或修改
/// </summary>
/// <returns></returns>
[HttpPost("AddAsnInfo")]
        public ResponseResult AddAsnInfo(AsnInfo asnInfo)
        {
            MessageCenter message = new MessageCenter();
            message.TableName = TableName;
            message.Url = URL + "AddAsnInfo";
            message.Method = METHOD;
            message.Data = JsonConvert.SerializeObject(asnInfo);
            message.Status = 1;
            message.CreateBy = "PL017";
            try
            {
                dynamic data = new ExpandoObject();
                // The boolean outcome is returned to the caller inside an ExpandoObject under the
                // name tbBillList.
                bool tbBillList = m.AddAsnInfo(asnInfo);
                data.tbBillList = tbBillList;
                message.Result = 0;
                // Result records the boolean outcome, but DealWith stays 1 because the call
                // finished without throwing.
                if (tbBillList) message.Result = 1;
                message.DealWith = 1;
                _manager.save(message);
                // A false outcome is still returned with status 0; only the data field shows the
                // failure.
                var result = new ResponseResult() { status = 0, message = "OK" };
                result.data = data;
                return result;
            }
            catch (Exception ex)
            {
                message.Result = 0;
                message.DealWith = 0;
                message.ResultData = ex.Message;
                _manager.save(message);
                return ResponseResult.ResponseError(ex);
            }
        }

/// <summary>
/// 设置中箱条码
/// </summary>
/// <returns></returns>
[HttpPost("SetMediumBoxCode")]
        public ResponseResult SetMediumBoxCode(MesMiddleBox MesMiddleBox)
        {
            MessageCenter message = new MessageCenter();
            message.TableName = TableName;
            message.Url = URL + "SetMediumBoxCode";
            message.Method = METHOD;
            message.Data = JsonConvert.SerializeObject(MesMiddleBox);
            message.Status = 1;
            message.CreateBy = "PL017";
            try
            {
                dynamic data = new ExpandoObject();
                // Element 0 holds a success flag as text and element 1 holds a message. For
                // example, {"false", "text"} saves Result 0 and returns status 1 with message
                // "text".
                string[] tbBillList = m.SetMediumBoxCode(MesMiddleBox);
                data.tbBillList = tbBillList;
                message.Result = 0;
                if (tbBillList[0].ToBoolean()) message.Result = 1;
                message.DealWith = 1;
                _manager.save(message);
                // The flag is converted again here instead of being reused. A false flag requires
                // the array to have a second element.
                if (tbBillList[0].ToBoolean()) return new ResponseResult() { status = 0, message = "OK", data = data };
                else return new ResponseResult() { status = 1, message = tbBillList[1], data = data };
            }
            catch (Exception ex)
            {
                message.Result = 0;
                message.DealWith = 0;
                message.ResultData = ex.Message;
                _manager.save(message);
                return ResponseResult.ResponseError(ex);
            }
        }

/// <summary>
/// 设置层箱条码
/// </summary>
/// <returns></returns>
[HttpPost("SetStackCode")]
        public ResponseResult SetStackCode(MesPalletBinding mesPalletBinding)
        {
            MessageCenter message = new MessageCenter();
            message.TableName = TableName;
            message.Url = URL + "SetStackCode";
            message.Method = METHOD;
            message.Data = JsonConvert.SerializeObject(mesPalletBinding);
            message.Status = 1;
            message.CreateBy = "PL017";
            try
            {
                dynamic data = new ExpandoObject();
                // Uses the same two-element convention as SetMediumBoxCode, with the flag first
                // and the failure message second.
                string[] tbBillList = m.SetStackCode(mesPalletBinding);
                data.tbBillList = tbBillList;
                message.Result = 0;
                if (tbBillList[0].ToBoolean()) message.Result = 1;
                message.DealWith = 1;
                _manager.save(message);
                if (tbBillList[0].ToBoolean()) return new ResponseResult() { status = 0, message = "OK", data = data };
                else return new ResponseResult() { status = 1, message = tbBillList[1], data = data };
            }
            catch (Exception ex)
            {
                message.Result = 0;
                message.DealWith = 0;
                message.ResultData = ex.Message;
                _manager.save(message);
                return ResponseResult.ResponseError(ex);
            }
        }

/// <summary>
/// 拆盘
/// </summary>
/// <returns></returns>
[HttpPost("UnbindAsnInfo")]
        public ResponseResult UnbindAsnInfo(UnbindAsnInfoDto unbindAsnInfoDto)
        {
            MessageCenter message = new MessageCenter();
            message.TableName = TableName;
            message.Url = URL + "UnbindAsnInfo";
            message.Method = METHOD;
            message.Data = JsonConvert.SerializeObject(unbindAsnInfoDto);
            message.Status = 1;
            message.CreateBy = "PL017";
            try
            {
                dynamic data = new ExpandoObject();
                // The unbind request is handled by ProcessSn, which returns a single boolean.
                bool tbBillList = m.ProcessSn(unbindAsnInfoDto);

                data.tbBillList = tbBillList;
                message.Result = 0;
                if (tbBillList) message.Result = 1;
                message.DealWith = 1;
                _manager.save(message);
                // On a false outcome the response message is the text of the boolean itself, with
                // status 1.
                if (tbBillList) return new ResponseResult() { status = 0, message = "OK", data = data };
                else return new ResponseResult() { status = 1, message = tbBillList.ToString(), data = data };
            }
            catch (Exception ex)
            {
                message.Result = 0;
                message.DealWith = 0;
                message.ResultData = ex.Message;
                _manager.save(message);
                return ResponseResult.ResponseError(ex);
            }
        }
    }
}
