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
    /// Same log pattern as the barcode controller, but every action here reports a boolean result
    /// under tbBillList.
    /// </summary>
    [ApiController]
    [Route("api/DeliveryNote")]
    public class MesDeliveryNoteController : ControllerBase
    {
        private readonly MessageCenterManager _manager = new MessageCenterManager();
        private readonly MesDeliveryNoteManager m = new MesDeliveryNoteManager();
        private readonly String METHOD = "POST";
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
            MessageCenter m = new MessageCenter();
            m.TableName = TableName;
            m.Url = URL + "Save";
            m.Method = METHOD;
            m.Data = JsonConvert.SerializeObject(delivery);
            m.Status = 1;
            // Every record is stamped with this fixed creator code, whoever the caller is.
            m.CreateBy = "PL017";
            try
            {
                dynamic result = new System.Dynamic.ExpandoObject();
                var tbBillList = this.m.Save(delivery);
                result.tbBillList = tbBillList;
                // Starts at 0 so only a true result marks the log record successful; a false save
                // still returns status 0 with tbBillList false.
                m.Result = 0;
                if (tbBillList)
                {
                    m.Result = 1;
                }
                m.DealWith = 1;
                // The log is written before the response is built; if it throws, the outer catch
                // logs a second record with Result 0.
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

        #region 批量保存远程单据信息

        [HttpPost("SaveList")]
        public ResponseResult SaveList(List<Delivery> delivery)
        {
            MessageCenter m = new MessageCenter();
            m.TableName = TableName;
            m.Url = URL + "SaveList";
            m.Method = METHOD;
            m.Data = JsonConvert.SerializeObject(delivery);
            m.Status = 1;
            m.CreateBy = "PL017";
            try
            {
                dynamic result = new System.Dynamic.ExpandoObject();
                // A single boolean for the whole list; a false result does not show which
                // deliveries were not saved.
                var tbBillList = this.m.SaveList(delivery);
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

        #region 删除单据

        [HttpPost("Delete")]
        public ResponseResult Delete(ErpDelivery delivery)
        {
            MessageCenter m = new MessageCenter();
            m.TableName = TableName;
            m.Url = URL + "Delete";
            m.Method = METHOD;
            m.Data = JsonConvert.SerializeObject(delivery);
            m.Status = 1;
            m.CreateBy = "PL017";
            try
            {
                dynamic result = new System.Dynamic.ExpandoObject();
                // A false result here is logged as handled, DealWith 1, just as in the barcode
                // deletes, not as an error.
                var tbBillList = this.m.DeleteDelivery(delivery);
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

        #region 批量删除单据

        [HttpPost("DeleteList")]
        public ResponseResult DeleteList(List<ErpDelivery> delivery)
        {
            MessageCenter m = new MessageCenter();
            m.TableName = TableName;
            m.Url = URL + "DeleteList";
            m.Method = METHOD;
            m.Data = JsonConvert.SerializeObject(delivery);
            m.Status = 1;
            m.CreateBy = "PL017";
            try
            {
                dynamic result = new System.Dynamic.ExpandoObject();
                // Batch delete reports one boolean for all items in the list.
                var tbBillList = this.m.DeleteDeliveryList(delivery);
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
