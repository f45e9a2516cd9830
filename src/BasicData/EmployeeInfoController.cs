/*
 * Exposes employee records through HTTP POST endpoints, each of which hands its input to an
 * EmployeeInfoManager and wraps the outcome in a ResponseResult whose data object carries it under
 * tbBillList. The two save endpoints also fill in a MessageCenter entry that describes the
 * incoming call. They store that entry through MessageCenterManager after the save returns or
 * throws, so each attempt leaves one record. The other endpoints do no logging and turn any
 * exception into ResponseResult.ResponseError.
 */
using Masuit.Tools;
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
    public class EmployeeInfoController : ControllerBase
    {
        /// <summary>
        /// Both managers are created with the controller instance and are the only state the
        /// endpoints share, apart from the constants below.
        /// </summary>
        private readonly MessageCenterManager _manager = new MessageCenterManager();
        private readonly EmployeeInfoManager m = new EmployeeInfoManager();
        /// <summary>
        /// These constants only describe the logged call in MessageCenter entries, and each
        /// endpoint appends its own name to URL. For example, Save records URL followed by Save.
        /// </summary>
        private readonly string METHOD = "POST";
        private readonly string TableName = "Employee_Info";
        private readonly string URL = "http://localhost:10054/api/EmployeeInfo/";

        [HttpPost("Save")]
        public ResponseResult Save(ErpEmployeeInfo unit)
        {
            // The entry is filled in before the save runs so the catch block can reuse it. Route
            // holds the employee's fNumber.
            var c = new MessageCenter();
            c.TableName = TableName;
            c.Url = URL + "Save";
            c.Method = METHOD;
            c.Data = JsonConvert.SerializeObject(unit);
            c.Status = 1;
            c.CreateBy = "EMP001";
            c.Route = unit.fNumber;
            try
            {
                dynamic data = new System.Dynamic.ExpandoObject();
                // The response reports status 0 whenever Save returns without throwing. A false
                // result shows up only in tbBillList and as a logged Result of 0.
                var bs = m.Save(unit);
                data.tbBillList = bs;
                c.Result = 0;
                if (bs) c.Result = 1;
                c.DealWith = 1;

                _manager.save(c);

                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = data
                };
            }
            catch (Exception e)
            {
                // On failure the same entry is stored with Result and DealWith both set to 0 and
                // the exception message in ResultData. The error is then returned to the caller.
                c.Result = 0;
                c.DealWith = 0;
                c.ResultData = e.Message;
                _manager.save(c);
                return ResponseResult.ResponseError(e);
            }
        }

        [HttpPost("SaveList")]
        public ResponseResult SaveList(List<ErpEmployeeInfo> units)
        {
            var c = new MessageCenter();
            c.TableName = TableName;
            c.Url = URL + "SaveList";
            c.Method = METHOD;
            c.Data = JsonConvert.SerializeObject(units);
            c.Status = 1;
            c.CreateBy = "EMP001";
            // Route joins the fNumber of every unit into one string, so a single log entry covers
            // the whole batch.
            c.Route = units.Select(it => it.fNumber).Join();
            try
            {
                dynamic data = new System.Dynamic.ExpandoObject();
                // SaveList returns one boolean for the entire batch, which is logged and reported
                // the same way as in Save.
                var bs = m.SaveList(units);
                data.tbBillList = bs;
                c.Result = 0;
                if (bs) c.Result = 1;
                c.DealWith = 1;
                _manager.save(c);
                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = data
                };
            }
            catch (Exception e)
            {
                c.Result = 0;
                c.DealWith = 0;
                c.ResultData = e.Message;
                _manager.save(c);
                return ResponseResult.ResponseError(e);
            }
        }

        [HttpPost("GetList")]
        public ResponseResult GetList()
        {
            try
            {
                dynamic data = new System.Dynamic.ExpandoObject();
                data.tbBillList = m.GetList();
                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = data
                };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }

        /// <summary>
        /// Because id is a simple type without FromBody, it binds from the route or query string
        /// rather than from the request body.
        /// </summary>
        [HttpPost("GetById")]
        public ResponseResult GetById(int id)
        {
            try
            {
                dynamic data = new System.Dynamic.ExpandoObject();
                data.tbBillList = m.GetById(id);
                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = data
                };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }

        /// <summary>
        /// The ids arrive as a JSON array of untyped values and are passed on unchanged, so the
        /// manager decides how each one is read.
        /// </summary>
        [HttpPost("DeleteByIds")]
        public ResponseResult DeleteByIds([FromBody] dynamic[] ids)
        {
            try
            {
                dynamic data = new System.Dynamic.ExpandoObject();
                data.tbBillList = m.DeleteByIds(ids);
                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = data
                };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }

        /// <summary>
        /// This action is served at the Insert route even though the method is named Add, and the
        /// manager's return value is sent back as tbBillList.
        /// </summary>
        [HttpPost("Insert")]
        public ResponseResult Add([FromBody] EmployeeInfo data)
        {
            try
            {
                dynamic dat = new System.Dynamic.ExpandoObject();
                dat.tbBillList = m.Insert(data);
                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = dat
                };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }

        /// <summary>
        /// This works the same way as Insert, except that tbBillList holds whatever
        /// InsertReturnIdentity returns.
        /// </summary>
        [HttpPost("InsertReturnIdentity")]
        public ResponseResult InsertReturnIdentity([FromBody] EmployeeInfo data)
        {
            try
            {
                dynamic dat = new System.Dynamic.ExpandoObject();
                dat.tbBillList = m.InsertReturnIdentity(data);
                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = dat
                };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }

        /// <summary>
        /// The entity is read from the body, whatever Update returns is passed back unchanged in
        /// tbBillList, and errors become ResponseError as in the other endpoints.
        /// </summary>
        [HttpPost("Update")]
        public ResponseResult Update([FromBody] EmployeeInfo data)
        {
            try
            {
                dynamic dat = new System.Dynamic.ExpandoObject();
                dat.tbBillList = m.Update(data);
                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = dat
                };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }
        
    }
}
