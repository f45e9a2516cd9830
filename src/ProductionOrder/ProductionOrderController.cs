/*
 * Takes production orders over HTTP, passes them to ProductionOrderManager and logs save calls in
 * the message center. Save and SaveList build a MessageCenter entry before calling the manager and
 * fill in its outcome afterwards. They store it through MessageCenterManager on both the success
 * and the exception path. GetList and GetFileUrl only forward to the manager.
 */
using MES.Service.Dto.webApi.ProductionOrder;
using MES.Service.Modes;
using MES.Service.service;
using MES.Service.util;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System.Web;
using static System.Net.Mime.MediaTypeNames;

namespace MESApplication.Controllers.ProductionOrder
{
    [ApiController]
    [Route("api/[controller]")]
    public class ProductionOrderController : ControllerBase
    {
        private readonly ProductionOrderManager m = new ProductionOrderManager();
        private readonly MessageCenterManager _manager = new MessageCenterManager();
        #region 变量
        //表名
        private readonly String TableName = "MES_PRODUCTION_ORDER";
        //URL
        private readonly String URL = "http://localhost:10054/api/ProductionOrder/";
        //METHOD
        private readonly String METHOD = "POST";
        #endregion

        [HttpPost("GetList")]
        public ResponseResult GetList()
        {
            try
            {
                // The list is wrapped under a tbBillList property, the same shape the save
                // endpoints return.
                dynamic tbBillList = new System.Dynamic.ExpandoObject();                
                tbBillList.tbBillList = m.GetList();
                return new ResponseResult { status = 0, message = "OK", data = tbBillList };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }

        [HttpPost("Save")]
        public ResponseResult Save(ErpProductionOrder erpProductionOrder)
        {
            // The entry is built before the try block so the catch path can still store it. Data
            // keeps the incoming order as JSON, and Url is the controller's base URL plus the
            // action name.
            MessageCenter messageCenter = new MessageCenter();
            messageCenter.TableName = TableName;
            messageCenter.Url = URL + "Save";
            messageCenter.Method = METHOD;
            messageCenter.Data = JsonConvert.SerializeObject(erpProductionOrder);
            messageCenter.Status = 1;
            messageCenter.CreateBy = "PL017";
            try
            {
                dynamic tbBillList = new System.Dynamic.ExpandoObject();
                var data = m.Save(erpProductionOrder);
                tbBillList.tbBillList = data;
                // Result mirrors the manager's boolean: 1 when it reports success, otherwise 0.
                // DealWith 1 marks that the call returned without throwing, even when Result is 0.
                messageCenter.Result = 0;
                if (data)
                {
                    messageCenter.Result = 1;
                }
                
                messageCenter.DealWith = 1;
                _manager.save(messageCenter);
                return new ResponseResult { status = 0, message = "OK", data = tbBillList };

            }
            catch (Exception e)
            {
                // On an exception the entry is stored with Result 0, DealWith 0 and the exception
                // message, and an error ResponseResult is returned.
                messageCenter.Result = 0;
                messageCenter.DealWith = 0;
                messageCenter.ResultData = e.Message;
                _manager.save(messageCenter);
                return ResponseResult.ResponseError(e);
            }
        }

        [HttpPost("SaveList")]
        public ResponseResult SaveList(List<ErpProductionOrder> erpProductionOrder)
        {
            // Same logging flow as Save, but one entry covers the whole list. Data holds the
            // serialized list, and Result reflects the single boolean SaveList returns.
            MessageCenter messageCenter = new MessageCenter();
            messageCenter.TableName = TableName;
            messageCenter.Url = URL + "SaveList";
            messageCenter.Method = METHOD;
            messageCenter.Data = JsonConvert.SerializeObject(erpProductionOrder);
            messageCenter.Status = 1;
            messageCenter.CreateBy = "PL017";
            try
            {
                dynamic tbBillList = new System.Dynamic.ExpandoObject();
                var data = m.SaveList(erpProductionOrder);
                tbBillList.tbBillList = data;
                messageCenter.Result = 0;
                if (data)
                {
                    messageCenter.Result = 1;
                }
                
                messageCenter.DealWith = 1;
                _manager.save(messageCenter);
                return new ResponseResult { status = 0, message = "OK", data = tbBillList };
                
            }
            catch (Exception e)
            {
                messageCenter.Result = 0;
                messageCenter.DealWith = 0;
                messageCenter.ResultData = e.Message;
                _manager.save(messageCenter);
                return ResponseResult.ResponseError(e);
            }
        }
        [HttpPost("GetFileUrl")]
        public IActionResult StartGetUrl(string imageUrl)
        {
            try
            {
                // Returns whatever GetProductionDetail produces for the given string. Exceptions
                // become a 500 carrying the message.
                return Ok(m.GetProductionDetail(imageUrl));
            }
            catch (Exception ex)
            {
                return StatusCode(500, $"启动钉钉工作流实例失败: {ex.Message}");
            }
        }

    }
}
