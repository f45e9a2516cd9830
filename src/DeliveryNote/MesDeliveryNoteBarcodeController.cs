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
    /// <summary>
    /// Each action writes one message-log record whether the call succeeds or throws, so every
    /// request leaves a trace with its payload.
    /// </summary>
    [ApiController]
    [Route("api/DeliveryBarcode")]
    public class MesDeliveryNoteBarcodeController : ControllerBase
    {
        private readonly MessageCenterManager _manager = new MessageCenterManager();
        /// <summary>
        /// Named m like the local log record in each action; inside the actions, this.m reaches
        /// this field and plain m is the log record.
        /// </summary>
        private readonly MesDeliveryNoteBarcodeManager m = new MesDeliveryNoteBarcodeManager();
        private readonly String METHOD = "POST";
        private readonly String TableName = "MES_DELIVERY_NOTE_BARCODE";
        /// <summary>
        /// Recorded in the log as the call's address; it is joined with the action name and never
        /// requested.
        /// </summary>
        private readonly String URL = "http://localhost:10054/api/DeliveryBarcode/";

        #region 保存远程单据条码

        [HttpPost("Save")]
        public ResponseResult Save(PrintBarcode barcode)
        {
            MessageCenter m = new MessageCenter();
            m.TableName = TableName;
            m.Url = URL + "Save";
            m.Method = METHOD;
            // The payload is serialized before the try block, so it is logged even when the save
            // throws.
            m.Data = JsonConvert.SerializeObject(barcode);
            m.Status = 1;
            m.CreateBy = "PL017";
            try
            {
                // Save returns its result directly, so it goes to the client as data, not wrapped
                // in tbBillList as Delete does.
                var result = this.m.Save(barcode);
                // Any return without an exception counts as success here; the content of the
                // returned value is not checked.
                m.Result = 1;
                m.DealWith = 1;
                _manager.save(m);
                return new ResponseResult { status = 0, message = "OK", data = result };
            }
            catch (Exception e)
            {
                m.Result = 0;
                m.DealWith = 0;
                m.ResultData = e.Message;
                // If writing the log throws here, that exception escapes the action and the client
                // gets no ResponseResult.
                _manager.save(m);
                return ResponseResult.ResponseError(e);
            }
        }

        #endregion

        #region 批量保存远程单据条码

        [HttpPost("SaveList")]
        public ResponseResult SaveList(List<PrintBarcode> barcode)
        {
            MessageCenter m = new MessageCenter();
            m.TableName = TableName;
            m.Url = URL + "SaveList";
            m.Method = METHOD;
            m.Data = JsonConvert.SerializeObject(barcode);
            m.Status = 1;
            m.CreateBy = "PL017";
            try
            {
                // The list is returned as data unchanged; an empty input list still logs Result 1.
                List<ReturnBarcode> result = this.m.SaveList(barcode);
                m.Result = 1;
                m.DealWith = 1;
                _manager.save(m);
                return new ResponseResult { status = 0, message = "OK", data = result };
            }
            catch (Exception e)
            {
                m.Result = 0;
                m.DealWith = 0;
                m.ResultData = e.Message;
                _manager.save(m);
                return ResponseResult.ResponseError(e);
            }
        }

        #endregion

        #region 删除单据条码

        [HttpPost("Delete")]
        public ResponseResult Delete(ErpBarcode barcode)
        {
            MessageCenter m = new MessageCenter();
            m.TableName = TableName;
            m.Url = URL + "Delete";
            m.Method = METHOD;
            m.Data = JsonConvert.SerializeObject(barcode);
            m.Status = 1;
            m.CreateBy = "PL017";
            try
            {
                dynamic result = new System.Dynamic.ExpandoObject();
                var tbBillList = this.m.DeleteBarcode(barcode);
                result.tbBillList = tbBillList;
                // A false result from the delete is logged as Result 0 but DealWith 1, meaning
                // handled without error; the client still gets status 0 and sees false in
                // tbBillList.
                m.Result = 0;
                if (tbBillList)
                {
                    m.Result = 1;
                }
                m.DealWith = 1;
                _manager.save(m);
                return new ResponseResult { status = 0, message = "OK", data = result };
            }
            catch (Exception e)
            {
                m.Result = 0;
                m.DealWith = 0;
                m.ResultData = e.Message;
                _manager.save(m);
                return ResponseResult.ResponseError(e);
            }
        }

        #endregion

        #region 批量删除单据条码

        [HttpPost("DeleteList")]
        public ResponseResult DeleteList(List<ErpBarcode> barcode)
        {
            MessageCenter m = new MessageCenter();
            m.TableName = TableName;
            m.Url = URL + "DeleteList";
            m.Method = METHOD;
            m.Data = JsonConvert.SerializeObject(barcode);
            m.Status = 1;
            m.CreateBy = "PL017";
            try
            {
                dynamic result = new System.Dynamic.ExpandoObject();
                // One boolean covers the whole batch, so the log does not record which items
                // failed.
                var tbBillList = this.m.DeleteBarcodeList(barcode);
                result.tbBillList = tbBillList;
                m.Result = 0;
                if (tbBillList)
                {
                    m.Result = 1;
                }
                m.DealWith = 1;
                _manager.save(m);
                return new ResponseResult { status = 0, message = "OK", data = result };
            }
            catch (Exception e)
            {
                m.Result = 0;
                m.DealWith = 0;
                m.ResultData = e.Message;
                _manager.save(m);
                return ResponseResult.ResponseError(e);
            }
        }

        #endregion
    }
}
