/*
 * Receives delivery-note records over POST under api/DeliveryNote and saves or deletes them, one
 * at a time or as lists, through MesDeliveryNoteManager. Each action builds a MessageCenter log
 * record from its route, method and JSON body, calls the manager inside try/catch, then saves the
 * record with the outcome. Every manager call here returns a bool, which goes into the response
 * data as tbBillList and into the record's Result. A call that returns gets status 0 whatever the
 * bool; a thrown exception is logged with DealWith 0 and answered through
 * ResponseResult.ResponseError.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc;
using MES.Service.Dto.webApi.DeliveryNote;
using MES.Service.util;
using MES.Service.Modes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using MES.Service.service;

namespace MESApplication.Controllers.DeliveryNote
{
    [ApiController]
    [Route("api/DeliveryNote")]
    public class MesDeliveryNoteController : ControllerBase
    {
        /// <summary>
        /// Writes the log records; like m it is created with each controller instance.
        /// </summary>
        private readonly MessageCenterManager _manager = new MessageCenterManager();
        private readonly MesDeliveryNoteManager m = new MesDeliveryNoteManager();
        private readonly String METHOD = "POST";
        /// <summary>
        /// Stored as TableName on every record from this controller, which sets its entries apart
        /// from the barcode controller's MES_DELIVERY_NOTE_BARCODE records.
        /// </summary>
        private readonly String TableName = "MES_DELIVERY_NOTE";
        /// <summary>
        /// Recorded in the log as the call's address (this controller's route), so a resent log
        /// entry reaches the same action.
        /// </summary>
        private readonly String URL = "http://localhost:10054/api/DeliveryNote/";


        #region 保存远程单据信息

        [HttpPost("Save")]
        public ResponseResult Save(Delivery delivery)
        {
            MessageCenter c = new MessageCenter();
            c.TableName = TableName;
            c.Url = URL + "Save";
            c.Method = METHOD;
            // Serialised before the try, so the logged body is a string snapshot of the bound
            // request, kept even when the manager call fails.
            c.Data = JsonConvert.SerializeObject(delivery);
            c.Status = 1;
            // Every record carries the same fixed creator code; nothing about the caller is taken
            // from the request.
            c.CreateBy = "PL017";
            try
            {
                // The ExpandoObject gives the response data a single tbBillList property holding
                // the manager's bool.
                dynamic result = new System.Dynamic.ExpandoObject();
                var tbBillList = m.Save(delivery);
                result.tbBillList = tbBillList;
                // Starts at 0 and becomes 1 only on true; e.g. a false return is logged as Result
                // 0, DealWith 1, yet still answered with status 0 and tbBillList false.
                c.Result = 0;
                if (tbBillList)
                {
                    c.Result = 1;
                }
                c.DealWith = 1;
                // Saved inside the try, so if this log save throws, the catch saves the same
                // record again marked as failed.
                _manager.save(c);
                return new ResponseResult { status = 0, message = "OK", data = result };
            }
            catch (Exception e)
            {
                // Both flags drop to 0 here, separating a thrown failure from a false return,
                // which keeps DealWith 1.
                c.Result = 0;
                c.DealWith = 0;
                c.ResultData = e.Message;
                _manager.save(c);
                return ResponseResult.ResponseError(e);
            }
        }

        #endregion

        #region 批量保存远程单据信息

        [HttpPost("SaveList")]
        public ResponseResult SaveList(List<Delivery> delivery)
        {
            MessageCenter c = new MessageCenter();
            c.TableName = TableName;
            c.Url = URL + "SaveList";
            c.Method = METHOD;
            c.Data = JsonConvert.SerializeObject(delivery);
            c.Status = 1;
            c.CreateBy = "PL017";
            try
            {
                dynamic result = new System.Dynamic.ExpandoObject();
                // The whole list yields a single bool, so neither the log nor the response shows
                // which deliveries it covers.
                var tbBillList = m.SaveList(delivery);
                result.tbBillList = tbBillList;
                c.Result = 0;
                if (tbBillList)
                {
                    c.Result = 1;
                }
                c.DealWith = 1;
                _manager.save(c);
                return new ResponseResult { status = 0, message = "OK", data = result };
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

        #endregion

        #region 删除单据

        [HttpPost("Delete")]
        public ResponseResult Delete(ErpDelivery delivery)
        {
            MessageCenter c = new MessageCenter();
            c.TableName = TableName;
            c.Url = URL + "Delete";
            c.Method = METHOD;
            // For deletes the body is an ErpDelivery rather than a Delivery, and its JSON is what
            // the log keeps.
            c.Data = JsonConvert.SerializeObject(delivery);
            c.Status = 1;
            c.CreateBy = "PL017";
            try
            {
                dynamic result = new System.Dynamic.ExpandoObject();
                var tbBillList = m.DeleteDelivery(delivery);
                result.tbBillList = tbBillList;
                c.Result = 0;
                if (tbBillList)
                {
                    c.Result = 1;
                }
                c.DealWith = 1;
                _manager.save(c);
                return new ResponseResult { status = 0, message = "OK", data = result };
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

        #endregion

        #region 批量删除单据

        [HttpPost("DeleteList")]
        public ResponseResult DeleteList(List<ErpDelivery> delivery)
        {
            MessageCenter c = new MessageCenter();
            c.TableName = TableName;
            c.Url = URL + "DeleteList";
            c.Method = METHOD;
            c.Data = JsonConvert.SerializeObject(delivery);
            c.Status = 1;
            c.CreateBy = "PL017";
            try
            {
                dynamic result = new System.Dynamic.ExpandoObject();
                // Same handling as Delete, with one bool and one log record for the whole list.
                var tbBillList = m.DeleteDeliveryList(delivery);
                result.tbBillList = tbBillList;
                c.Result = 0;
                if (tbBillList)
                {
                    c.Result = 1;
                }
                c.DealWith = 1;
                _manager.save(c);
                return new ResponseResult { status = 0, message = "OK", data = result };
            }
            catch (Exception e)
            {
                c.Result = 0;
                c.DealWith = 0;
                c.ResultData = e.Message;
                // The record is saved before the error response is built, so a failed call is
                // logged even though the caller gets only the error.
                _manager.save(c);
                return ResponseResult.ResponseError(e);
            }
        }

        #endregion
    }
}
