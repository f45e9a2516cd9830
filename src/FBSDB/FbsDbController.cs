/*
 * Receives single and batch saves of ErpDb records, passes them to FbsDbManager, and logs each
 * call as a MessageCenter record under the table name "Dbcka". Before the manager is called, the
 * record takes the serialized request. Its Result becomes 1 only when the manager returns true,
 * and the record is saved whether the call succeeds or throws. A false outcome still returns
 * status 0 and "OK", with false in tbBillList.
 */
using Microsoft.AspNetCore.Mvc;
using MES.Service.service.FBSDB;
using MES.Service.Dto.webApi.FbsDb;
using Newtonsoft.Json;
using MES.Service.Modes;
using MES.Service.service;
using MES.Service.util;
using System.Collections.Generic;

namespace MESApplication.Controllers.FBSDB
{
    [ApiController]
    [Route("api/Dbcka")]
    public class FbsDbController : ControllerBase
    {
        private readonly MessageCenterManager _manager = new MessageCenterManager();
        private readonly FbsDbManager m = new FbsDbManager();

        private readonly string METHOD = "POST";
        private readonly string TableName = "Dbcka";
        private readonly string URL = "http://localhost:10054/api/Dbcka/";

        [HttpPost("Save")]
        public ResponseResult Save(ErpDb db)
        {
            // The record is built outside the try block so the catch branch can log this same
            // request if FbsDbManager or the log save throws.
            MessageCenter c = new MessageCenter();
            c.TableName = TableName;
            c.Url = URL + "Save";
            c.Method = METHOD;
            c.Data = JsonConvert.SerializeObject(db);
            c.Status = 1;
            c.CreateBy = "USR001";
            try
            {
                dynamic o = new System.Dynamic.ExpandoObject();
                bool result = m.Save(db);
                o.tbBillList = result;
                c.Result = 0;
                if (result)
                {
                    c.Result = 1;
                }
                c.DealWith = 1;
                _manager.save(c);
                return new ResponseResult { status = 0, message = "OK", data = o };
            }
            catch (System.Exception e)
            {
                c.Result = 0;
                c.DealWith = 0;
                c.ResultData = e.Message;
                _manager.save(c);
                return ResponseResult.ResponseError(e);
            }
        }

        [HttpPost("SaveList")]
        public ResponseResult SaveList(List<ErpDb> dbs)
        {
            MessageCenter c = new MessageCenter();
            c.TableName = TableName;
            c.Url = URL + "SaveList";
            c.Method = METHOD;
            c.Data = JsonConvert.SerializeObject(dbs);
            c.Status = 1;
            c.CreateBy = "USR001";
            try
            {
                dynamic o = new System.Dynamic.ExpandoObject();
                // The whole list goes to the manager in one call, giving one boolean and one log
                // record, which holds the serialized JSON array.
                bool result = m.SaveList(dbs);
                o.tbBillList = result;
                c.Result = 0;
                if (result)
                {
                    c.Result = 1;
                }
                c.DealWith = 1;
                _manager.save(c);
                return new ResponseResult { status = 0, message = "OK", data = o };
            }
            catch (System.Exception e)
            {
                // Here both Result and DealWith are 0. On the success path, DealWith is 1 even
                // when the manager returned false.
                c.Result = 0;
                c.DealWith = 0;
                c.ResultData = e.Message;
                _manager.save(c);
                return ResponseResult.ResponseError(e);
            }
        }
    }
}
