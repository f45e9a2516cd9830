/*
 * Exposes HTTP POST endpoints for WOMCAA records, and each one hands its input to a shared
 * WomcaaManager and wraps the return value in a ResponseResult under a tbBillList property. Save,
 * SaveList and Delete also build a MessageCenter log entry before calling the manager. They set
 * its Result and DealWith flags from the boolean outcome, or record the exception message instead,
 * and persist the entry through MessageCenterManager on both the success and failure paths. The
 * remaining query, insert, update and bulk-delete endpoints do no logging and only turn exceptions
 * into ResponseResult.ResponseError.
 */
using MES.Service.Dto.webApi;
using MES.Service.Modes;
using MES.Service.service;
using MES.Service.util;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using SqlSugar;

namespace MESApplication.Controllers
{
    /// <summary>
    /// The [controller] token makes the base route api/Womcaa, so each action answers at
    /// api/Womcaa/&lt;template&gt;, and [ApiController] binds complex parameters from the request
    /// body by default.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class WomcaaController : ControllerBase
    {

        /// <summary>
        /// ASP.NET Core creates a controller per request by default, so this manager and the
        /// WomcaaManager below are new instances for each call rather than shared across requests.
        /// </summary>
        private readonly MessageCenterManager _manager = new MessageCenterManager();
        private readonly string METHOD = "POST";
        private readonly string TableName = "WOMCAA";
        /// <summary>
        /// The logging actions append their own route template to this base, so the logged Url
        /// matches the action path, e.g. base plus "Save".
        /// </summary>
        private readonly string URL = "http://localhost:10054/api/Womcaa/";
        private readonly WomcaaManager m = new WomcaaManager();
        [HttpPost("Save")]
        public ResponseResult Save(ErpWOM rohIn)
        {
            // The log entry is built before the try block so the catch branch can fill in the
            // failure and persist the same object.
            MessageCenter messageCenter = new();
            messageCenter.TableName = TableName;
            messageCenter.Url = URL + "Save";
            messageCenter.Method = METHOD;
            // Builds the page name as source bill type, a hyphen, then bill number, e.g. type "X"
            // and number "123" give "X-123".
            messageCenter.PageName = rohIn.ErpCaa.FSrcBillType + "-" + rohIn.ErpCaa.FBillNo;
            messageCenter.Title = "生产订单";
            // The whole request is serialized up front, so the log keeps the input even when the
            // manager throws.
            messageCenter.Data = JsonConvert.SerializeObject(rohIn);
            // Status is 1 for every entry regardless of outcome; Result and DealWith carry the
            // success or failure.
            messageCenter.Status = 1;
            messageCenter.CreateBy = "PL017";
            try
            {
                dynamic feedback = new System.Dynamic.ExpandoObject();
                bool tbBillList = m.Save(rohIn);
                feedback.tbBillList = tbBillList;
                
                // Both flags start at 0 and are raised to 1 only when the manager reports true, so
                // in Save DealWith always equals Result.
                messageCenter.Result = 0;
                messageCenter.DealWith = 0;
                if (tbBillList)
                {
                    messageCenter.Result = 1;
                    messageCenter.DealWith = 1;
                }
                // The log is saved inside the try, so if this save throws, the catch runs and
                // tries a second save carrying that exception's message.
                this._manager.save(messageCenter);
                // The response reports status 0 and "OK" even when the manager returned false, so
                // callers must read data.tbBillList to learn the outcome.
                ResponseResult responseResult = new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = feedback
                };
                return responseResult;
            }
            catch (Exception e)
            {
                messageCenter.Result = 0;
                messageCenter.DealWith = 0;
                // Only the exception message text is stored, not its type or stack trace.
                messageCenter.ResultData = e.Message;
                this._manager.save(messageCenter);
                return ResponseResult.ResponseError(e);
            }
        }

        [HttpPost("SaveList")]
        public ResponseResult SaveList(List<ErpWOM> units)
        {
            // The list entry gets no PageName or Title, because the batch has no single bill to
            // name.
            MessageCenter messageCenter = new();
            messageCenter.TableName = TableName;
            messageCenter.Url = URL + "SaveList";
            messageCenter.Method = METHOD;
            messageCenter.Data = JsonConvert.SerializeObject(units);
            messageCenter.Status = 1;
            messageCenter.CreateBy = "PL017";
            try
            {
                dynamic feedback = new System.Dynamic.ExpandoObject();
                bool tbBillList = m.SaveList(units);
                feedback.tbBillList = tbBillList;
                messageCenter.Result = 0;
                if (tbBillList)
                {
                    messageCenter.Result = 1;
                }
                // Here DealWith becomes 1 whenever the manager returns, whether true or false,
                // unlike Save where it follows Result.
                messageCenter.DealWith = 1;
                this._manager.save(messageCenter);
                ResponseResult responseResult = new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = feedback
                };
                return responseResult;
            }
            catch (Exception e)
            {
                messageCenter.Result = 0;
                messageCenter.DealWith = 0;
                messageCenter.ResultData = e.Message;
                this._manager.save(messageCenter);
                return ResponseResult.ResponseError(e);
            }
        }

        [HttpPost("Delete")]
        public ResponseResult Delete(YFDelete data)
        {
            MessageCenter messageCenter = new();
            messageCenter.TableName = TableName;
            messageCenter.Url = URL + "Delete";
            messageCenter.Method = METHOD;
            // Delete names the page from FBillTypeID and FBillNo, joined by a hyphen as in Save.
            messageCenter.PageName = data.FBillTypeID + "-" + data.FBillNo;
            messageCenter.Title = "生产订单";
            messageCenter.Data = JsonConvert.SerializeObject(data);
            messageCenter.Status = 1;
            messageCenter.CreateBy = "PL017";
            try
            {
                dynamic feedback = new System.Dynamic.ExpandoObject();
                bool tbBillList = m.Delete(data);
                feedback.tbBillList = tbBillList;
                messageCenter.Result = 0;
                if (tbBillList)
                {
                    messageCenter.Result = 1;
                }
                // As in SaveList, DealWith is 1 for any normal return and stays 0 only when an
                // exception is caught.
                messageCenter.DealWith = 1;
                this._manager.save(messageCenter);
                ResponseResult responseResult = new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = feedback
                };
                return responseResult;
            }
            catch (Exception e)
            {
                messageCenter.Result = 0;
                messageCenter.DealWith = 0;
                messageCenter.ResultData = e.Message;
                this._manager.save(messageCenter);
                return ResponseResult.ResponseError(e);
            }
        }

        /// <summary>
        /// 获取列表
        /// </summary>
        [HttpPost("GetList")]
        public ResponseResult GetList()
        {
            try
            {
                dynamic feedback = new System.Dynamic.ExpandoObject();
                // Query and CRUD endpoints write no MessageCenter entry; the manager's result goes
                // straight into tbBillList.
                feedback.tbBillList = m.GetList();
                ResponseResult responseResult = new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = feedback
                };
                return responseResult;
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }

        /// <summary>
        /// 根据ID查模型
        /// </summary>
        /// <param name="id">ID</param>
        [HttpPost("GetById")]
        public ResponseResult GetById(int id)
        {
            try
            {
                dynamic feedback = new System.Dynamic.ExpandoObject();
                // id is a simple type with no route segment, so [ApiController] binds it from the
                // query string even though the verb is POST.
                feedback.tbBillList = m.GetById(id);
                ResponseResult responseResult = new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = feedback
                };
                return responseResult;
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }

        /// <summary>
        /// 根据ID数组  删除
        /// </summary>
        /// <param name="ids">ID数组</param>
        [HttpPost("DeleteByIds")]
        public ResponseResult DeleteByIds([FromBody] object[] ids)
        {
            try
            {
                dynamic feedback = new System.Dynamic.ExpandoObject();
                // The id array is read from the JSON body and passed to the manager unchanged, and
                // whatever it returns becomes tbBillList.
                feedback.tbBillList = m.DeleteByIds(ids);
                ResponseResult responseResult = new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = feedback
                };
                return responseResult;
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }

        /// <summary>
        /// 新增一条数据
        /// </summary>
        /// <param name="data">要插入的数据</param>
        [HttpPost("Insert")]
        public ResponseResult Add([FromBody] Womcaa data)
        {
            try
            {
                dynamic feedback = new System.Dynamic.ExpandoObject();
                // The route template is "Insert" while the C# method is Add, so clients call
                // api/Womcaa/Insert.
                feedback.tbBillList = m.Insert(data);
                ResponseResult responseResult = new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = feedback
                };
                return responseResult;
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }

        /// <summary>
        /// 新增一条数据并返回插入后的ID值
        /// </summary>
        /// <param name="data">要插入的数据</param>
        [HttpPost("InsertReturnIdentity")]
        public ResponseResult InsertReturnIdentity([FromBody] Womcaa data)
        {
            try
            {
                dynamic feedback = new System.Dynamic.ExpandoObject();
                // Whatever InsertReturnIdentity returns is placed under tbBillList, so the
                // generated ID comes back in that property.
                feedback.tbBillList = m.InsertReturnIdentity(data);
                ResponseResult responseResult = new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = feedback
                };
                return responseResult;
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }

        /// <summary>
        /// 跟新一条数据
        /// </summary>
        /// <param name="data">要更新的数据</param>
        [HttpPost("Update")]
        public ResponseResult Update([FromBody] Womcaa data)
        {
            try
            {
                dynamic feedback = new System.Dynamic.ExpandoObject();
                // The update result goes under the same tbBillList key, and any failure becomes
                // ResponseError without a log entry.
                feedback.tbBillList = m.Update(data);
                ResponseResult responseResult = new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = feedback
                };
                return responseResult;
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }
    }
}
