/*
 * Exposes laboratory-sample endpoints under api/SentLaboratoryTestingItemsControllor, backed by a
 * SentLaboratoryTestingItemsManager for the item list and bill code, and a SaveLaboratoryManager
 * for reading, saving and deleting laboratory details. GetList and GetLaboratoryList wrap their
 * results in the ResponseResult envelope. SaveLaboratoryDetails and DeleteLaboratoryDetails
 * instead return the manager result directly through Ok, or status 500 with the exception message,
 * so clients must handle two response shapes.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using MES.Service.service;
using MES.Service.service.BasicData;
using MES.Service.service.SentLaboratory;
using MES.Service.util;
using MES.Service.Modes.SentLaboratory;

namespace MESApplication.Controllers.BasicData
{
    [ApiController]
    [Route("api/[controller]")]
    public class SentLaboratoryTestingItemsControllor : ControllerBase
    {
        private readonly MessageCenterManager _manager = new MessageCenterManager();
        private readonly SentLaboratoryTestingItemsManager m = new SentLaboratoryTestingItemsManager();
        private readonly SaveLaboratoryManager n = new SaveLaboratoryManager();
        private readonly string TableName = "MES_QMS_SAMPLE_CHECK";
        private readonly string URL = "http://localhost:10054/api/SentLaboratoryTestingItems/";  //此处端口号就是服务地址的端口号
        private readonly string METHOD = "POST";


        [HttpPost("GetList")]
        public ResponseResult GetList()
        {
            try
            {
                dynamic ret = new System.Dynamic.ExpandoObject();
                ret.tbBillList = m.GetList();
                // Each list request also returns ReleaseNo, taken from GetBillCode with fixed
                // arguments, next to the list.
                ret.ReleaseNo = m.GetBillCode("1000", "1000", "SJDH");
                return new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = ret
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        [HttpPost("GetLaboratoryList")]
        public ResponseResult GetLaboratoryList(string RELEASE_NO)
        {
            try
            {
                dynamic ret = new System.Dynamic.ExpandoObject();
                ret.tbBillList = n.GetListAll(RELEASE_NO);
                return new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = ret
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        [HttpPost("SaveLaboratoryDetails")]
        public IActionResult SaveLaboratoryDetails([FromBody] GetLaboratoryDetails getLaboratoryDetails)
        {
            try
            {
                // The body is bound to GetLaboratoryDetails and its save result is returned
                // unwrapped, without the status and message fields the other endpoints add.
                var result = n.Save(getLaboratoryDetails);
                return Ok(result);
            }
            catch (Exception ex)
            {
                // The null-coalescing makes the 500 body an empty string instead of null when the
                // exception has no message.
                return StatusCode(500, ex.Message??"");
            }
        }

        [HttpPost("DeleteLaboratoryDetails")]
        public IActionResult DeleteLaboratoryDetails(string JYDH)
        {
            try
            {
                return Ok(n.DeleteLaboratory(JYDH));
            }
            catch (Exception ex)
            {
                return StatusCode(500, ex.Message??"");
            }
        }
    }
}
