/*
 * Requests a process number for a QC issue result and saves QC issue records, both through
 * QcIssueResultManager. The process endpoint URL-decodes the request's string properties and asks
 * the manager for a reply. It then pulls InstanceId from the JSON part of that reply and saves it
 * against ReleaseNo. Save uses the message-center logging pattern: a MessageCenter entry holds the
 * request JSON and outcome and is stored whether the save returns or throws.
 */
using MES.Service.Dto.webApi.QcIssueResult;
using MES.Service.Modes;
using MES.Service.Modes.QcIssueResult;
using MES.Service.service;
using MES.Service.service.QcIssueResult;
using MES.Service.util;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Reflection;
using System.Text;
using System.Web;

namespace MESApplication.Controllers.QcIssueResult
{

    [ApiController]
    [Route("api/[controller]")]
    public class QcIssueResultController : ControllerBase
    {

        private readonly QcIssueResultManager m = new QcIssueResultManager();
        private readonly MessageCenterManager _manager = new MessageCenterManager();
        #region 变量
        //表名
        private readonly String TableName = "MES_QCISSUE_RESULT";
        //URL
        private readonly String URL = "http://localhost:10054/api/QcIssueResult/";
        //METHOD
        private readonly String METHOD = "POST";
        #endregion
        [HttpPost("GetProcessNo")]
        public IActionResult StartDingtalkProcess([FromBody] GetQcIssueResultDetail getQcIssueResultDetail)
        {
            // Any failure in the chain ends in the catch as a 500. A reply with no '{' makes
            // IndexOf return -1, so Substring throws. A reply without InstanceId throws on
            // ToString.
            try
            {
                // Decoding runs before the manager call, so the manager and the later ReleaseNo
                // save see decoded text.
                DecodeUrlEncodedProperties(getQcIssueResultDetail);
                // 调用服务方法启动工作流实例
                var reply = m.GetProcessNo(getQcIssueResultDetail);
                // 截取json的字段，去除时间及status，res的头尾部分
                var jsonPart = reply.Substring(reply.IndexOf("{"));
                // 解析Json查找 InstanceId
                JObject jsoneData = JObject.Parse(jsonPart);
                //获取钉钉工作流实例Id
                string? InstanceId = jsoneData["InstanceId"].ToString();
                //保存成功钉钉工作流实例Id
                if (!m.SaveProcessNo(getQcIssueResultDetail.ReleaseNo, InstanceId))
                    return StatusCode(500, $"保存钉钉工作流实例Id失败: {InstanceId}");
                // On success the whole reply string is returned, including any text before the
                // JSON.
                return Ok(reply);
            }
            catch (Exception ex)
            {
                return StatusCode(500, $"启动钉钉工作流实例失败: {ex.Message}");
            }
        }
        /// <summary>
        /// Replaces each writable string property with its UTF-8 URL-decoded form; for example,
        /// 'a%20b' and 'a+b' both become 'a b'. Null or empty strings and non-string properties,
        /// nested objects included, are left as they are. A null argument does nothing.
        /// </summary>
        private void DecodeUrlEncodedProperties(object obj)
        {
            if (obj == null) return;
            var properties = obj.GetType().GetProperties();
            foreach (var prop in properties)
            {
                if (prop.PropertyType == typeof(string) && prop.CanWrite)
                {
                    var value = prop.GetValue(obj) as string;
                    if (!string.IsNullOrEmpty(value))
                    {
                        var decodedValue = HttpUtility.UrlDecode(value, Encoding.UTF8);
                        prop.SetValue(obj, decodedValue);
                    }
                }
            }
        }

        [HttpPost("Save")]
        public ResponseResult Save(ErpQcIssueResult erpQcIssueResult)
        {
            // Built before the try block so the catch path can record the failure with the request
            // JSON in Data.
            MessageCenter messageCenter = new MessageCenter();
            messageCenter.TableName = TableName;
            messageCenter.Url = URL + "Save";
            messageCenter.Method = METHOD;
            messageCenter.Data = JsonConvert.SerializeObject(erpQcIssueResult);
            messageCenter.Status = 1;
            messageCenter.CreateBy = "PL017";
            try
            {
                dynamic tbBillList = new System.Dynamic.ExpandoObject();                
                var data = m.Save(erpQcIssueResult);
                tbBillList.tbBillList = data;
                // Result is 1 only when the manager returns true. DealWith 1 records that Save
                // returned rather than threw.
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

    }
}
