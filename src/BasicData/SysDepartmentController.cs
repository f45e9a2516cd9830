/*
 * Serves department data under api/SysDepartment by delegating to a SysDepartmentManager field.
 * Save and SaveList also write a MessageCenter record through MessageCenterManager holding the
 * table name, the endpoint URL, the method, the serialized request and the outcome. The other
 * actions pass their argument straight to the manager and return its result in tbBillList,
 * converting any exception into ResponseResult.ResponseError.
 */
using MES.Service.Dto.webApi;
using MES.Service.Modes;
using MES.Service.service;
using MES.Service.service.BasicData;
using MES.Service.util;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;

namespace MESApplication.Controllers.BasicData
{

    [ApiController]
    [Route("api/[controller]")]
    public class SysDepartmentController : ControllerBase
    {
        private readonly SysDepartmentManager m = new SysDepartmentManager();

        /// <summary>
        /// Stored as TableName on each MessageCenter record written by Save and SaveList.
        /// </summary>
        private readonly string TableName = "SYS_DEPARTMENT";
        //本服务URL
        private readonly string URL = "http://localhost:10054/api/SysDepartment/";
        /// <summary>
        /// Recorded as the Method of each logged call, while the logged Url is the base URL plus
        /// the action name, such as Save or SaveList.
        /// </summary>
        private readonly string METHOD = "POST";
        private readonly MessageCenterManager _manager = new MessageCenterManager();

        /// <summary>
        /// 更新/插入部门信息(含日志）
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        [HttpPost("Save")]
        public ResponseResult Save(ErpDepartment unit)
        {
            // The record is filled before the try block so that both the success path and the
            // catch can complete and save the same object.
            MessageCenter c = new MessageCenter();
            c.TableName = TableName;
            c.Url = URL + "Save";
            c.Method = METHOD;
            c.Data = JsonConvert.SerializeObject(unit);
            c.Status = 1;
            c.CreateBy = "U0001";

            try
            {
                dynamic p = new System.Dynamic.ExpandoObject();
                bool result = m.Save(unit);
                p.tbBillList = result;
                // Result mirrors the manager's return value, where true gives 1 and false leaves
                // 0, and DealWith 1 marks that the call finished without throwing.
                c.Result = 0;
                if (result)
                {
                    c.Result = 1;
                }
                c.DealWith = 1;
                // If saving the record throws, control moves to the catch, which sets Result and
                // DealWith to 0 and saves the record a second time.
                _manager.save(c);
                // The response status is 0 even when the manager returned false, so that outcome
                // is only visible in tbBillList.
                return new ResponseResult { status = 0, message = "OK", data = p };
            }
            catch (Exception ex)
            {
                // On failure the record keeps the request data and gains the exception message in
                // ResultData before being saved.
                c.Result = 0;
                c.DealWith = 0;
                c.ResultData = ex.Message;
                _manager.save(c);
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 批量更新/插入部门信息(含日志）
        /// </summary>
        /// <param name="units"></param>
        /// <returns></returns>
        [HttpPost("SaveList")]
        public ResponseResult SaveList(List<ErpDepartment> units)
        {
            MessageCenter c = new MessageCenter();
            c.TableName = TableName;
            c.Url = URL + "SaveList";
            c.Method = METHOD;
            // The whole list is serialized into one record, so a batch produces a single log entry
            // whose Result reflects the manager's single boolean for all items.
            c.Data = JsonConvert.SerializeObject(units);
            c.Status = 1;
            c.CreateBy = "U0001";

            try
            {
                dynamic p = new System.Dynamic.ExpandoObject();
                bool result = m.SaveList(units);
                p.tbBillList = result;
                c.Result = 0;
                if (result)
                {
                    c.Result = 1;
                }
                c.DealWith = 1;
                _manager.save(c);
                return new ResponseResult { status = 0, message = "OK", data = p };
            }
            catch (Exception ex)
            {
                c.Result = 0;
                c.DealWith = 0;
                c.ResultData = ex.Message;
                _manager.save(c);
                return ResponseResult.ResponseError(ex);
            }
        }


        [HttpPost("GetList")]
        public ResponseResult GetList()
        {
            try
            {
                dynamic p = new System.Dynamic.ExpandoObject();
                p.tbBillList = m.GetList();
                return new ResponseResult { status = 0, message = "OK", data = p };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// The id is a simple int without FromBody, so under ApiController binding it is read from
        /// the query string.
        /// </summary>
        [HttpPost("GetById")]
        public ResponseResult GetById(int id)
        {
            try
            {
                dynamic p = new System.Dynamic.ExpandoObject();
                p.tbBillList = m.GetById(id);
                return new ResponseResult { status = 0, message = "OK", data = p };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// The ids arrive as a JSON array of untyped values and are passed to the manager as they
        /// are.
        /// </summary>
        [HttpPost("DeleteByIds")]
        public ResponseResult DeleteByIds([FromBody] object[] ids)
        {
            try
            {
                dynamic p = new System.Dynamic.ExpandoObject();
                p.tbBillList = m.DeleteByIds(ids);
                return new ResponseResult { status = 0, message = "OK", data = p };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// The route name is Insert while the method is named Add.
        /// </summary>
        [HttpPost("Insert")]
        public ResponseResult Add([FromBody] SysDepartment data)
        {
            try
            {
                dynamic p = new System.Dynamic.ExpandoObject();
                p.tbBillList = m.Insert(data);
                return new ResponseResult { status = 0, message = "OK", data = p };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// Returns the manager's InsertReturnIdentity result in tbBillList instead of the plain
        /// Insert result.
        /// </summary>
        [HttpPost("InsertReturnIdentity")]
        public ResponseResult InsertReturnIdentity([FromBody] SysDepartment data)
        {
            try
            {
                dynamic p = new System.Dynamic.ExpandoObject();
                p.tbBillList = m.InsertReturnIdentity(data);
                return new ResponseResult { status = 0, message = "OK", data = p };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 通过sqlsugar 的updateable
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        [HttpPost("Update")]
        public ResponseResult Update([FromBody] SysDepartment data)
        {
            try
            {
                dynamic p = new System.Dynamic.ExpandoObject();
                p.tbBillList = m.Update(data);
                return new ResponseResult { status = 0, message = "OK", data = p };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

    }
}
