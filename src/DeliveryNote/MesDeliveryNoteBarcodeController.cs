/*
 * Exposes POST endpoints under api/DeliveryBarcode that save or delete delivery-note barcodes,
 * singly or as lists, by handing the request body to MesDeliveryNoteBarcodeManager. Each action
 * first builds a MessageCenter log record from the action's route, the method, the JSON body and a
 * fixed creator code, then calls the manager inside try/catch. On success the record is marked
 * handled and saved before an OK response; on an exception it is marked failed with the message,
 * saved, and an error response is returned. The actions share only the read-only fields.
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
    [Route("api/DeliveryBarcode")]
    public class MesDeliveryNoteBarcodeController : ControllerBase
    {
        /// <summary>
        /// Saves the log records; this manager and m are both created with each controller
        /// instance, which ASP.NET Core builds per request.
        /// </summary>
        private readonly MessageCenterManager _manager = new MessageCenterManager();
        private readonly MesDeliveryNoteBarcodeManager m = new MesDeliveryNoteBarcodeManager();
        private readonly String METHOD = "POST";
        private readonly String TableName = "MES_DELIVERY_NOTE_BARCODE";
        /// <summary>
        /// Base of each record's Url; every action appends its own route segment, e.g. "Save" gives
        /// the Save action's address under api/DeliveryBarcode.
        /// </summary>
        private readonly String URL = "http://localhost:10054/api/DeliveryBarcode/";

        #region 保存远程单据条码

        [HttpPost("Save")]
        public ResponseResult Save(PrintBarcode barcode)
        {
            MessageCenter c = new MessageCenter();
            c.TableName = TableName;
            c.Url = URL + "Save";
            c.Method = METHOD;
            // Serialised before the try, so the log keeps a string snapshot of the bound request
            // even when the manager call throws.
            c.Data = JsonConvert.SerializeObject(barcode);
            c.Status = 1;
            c.CreateBy = "PL017";
            try
            {
                // The return value is not inspected: Result becomes 1 whenever Save returns
                // without throwing, and the value goes back unchanged as data.
                var result = m.Save(barcode);
                c.Result = 1;
                c.DealWith = 1;
                // The log is saved inside the try, so if this save throws, the catch runs and
                // saves the same record again with Result 0 and that exception's message.
                _manager.save(c);
                return new ResponseResult { status = 0, message = "OK", data = result };
            }
            catch (Exception e)
            {
                c.Result = 0;
                c.DealWith = 0;
                // Only the exception message is kept on the record, not its stack trace.
                c.ResultData = e.Message;
                _manager.save(c);
                return ResponseResult.ResponseError(e);
            }
        }

        #endregion

        #region 批量保存远程单据条码

        [HttpPost("SaveList")]
        public ResponseResult SaveList(List<PrintBarcode> barcode)
        {
            MessageCenter c = new MessageCenter();
            c.TableName = TableName;
            c.Url = URL + "SaveList";
            c.Method = METHOD;
            c.Data = JsonConvert.SerializeObject(barcode);
            c.Status = 1;
            c.CreateBy = "PL017";
            try
            {
                // As in Save, success is judged only by the absence of an exception; the manager's
                // list is returned unchanged as data.
                List<ReturnBarcode> result = m.SaveList(barcode);
                c.Result = 1;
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

        #region 删除单据条码

        [HttpPost("Delete")]
        public ResponseResult Delete(ErpBarcode barcode)
        {
            MessageCenter c = new MessageCenter();
            c.TableName = TableName;
            c.Url = URL + "Delete";
            c.Method = METHOD;
            c.Data = JsonConvert.SerializeObject(barcode);
            c.Status = 1;
            c.CreateBy = "PL017";
            try
            {
                // The ExpandoObject gives the response data a single tbBillList property holding
                // the manager's bool.
                dynamic result = new System.Dynamic.ExpandoObject();
                var tbBillList = m.DeleteBarcode(barcode);
                result.tbBillList = tbBillList;
                // Result mirrors the bool: a false return is still logged as handled (DealWith 1)
                // and still answered with status 0, so callers must read tbBillList to learn the
                // outcome.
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
                // A thrown failure sets both flags to 0, unlike a false return, which leaves
                // DealWith at 1.
                c.Result = 0;
                c.DealWith = 0;
                c.ResultData = e.Message;
                _manager.save(c);
                return ResponseResult.ResponseError(e);
            }
        }

        #endregion

        #region 批量删除单据条码

        [HttpPost("DeleteList")]
        public ResponseResult DeleteList(List<ErpBarcode> barcode)
        {
            MessageCenter c = new MessageCenter();
            c.TableName = TableName;
            c.Url = URL + "DeleteList";
            c.Method = METHOD;
            c.Data = JsonConvert.SerializeObject(barcode);
            c.Status = 1;
            c.CreateBy = "PL017";
            try
            {
                dynamic result = new System.Dynamic.ExpandoObject();
                // The whole list yields one bool, so neither the log nor the response shows which
                // barcodes it covers.
                var tbBillList = m.DeleteBarcodeList(barcode);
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
    }
}
