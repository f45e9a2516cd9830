/*
 * Exposes POST endpoints for WOMCAA records, each delegating to the per-controller WomcaaWWManager
 * instance. Save and SaveList first build a MessageCenter log record holding the serialized input,
 * route and fixed creator, then call the manager and store the record through MessageCenterManager
 * whether the call succeeds or throws. The query, delete, insert and update endpoints skip logging
 * and only wrap the manager's return value. On success every endpoint answers status 0 "OK" with
 * the result under a dynamic tbBillList property, and every caught exception becomes
 * ResponseResult.ResponseError.
 */
using MES.Service.Dto.webApi;
using MES.Service.Modes;
using MES.Service.service;
using MES.Service.util;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;

namespace MESApplication.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class WomcaaWWController : ControllerBase
    {
        /// <summary>
        /// Both managers are created with the controller rather than injected, so a new pair exists
        /// for each controller instance ASP.NET Core builds.
        /// </summary>
        private readonly MessageCenterManager _manager = new MessageCenterManager();
        private readonly WomcaaWWManager m = new WomcaaWWManager();
        /// <summary>
        /// These values are copied into each MessageCenter log entry so the stored record names the
        /// table, HTTP method and endpoint address of the call.
        /// </summary>
        private readonly string METHOD = "POST";
        private readonly string TableName = "WOMCAA";

        private readonly string URL = "http://localhost:10054/api/Womcaaww/";

        #region 接口调用方法

        [HttpPost("Save")]
        public ResponseResult SaveWw(ErpWOM rohIn)
        {
            var mes = new MessageCenter();
            mes.TableName = TableName;
            mes.Url = URL + "Save";
            mes.Method = METHOD;
            // The request is serialized before the manager runs, so the log keeps the input even
            // when saving throws.
            mes.Data = JsonConvert.SerializeObject(rohIn);
            mes.Status = 1;
            // The creator is a fixed user code; the code does not take it from the caller.
            mes.CreateBy = "USR01";
            try
            {
                // The result goes into an ExpandoObject so the JSON carries a named tbBillList
                // property even though here it holds a single boolean.
                dynamic obj = new System.Dynamic.ExpandoObject();

                var b = m.SaveWw(rohIn);
                obj.tbBillList = b;

                // Result and DealWith start at 0 and are raised to 1 only when the manager reports
                // true, so a false return is logged as unsuccessful.
                mes.Result = 0;
                mes.DealWith = 0;
                if (b)
                {
                    mes.Result = 1;
                    mes.DealWith = 1;
                }

                //保存到消息中心(日志)
                _manager.save(mes);

                // Status 0 is returned even when the manager returned false; callers must read
                // tbBillList to see whether anything was saved.
                return new ResponseResult { status = 0, message = @"OK", data = obj };
            }
            catch (Exception ex)
            {
                mes.Result = 0;
                mes.DealWith = 0;
                // Only the exception message is kept in the log, not the stack trace.
                mes.ResultData = ex.Message;

                //保存到消息中心(日志)
                _manager.save(mes);

                return ResponseResult.ResponseError(ex);
            }
        }

        #endregion

        #region 接口调用方法

        /// <summary>
        /// Mirrors SaveWw for a list; the whole list is logged as one record and one boolean from
        /// the manager decides its Result.
        /// </summary>
        [HttpPost("SaveList")]
        public ResponseResult SaveList(List<ErpWOM> units)
        {
            var mes = new MessageCenter();
            mes.TableName = TableName;
            mes.Url = URL + "SaveList";
            mes.Method = METHOD;
            mes.Data = JsonConvert.SerializeObject(units);
            mes.Status = 1;
            mes.CreateBy = "USR01";
            try
            {
                dynamic obj = new System.Dynamic.ExpandoObject();

                var b = m.SaveList(units);
                obj.tbBillList = b;

                mes.Result = 0;
                mes.DealWith = 0;
                if (b)
                {
                    mes.Result = 1;
                    mes.DealWith = 1;
                }

                //保存到消息中心(日志)
                _manager.save(mes);

                return new ResponseResult { status = 0, message = @"OK", data = obj };
            }
            catch (Exception ex)
            {
                mes.Result = 0;
                mes.DealWith = 0;
                mes.ResultData = ex.Message;

                //保存到消息中心(日志)
                _manager.save(mes);

                return ResponseResult.ResponseError(ex);
            }
        }

        #endregion

        #region 查询列表方法

        [HttpPost("GetList")]
        public ResponseResult GetList()
        {
            try
            {
                dynamic obj = new System.Dynamic.ExpandoObject();
                obj.tbBillList = m.GetList();
                return new ResponseResult { status = 0, message = @"OK", data = obj };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        #endregion

        #region 根据ID查询方法

        /// <summary>
        /// Without a binding attribute, an int parameter on an ApiController is bound from the
        /// route or query string, not the body.
        /// </summary>
        [HttpPost("GetById")]
        public ResponseResult GetById(int id)
        {
            try
            {
                dynamic obj = new System.Dynamic.ExpandoObject();
                obj.tbBillList = m.GetById(id);
                return new ResponseResult { status = 0, message = @"OK", data = obj };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        #endregion

        #region 批量删除方法

        /// <summary>
        /// The ids arrive as untyped JSON values and are passed to the manager unchanged, without
        /// conversion or checks here.
        /// </summary>
        [HttpPost("DeleteByIds")]
        public ResponseResult DeleteByIds([FromBody] object[] ids)
        {
            try
            {
                dynamic obj = new System.Dynamic.ExpandoObject();
                obj.tbBillList = m.DeleteByIds(ids);
                return new ResponseResult { status = 0, message = @"OK", data = obj };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        #endregion

        #region 插入方法

        [HttpPost("Insert")]
        public ResponseResult Add([FromBody] Womcaa data)
        {
            try
            {
                dynamic obj = new System.Dynamic.ExpandoObject();
                obj.tbBillList = m.Insert(data);
                return new ResponseResult { status = 0, message = @"OK", data = obj };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        #endregion

        #region 插入方法返回自增列

        /// <summary>
        /// Same wrapping as Insert; whatever the manager returns is placed in tbBillList unchanged.
        /// </summary>
        [HttpPost("InsertReturnIdentity")]
        public ResponseResult InsertReturnIdentity([FromBody] Womcaa data)
        {
            try
            {
                dynamic obj = new System.Dynamic.ExpandoObject();
                obj.tbBillList = m.InsertReturnIdentity(data);
                return new ResponseResult { status = 0, message = @"OK", data = obj };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        #endregion

        #region 更新方法

        [HttpPost("Update")]
        public ResponseResult Update([FromBody] Womcaa data)
        {
            try
            {
                dynamic obj = new System.Dynamic.ExpandoObject();
                obj.tbBillList = m.Update(data);
                return new ResponseResult { status = 0, message = @"OK", data = obj };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        #endregion
    }
}
