/*
 * Exposes POST endpoints for QTCK records. Each endpoint hands its input to a QTCKManager and
 * returns the result under tbBillList in a ResponseResult with status 0 and message OK; a caught
 * exception goes to ResponseResult.ResponseError instead. Save and SaveList also build a
 * MessageCenter record of the call, holding the serialized payload and the outcome. They store it
 * through MessageCenterManager on both the success path and the exception path. The other
 * endpoints keep no such record and only share the manager field with them.
 */
using MES.Service.Dto.webApi;
using MES.Service.Modes;
using MES.Service.service;
using MES.Service.util;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Dynamic;

namespace MESApplication.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class ErpQTCKController: ControllerBase
    {
        /// <summary>
        /// Stores the call records that only Save and SaveList build; the other endpoints never
        /// touch it.
        /// </summary>
        private readonly MessageCenterManager _manager = new MessageCenterManager();
        private readonly string METHOD = "POST";
        /// <summary>
        /// Stamped on every call record as its table name, alongside the method and address below.
        /// </summary>
        private readonly string TableName = "MES_ERPQTCK";
        /// <summary>
        /// Base address for the call records; the action name is appended, so Save records carry
        /// this value plus "Save".
        /// </summary>
        private readonly string URL = "http://localhost:10054/api/ErpQTCK/";

        #region Save接口
        [HttpPost("Save")]
        public ResponseResult Save(ErpQTCK QTCKOrder)
        {
            // Built before the try so the catch block can complete and store the same record.
            MessageCenter messageCenter = new MessageCenter();
            messageCenter.TableName = TableName;
            messageCenter.Url = URL + "Save";
            messageCenter.Method = METHOD;
            // Serialized before the manager runs, so the record holds the payload as model binding
            // produced it.
            messageCenter.Data = JsonConvert.SerializeObject(QTCKOrder);
            messageCenter.Status = 1;
            messageCenter.CreateBy = "U0042";
            try
            {
                dynamic responseData = new ExpandoObject();
                // The manager reports success as a bool, which goes to the caller as tbBillList
                // and also decides the record's Result.
                var isOk = m.Save(QTCKOrder);
                responseData.tbBillList = isOk;
                //记录状态
                messageCenter.Result = 0;
                // Result starts at 0 and is raised only on success: isOk false gives Result 0 with
                // DealWith 1, so DealWith 1 means only that no exception was thrown.
                if (isOk)
                    messageCenter.Result = 1;
                messageCenter.DealWith = 1; //处理成功
                // This store runs inside the try, so an exception thrown by it is handled by the
                // catch below, which stores a second record marked DealWith 0.
                _manager.save(messageCenter);
                // Status stays 0 even when isOk is false; callers must read tbBillList to learn
                // whether the save worked.
                return new ResponseResult { status = 0, message = "OK", data = responseData };
            }
            catch (Exception ex)
            {
                // Exception path: Result and DealWith are both 0, and only the exception message,
                // without a stack trace, is kept in ResultData.
                messageCenter.Result = 0;
                messageCenter.DealWith = 0; //处理异常
                messageCenter.ResultData = ex.Message;
                _manager.save(messageCenter);
                return ResponseResult.ResponseError(ex);
            }
            
        }
        #endregion

        #region SaveList接口
        [HttpPost("SaveList")]
        public ResponseResult SaveList(List<ErpQTCK> units)
        {
            // Same record pattern as Save, but the whole list is serialized into one record, and
            // the manager returns one bool for the entire batch.
            MessageCenter messageCenter = new MessageCenter();
            messageCenter.TableName = TableName;
            messageCenter.Url = URL + "SaveList";
            messageCenter.Method = METHOD;
            messageCenter.Data = JsonConvert.SerializeObject(units);
            messageCenter.Status = 1;
            messageCenter.CreateBy = "U0042";
            try
            {
                dynamic responseData = new ExpandoObject();
                // An empty list is still passed on; its record holds the serialized empty array.
                var isOk = m.SaveList(units);
                responseData.tbBillList = isOk;
                //记录状态
                messageCenter.Result = 0;
                if (isOk)
                    messageCenter.Result = 1;
                messageCenter.DealWith = 1; //处理成功
                _manager.save(messageCenter);
                return new ResponseResult { status = 0, message = "OK", data = responseData };
            }
            catch (Exception ex)
            {
                messageCenter.Result = 0;
                messageCenter.DealWith = 0; //处理异常
                messageCenter.ResultData = ex.Message;
                _manager.save(messageCenter);
                return ResponseResult.ResponseError(ex);
            }
           
        }
        #endregion


        /// <summary>
        /// Shared by every endpoint of this controller instance.
        /// </summary>
        QTCKManager m = new QTCKManager();
        #region GetList接口

        [HttpPost("GetList")]
        public ResponseResult GetList()
        {
            try
            {
                dynamic responseData = new ExpandoObject();
                // Whatever the manager returns is passed through unchanged as tbBillList.
                responseData.tbBillList = m.GetList();
                return new ResponseResult { status = 0, message = "OK", data = responseData };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        #endregion

        #region GetById接口

        /// <summary>
        /// The id is a simple type without [FromBody], so ApiController binding reads it from the
        /// query string or the route, not from the POST body.
        /// </summary>
        [HttpPost("GetById")]
        public ResponseResult GetById(int id)
        {
            try
            {
                dynamic responseData = new ExpandoObject();
                responseData.tbBillList = m.GetById(id);
                return new ResponseResult { status = 0, message = "OK", data = responseData };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        #endregion

        #region DeleteByIdsFilterData接口

        /// <summary>
        /// The ids arrive as an untyped JSON array and are handed on without conversion.
        /// </summary>
        [HttpPost("DeleteByIds")]
        public ResponseResult DeleteByIds([FromBody] object[] ids)
        {
            try
            {
                dynamic responseData = new ExpandoObject();
                responseData.tbBillList = m.DeleteByIds(ids);
                return new ResponseResult { status = 0, message = "OK", data = responseData };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        #endregion

        #region Insert接口

        /// <summary>
        /// The C# method is named Add, but its route is Insert.
        /// </summary>
        [HttpPost("Insert")]
        public ResponseResult Add([FromBody] QTCK data)
        {
            try
            {
                dynamic responseData = new ExpandoObject();
                responseData.tbBillList = m.Insert(data);
                return new ResponseResult { status = 0, message = "OK", data = responseData };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        #endregion

        #region InsertReturnIdentity接口

        [HttpPost("InsertReturnIdentity")]
        public ResponseResult InsertReturnIdentity([FromBody] QTCK data)
        {
            try
            {
                dynamic responseData = new ExpandoObject();
                // Returns whatever InsertReturnIdentity gives back, under the same tbBillList key
                // as the plain Insert.
                responseData.tbBillList = m.InsertReturnIdentity(data);
                return new ResponseResult { status = 0, message = "OK", data = responseData };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        #endregion

        #region Update接口

        [HttpPost("Update")]
        public ResponseResult Update([FromBody] QTCK data)
        {
            try
            {
                dynamic responseData = new ExpandoObject();
                responseData.tbBillList = m.Update(data);
                return new ResponseResult { status = 0, message = "OK", data = responseData };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        #endregion

    }
}
