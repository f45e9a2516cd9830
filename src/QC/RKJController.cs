/*
 * Exposes the incoming-inspection endpoints as POST actions that each hand their input to a
 * freshly created RKJService and wrap whatever it returns in a ResponseResult. Every action reads
 * its input either from a loose JObject, picking fields by key and converting them by hand, or
 * from a typed DTO bound by the framework. On success the service result is placed under a
 * tbBillList property of a dynamic object with status 0. Any exception inside the try block is
 * turned into an error response by ResponseResult.ResponseError. No state is shared between
 * requests, since each call builds its own service instance.
 */
using MES.Service.Dto.service;
using MES.Service.Modes;
using MES.Service.service.QC;
using MES.Service.util;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json.Linq;
using System.Dynamic;

namespace MESApplication.Controllers.QC
{
    /// <summary>
    /// The [controller] token resolves to RKJ, so each action is reached at api/RKJ plus its own
    /// segment, for example api/RKJ/getLineAll.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class RKJController : ControllerBase
    {
        /// <summary>
        /// 【获取入库检单最大号】
        /// </summary>
        [HttpPost("getMaxReleaseNo")]
        public ResponseResult getMaxReleaseNo()
        {
            try
            {
                // An ExpandoObject lets the payload carry one named property, so clients always
                // find the result under data.tbBillList whatever type the service returns.
                dynamic tb = new ExpandoObject();
                string str = new RKJService().getMaxBillNo();
                tb.tbBillList = str;
                return new ResponseResult { status = 0, message = "OK", data = tb };
            }
            catch (Exception ex)
            {
                // Catching here means a service failure reaches the client as a ResponseResult
                // built by ResponseError rather than as an unhandled server error.
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 【获取产线数据】
        /// </summary>
        [HttpPost("getLineAll")]
        public ResponseResult getLineAll()
        {
            try
            {
                // The service's line list is passed through unchanged; no filtering happens in the
                // controller.
                dynamic tb = new ExpandoObject();
                var lines =new RKJService().getLineNo();
                tb.tbBillList = lines;
                return new ResponseResult { status = 0, message = "OK", data = tb };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 【获取抽样方案JY数据】
        /// </summary>
        [HttpPost("getDaa001")]
        public ResponseResult getDaa001([FromBody] JObject data)
        {
            try
            {
                // The JObject indexer gives null for a missing key, so a body without lineNo makes
                // ToString throw, and that exception comes back through the catch as an error
                // response.
                string lineNo = data["lineNo"].ToString();
                dynamic tb = new ExpandoObject();
                var lines = new RKJService().GetDaa001s(lineNo);
                tb.tbBillList = lines;
                return new ResponseResult { status = 0, message = "OK", data = tb };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// 【获取JY数据】
        /// </summary>
        [HttpPost("setJYItem")]
        public ResponseResult setJYItem([FromBody] JObject data)
        {
            try
            {
                string itemNo = data["itemNo"].ToString();
                // Quantity is read as text and then parsed, so "12.5" becomes 12.5m. Non-numeric
                // text throws a FormatException, and a missing key throws on ToString. Both end in
                // the catch below.
                decimal quantity = Convert.ToDecimal(data["quantity"].ToString());
                dynamic tb = new ExpandoObject();
                // Both values are passed positionally, item number first and quantity second.
                var lines = new RKJService().SetItems(itemNo,quantity);
                tb.tbBillList = lines;
                return new ResponseResult { status = 0, message = "OK", data = tb };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// 【保存】
        /// </summary>
        [HttpPost("save")]
        public ResponseResult save([FromBody] RKJDto rkjDto)
        {
            try
            {
                dynamic tb = new ExpandoObject();
                // The whole bound DTO goes to the service. Missing JSON fields simply stay at
                // their defaults in rkjDto.
                var lines = new RKJService().save(rkjDto);
                tb.tbBillList = lines;
                return new ResponseResult { status = 0, message = "OK", data = tb };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 【分页查询】
        /// </summary>
        /// 返回结果:data
        /// 日期,单号状态名称，开始记录开始，记录数
        [HttpPost("getPage")]
        public ResponseResult getPage([FromBody] XJPageResult queryObj)
        {
            try
            {
                dynamic tb = new ExpandoObject();
                // The paging and filter values in XJPageResult are interpreted entirely by the
                // service. The controller only wraps the result.
                var res = new RKJService().getPage(queryObj);
                tb.tbBillList = res;
                return new ResponseResult { status = 0, message = "OK", data = tb };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// 【获取SN信息】
        /// </summary>
        [HttpPost("getItems")]
        public ResponseResult getJYItem([FromBody] JObject data)
        {
            // These reads sit before the try and use the null-conditional operator, so a missing
            // key yields null instead of throwing.
            string pid = data["pid"]?.ToString();
            string id = data["id"]?.ToString();
            try
            {
                dynamic tb = new ExpandoObject();
                // Convert.ToDecimal returns 0 for a null string, so a body lacking pid or id
                // reaches GetItems with 0. For example, {"pid":"15","id":"3"} calls GetItems(15,
                // 3).
                var lines = new RKJService().GetItems(Convert.ToDecimal(pid), Convert.ToDecimal(id));
                tb.tbBillList = lines;
                return new ResponseResult { status = 0, message = "OK", data = tb };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// 【删除入库检单】(删除入库检单头及关联明细数据)
        /// </summary>
        /// <param name="data">包含入库检单ID的请求数据</param>
        /// <returns>删除结果</returns>
        [HttpPost("removeXJ")]
        public ResponseResult removeXJ([FromBody] JObject data)
        {
            string id = data["id"]?.ToString();
            try
            {
                dynamic tb = new ExpandoObject();
                // As with getItems, a missing id is converted to 0 and passed on rather than
                // rejected here. The service's return value is sent back as is.
                var n = new RKJService().removeXJ(Convert.ToDecimal(id));
               
                tb.tbBillList = n;
                return new ResponseResult { status = 0, message = "OK", data = tb };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// 【获取入库检单】
        /// </summary>
        [HttpPost("getXjDetail02ById")]
        public ResponseResult getXjDetail02ById([FromBody] JObject data)
        {
            string id = data["id"]?.ToString();
            try
            {
                dynamic tb = new ExpandoObject();
                // The same string-to-decimal path applies here: {"id":"42"} becomes 42m, and an
                // absent id becomes 0.
                var lines = new RKJService().getXjDetail02ById(Convert.ToDecimal(id));
               
                tb.tbBillList = lines;
                return new ResponseResult { status = 0, message = "OK", data = tb };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// 【插入】
        /// </summary>
        [HttpPost("SetQSItemDetail")]
        public ResponseResult SetQSItemDetail([FromBody] QsItemOqcItemDetail detail)
        {
            try
            {
                dynamic tb = new ExpandoObject();
                // The service instance is held in a variable, but like every other action it lives
                // only for this request.
                RKJService rkj = new RKJService();
                var n = rkj.SetQSItemDetail(detail);
                tb.tbBillList = n;
                return new ResponseResult { status = 0, message = "OK", data = tb };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// 【更新】
        /// </summary>
        [HttpPost("UpdateQSItemDetail")]
        public ResponseResult UpdateQSItemDetail([FromBody] QsItemOqcItemDetail detail)
        {
            try
            {
                dynamic tb = new ExpandoObject();
                RKJService rkj = new RKJService();
                // Insert and update share the QsItemOqcItemDetail body type. Which operation runs
                // depends solely on the route the client posts to.
                var n = rkj.UpdateQSItemDetail(detail);
                tb.tbBillList = n;
                return new ResponseResult { status = 0, message = "OK", data = tb };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// 【保存：修改 行箱信息 备注】
        /// </summary>
        /// 返回结果:Data()
        /// 新字段：DICECONTAINERNO()行箱号
        [HttpPost("saveRemarksGid")]
        public ResponseResult saveRemarksGid([FromBody] RKJDto rkjDto)
        {
            try
            {
                dynamic tb = new ExpandoObject();
                // This endpoint, saveRemarksPid and saveRemarksById all take the same RKJDto and
                // differ only in the service method they call. The DTO fields each method uses are
                // decided in the service.
                var n = new RKJService().saveRemarksGid(rkjDto);
                tb.tbBillList = n;
                return new ResponseResult { status = 0, message = "OK", data = tb };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 【保存：修改 PID 备注】
        /// </summary>
        /// 返回结果:Data()
        [HttpPost("saveRemarksPid")]
        public ResponseResult saveRemarksPid([FromBody] RKJDto rkjDto)
        {
            try
            {
                dynamic tb = new ExpandoObject();
                // The result is returned unchanged under tbBillList, like the other remark saves.
                var n = new RKJService().saveRemarksPid(rkjDto);

                tb.tbBillList = n;
                return new ResponseResult { status = 0, message = "OK", data = tb };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 【保存：修改 ID 备注】
        /// </summary>
        /// 返回结果:Data()
        [HttpPost("saveRemarksById")]
        public ResponseResult saveRemarksById([FromBody] RKJDto rkjDto)
        {
            try
            {
                dynamic tb = new ExpandoObject();
                // This action also passes the same RKJDto through to its own service method.
                var n = new RKJService().saveRemarksById(rkjDto);

                tb.tbBillList = n;
                return new ResponseResult { status = 0, message = "OK", data = tb };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// 【保存：试验及结论】
        /// </summary>
        [HttpPost("saveItem")]
        public ResponseResult saveItem([FromBody] RKJDto rkjDto)
        {
            try
            {
                dynamic tb = new ExpandoObject();
                // The whole DTO goes to saveItem, and the service's return value is sent back
                // unchanged.
                var n = new RKJService().saveItem(rkjDto);

                tb.tbBillList = n;
                return new ResponseResult { status = 0, message = "OK", data = tb };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// 【提交Sn判定结果，并根据整体抽检结果自动判定入库检单（合格/让步/不合格），最终反馈到ERP】
        /// </summary>
        /// 请求参数：{"gid":1011500000300001,"userNo":"SQM"}
        [HttpPost("submitRKJResult")]
        public ResponseResult submitRKJResult([FromBody] JObject data)
        {
            try
            {
                // A missing gid becomes null and then 0, which the check below rejects. Text such
                // as "abc" throws a FormatException instead and is reported through the catch.
                decimal gid = Convert.ToDecimal(data["gid"]?.ToString());
                string userNo = data["userNo"]?.ToString();

                // Zero and negative ids stop here with status 1 and null data, before any service
                // work. For example, a body of {"userNo":"SQM"} alone gives gid 0 and this
                // message.
                if (gid <= 0)
                {
                    return new ResponseResult { status = 1, message = "入库检单ID不能为空", data = null };
                }
                // An empty string is rejected the same way as a missing userNo.
                if (string.IsNullOrEmpty(userNo))
                {
                    return new ResponseResult { status = 1, message = "操作人不能为空", data = null };
                }

                dynamic tb = new ExpandoObject();
                // This call runs only after both checks have passed, so the service always
                // receives a positive gid and a non-empty user number.
                var n = new RKJService().SubmitRKJResult(gid, userNo);
                tb.tbBillList = n;
                // Success here carries a different message from the "OK" used by the other
                // actions, while status stays 0.
                return new ResponseResult { status = 0, message = "提交成功", data = tb };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
    }
}
