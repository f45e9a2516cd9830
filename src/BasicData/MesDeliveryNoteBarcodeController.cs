/*
 * Receives delivery-note barcode saves and deletes, one at a time or in batches, and hands each to
 * a MesDeliveryNoteBarcodeManager. Every call is logged as a MessageCenter record through
 * MessageCenterManager. Each action builds the log record from the serialized request, calls the
 * manager, copies the boolean outcome into both the response and the record, and then saves the
 * record. If the manager throws, the exception message is stored on the record, the record is
 * saved, and an error response is returned.
 */
using MES.Service.Dto.webApi;
using MES.Service.service.BasicData;
using Newtonsoft.Json;

using Microsoft.AspNetCore.Mvc;
using MES.Service.Modes;
using MES.Service.service;
using MES.Service.util;
using System;
using MES.Service.Dto.webApi.FbsDb;
using System.Collections.Generic;

namespace MESApplication.Controllers.BasicData
{
    [ApiController]
    [Route("api/DeliveryBarcode")]
    public class MesDeliveryNoteBarcodeController : ControllerBase
    {
        /// <summary>
        /// Both managers are created with the controller and shared by its four actions.
        /// </summary>
        private readonly MessageCenterManager _manager = new MessageCenterManager();
        private readonly MesDeliveryNoteBarcodeManager m =  new MesDeliveryNoteBarcodeManager();

        private readonly string METHOD = "POST";
        private readonly string TableName = "MES_DELIVERY_NOTE_BARCODE";
        /// <summary>
        /// Each log record's Url is this base with the action name appended, so Save records
        /// ".../api/DeliveryBarcode/Save".
        /// </summary>
        private readonly string URL = "http://localhost:10054/api/DeliveryBarcode/";

        [HttpPost("Save")]
        public ResponseResult Save(ErpBarcode barcode)
        {
            // The record is filled before the try block so the catch branch can still log the
            // original request data.
            MessageCenter c = new MessageCenter();
            c.TableName = TableName;
            c.Url = URL + "Save";
            c.Method = METHOD;
            c.Data = JsonConvert.SerializeObject(barcode);
            c.Status = 1;
            c.CreateBy = "USR001";
            try
            {
                dynamic o = new System.Dynamic.ExpandoObject();
                // The manager's true or false becomes tbBillList in the response. Status stays 0
                // and the message stays "OK" either way, so callers must read tbBillList to tell a
                // refused save from a successful one.
                bool result = m.Save(barcode);
                o.tbBillList = result;
                // Result starts at 0 and becomes 1 only when the manager returned true. DealWith
                // is 1 on every path that finishes without an exception.
                c.Result = 0;
                if (result)
                {
                    c.Result = 1;
                }
                c.DealWith = 1;
                _manager.save(c);
                return new ResponseResult { status = 0, message = "OK", data = o };
            }
            catch (Exception e)
            {
                // On failure both Result and DealWith are 0, and ResultData keeps only the
                // exception message.
                c.Result = 0;
                c.DealWith = 0;
                c.ResultData = e.Message;
                _manager.save(c);
                return ResponseResult.ResponseError(e);
            }
        }

        [HttpPost("SaveList")]
        public ResponseResult SaveList(List<ErpBarcode> barcodes)
        {
            MessageCenter c = new MessageCenter();
            c.TableName = TableName;
            c.Url = URL + "SaveList";
            c.Method = METHOD;
            c.Data = JsonConvert.SerializeObject(barcodes);
            c.Status = 1;
            c.CreateBy = "USR001";
            try
            {
                dynamic o = new System.Dynamic.ExpandoObject();
                // The whole list is serialized into one log record, and the manager returns a
                // single boolean for the batch, so results for individual items are not reported.
                bool result = m.SaveList(barcodes);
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
            catch (Exception e)
            {
                c.Result = 0;
                c.DealWith = 0;
                c.ResultData = e.Message;
                _manager.save(c);
                return ResponseResult.ResponseError(e);
            }
        }

        [HttpPost("Delete")]
        public ResponseResult Delete(DelBarcode barcode)
        {
            MessageCenter c = new MessageCenter();
            c.TableName = TableName;
            c.Url = URL + "Delete";
            c.Method = METHOD;
            c.Data = JsonConvert.SerializeObject(barcode);
            c.Status = 1;
            c.CreateBy = "USR001";
            try
            {
                dynamic o = new System.Dynamic.ExpandoObject();
                // Because result is dynamic, the if below converts the manager's return value to
                // bool at run time; a value that cannot convert throws into the catch branch.
                dynamic result = m.Delete(barcode);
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
            catch (Exception e)
            {
                c.Result = 0;
                c.DealWith = 0;
                c.ResultData = e.Message;
                _manager.save(c);
                return ResponseResult.ResponseError(e);
            }
        }

        [HttpPost("DeleteList")]
        public ResponseResult DeleteList(List<DelBarcode> barcodes)
        {
            MessageCenter c = new MessageCenter();
            c.TableName = TableName;
            c.Url = URL + "DeleteList";
            c.Method = METHOD;
            c.Data = JsonConvert.SerializeObject(barcodes);
            c.Status = 1;
            c.CreateBy = "USR001";
            try
            {
                dynamic o = new System.Dynamic.ExpandoObject();
                // As in Delete, the batch result is dynamic and is tested as a boolean at run
                // time.
                dynamic result = m.DeleteList(barcodes);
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
            catch (Exception e)
            {
                c.Result = 0;
                c.DealWith = 0;
                c.ResultData = e.Message;
                _manager.save(c);
                return ResponseResult.ResponseError(e);
            }
        }
    }
}
