/*
 * Serves POST endpoints for MesItemQt records through one MesItemQtManager, plus a
 * miscellaneous-issue action that also logs each call as a MessageCenter record through
 * MessageCenterManager. The CRUD actions pass input to the manager and wrap its result as
 * data.tbBillList in a ResponseResult with status 0, turning exceptions into
 * ResponseResult.ResponseError. MiscellaneousIssues first fills the record from the constant
 * fields and the serialized request. It then runs the issue, writes the outcome into the record
 * and saves it on both the success path and the exception path before answering.
 */
using MES.Service.Dto.service;
using MES.Service.Modes;
using MES.Service.service;
using MES.Service.service.Warehouse;
using MES.Service.util;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System;

namespace MESApplication.Controllers.Warehouse
{
    [Route("api/[controller]")]
    [ApiController]
    public class MesItemQtController : ControllerBase
    {
        private readonly MessageCenterManager _manager = new MessageCenterManager();
        private readonly MesItemQtManager m = new MesItemQtManager();

        /// <summary>
        /// These three constants go into every MessageCenter record: the table name, the base
        /// address that the action name is appended to, and the HTTP method label.
        /// </summary>
        private readonly string TableName = "MesItemQt";
        private readonly string URL = "http://localhost:10054/api/MesItemQt/";
        private readonly string METHOD = "POST";
        /// <summary>
        /// 杂发
        /// </summary>
        /// <returns></returns>
        [HttpPost("MiscellaneousIssues")]
        public ResponseResult MiscellaneousIssues(MesItemQtDto oItemOut)
        {
            // The record is filled before the try so that the catch block can finish and save this
            // same instance.
            MessageCenter mod = new MessageCenter();

            mod.TableName = TableName;

            mod.Url = URL + "MiscellaneousIssues";

            mod.Method = METHOD;

            // The request DTO is stored as JSON text in Data. This call sits outside the try, so
            // an exception thrown here is neither logged nor converted by ResponseError.
            mod.Data = JsonConvert.SerializeObject(oItemOut);

            mod.Status = 1;

            // CreateBy is a fixed value and is not taken from the request.
            mod.CreateBy = "U0001";
            try
            {
                dynamic tbBillList = new System.Dynamic.ExpandoObject();

                //调用杂发方法返回布尔值
                bool d = m.MiscellaneousIssues(oItemOut);
                tbBillList.tbBillList = d;

                // Result is reset to 0 and set to 1 only when the issue returns true. For example,
                // a false result saves Result 0 with DealWith 1, and the client still gets status
                // 0 with tbBillList false.
                mod.Result = 0;

                if (d) mod.Result = 1;//成功执行

                mod.DealWith = 1;

                // The save comes only after the issue has run, so that Result and DealWith reflect
                // its outcome.
                _manager.save(mod);

                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList
                };
            }
            catch (System.Exception ex)
            {
                // Any exception in the try lands here, including one thrown by the save above. The
                // record is saved with Result 0, DealWith 0 and the exception message in
                // ResultData. An exception from this second save is not caught here.
                mod.Result = 0;

                mod.DealWith = 0;

                mod.ResultData = ex.Message;

                _manager.save(mod);

                return ResponseResult.ResponseError(ex);
            }
        }
        [HttpPost("GetList")]
        public ResponseResult GetList()
        {
            try
            {
                dynamic tbBillList = new System.Dynamic.ExpandoObject();
                tbBillList.tbBillList = m.GetList();
                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList
                };
            }
            catch (System.Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }




        [HttpPost("GetById")]
        public ResponseResult GetById(int id)
        {
            try
            {
                dynamic tbBillList = new System.Dynamic.ExpandoObject();

                // id has no binding attribute, so on this ApiController it is read from the query
                // string.
                tbBillList.tbBillList = m.GetById(id);

                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList
                };
            }
            catch (System.Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        [HttpPost("DeleteByIds")]
        public ResponseResult DeleteByIds([FromBody] object[] ids)
        {
            try
            {
                dynamic tbBillList = new System.Dynamic.ExpandoObject();


                tbBillList.tbBillList = m.DeleteByIds(ids);


                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList
                };
            }
            catch (System.Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        [HttpPost("Insert")]
        public ResponseResult Add([FromBody] MesItemQt data)
        {
            try
            {
                dynamic tbBillList = new System.Dynamic.ExpandoObject();

                tbBillList.tbBillList = m.Insert(data);

                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList
                };
            }
            catch (System.Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        [HttpPost("InsertReturnIdentity")]
        public ResponseResult InsertReturnIdentity([FromBody] MesItemQt data)
        {
            try
            {
                dynamic tbBillList = new System.Dynamic.ExpandoObject();

                tbBillList.tbBillList = m.InsertReturnIdentity(data);

                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList
                };
            }
            catch (System.Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }


        [HttpPost("Update")]
        public ResponseResult Update([FromBody] MesItemQt data)
        {
            try
            {
                dynamic tbBillList = new System.Dynamic.ExpandoObject();

                tbBillList.tbBillList = m.Update(data);

                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList
                };
            }
            catch (System.Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
    }
}
