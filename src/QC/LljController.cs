/*
 * Exposes the incoming-inspection (Llj) operations as HTTP POST actions. Each action reads its
 * input from the request body, creates a fresh LljService, and makes one call to it. The service
 * result is placed in an ExpandoObject under the single key tbBillList and returned in a
 * ResponseResult with status 0 and message "OK". Any exception raised in the try block is turned
 * into ResponseResult.ResponseError instead of escaping to the framework. The controller keeps no
 * state between requests, so no call order is enforced here.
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
    /// The [controller] token resolves to "Llj", so actions are served at api/Llj/ followed by the
    /// name in each HttpPost attribute.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class LljController : ControllerBase
    {
        /// <summary>
        /// Paging criteria arrive as an XJPageResult, and the service returns both the page rows
        /// and the overall row count.
        /// </summary>
        [HttpPost("getPage")]
        public ResponseResult getPage([FromBody] XJPageResult queryObj)
        {
            try
            {
                dynamic res = new ExpandoObject();
                (List<LtsLlj> tbBillList, int total) = new LljService().GetPage(queryObj);
                res.tbBillList = tbBillList;
                return new ResponseResult { status = 0, message = "OK", data = res, TotalCount = total };
            }
            catch (Exception ex)
            {
                // Every action uses this same catch, so callers tell failure from success by the
                // response status, not by an HTTP error code.
                return ResponseResult.ResponseError(ex);
            }
        }

        [HttpPost("setJYItem")]
        public ResponseResult setJYItem([FromBody] JObject data)
        {
            try
            {
                // This uses a plain indexer, unlike the ?. reads elsewhere, so a missing itemNo,
                // quantity or releaseNo key throws inside the try and comes back as an error
                // response.
                string itemNo = data["itemNo"].ToString();
                // Quantity is read as text and then parsed, so a value sent as "12" and one sent
                // as 12 both become 12m. Non-numeric text throws a FormatException, which the
                // catch handles.
                decimal quantity = Convert.ToDecimal(data["quantity"].ToString());
                string releaseNo = data["releaseNo"].ToString();
                dynamic res = new ExpandoObject();
                var tbBillList = new LljService().SetItems(itemNo, quantity, releaseNo);
                res.tbBillList = tbBillList;
                return new ResponseResult { status = 0, message = "OK", data = res };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        [HttpPost("saveItem")]
        public ResponseResult saveItem([FromBody] LLJDto lljDto)
        {
            try
            {
                dynamic res = new ExpandoObject();
                // The service's return value is passed through unchanged under tbBillList, even
                // though it is named status.
                var status = new LljService().saveItem(lljDto); 
                res.tbBillList = status;
                return new ResponseResult { status = 0, message = "OK", data = res };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        [HttpPost("getJYItem")]
        public ResponseResult getJYItem([FromBody] JObject data)
        {
            // These reads happen before the try and use ?., so a missing key gives null here
            // instead of an exception.
            string id = data["id"]?.ToString();
            string releaseNo = data["releaseNo"]?.ToString();
            try
            {
                dynamic res = new ExpandoObject();
                // Convert.ToDecimal on a null string returns 0, so a request without an id asks
                // the service for id 0 rather than failing.
                var result = new LljService().GetItems(releaseNo,Convert.ToDecimal(id));
                res.tbBillList = result;
                return new ResponseResult { status = 0, message = "OK", data = res };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        [HttpPost("getXjDetail02ById")]
        public ResponseResult getXjDetail02ById([FromBody] JObject data)
        {
            string id = data["id"]?.ToString();
            try
            {
                dynamic res = new ExpandoObject();
                // Lookup is by id alone, and a missing id also becomes 0 here.
                var status = new LljService().getXjDetail02ById(Convert.ToDecimal(id));
                res.tbBillList = status;
                return new ResponseResult { status = 0, message = "OK", data = res };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        [HttpPost("SetQSItemDetail")]
        public ResponseResult SetQSItemDetail([FromBody] MesQaItemsDetectDetail12 detail)
        {
            try
            {
                dynamic res = new ExpandoObject();
                LljService lljService = new LljService();
                // Set and Update take the same MesQaItemsDetectDetail12 body and differ only in
                // which service method receives it.
                var status = lljService.SetQSItemDetail(detail);
                res.tbBillList = status;
                return new ResponseResult { status = 0, message = "OK", data = res };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        [HttpPost("UpdateQSItemDetail")]
        public ResponseResult UpdateQSItemDetail([FromBody] MesQaItemsDetectDetail12 detail)
        {
            try
            {
                dynamic res = new ExpandoObject();
                LljService lljService = new LljService();
                var status = lljService.UpdateQSItemDetail(detail);
                res.tbBillList = status;
                return new ResponseResult { status = 0, message = "OK", data = res };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        [HttpPost("saveRemarksGid")]
        public ResponseResult saveRemarksGid([FromBody] LLJDto lljDto)
        {
            try
            {
                dynamic res = new ExpandoObject();
                // saveRemarksGid and saveRemarksPid take the same LLJDto and differ only in the
                // service method called.
                var status = new LljService().saveRemarksGid(lljDto);
                res.tbBillList = status;
                return new ResponseResult { status = 0, message = "OK", data = res };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        [HttpPost("saveRemarksPid")]
        public ResponseResult saveRemarksPid([FromBody] LLJDto lljDto)
        {
            try
            {
                dynamic res = new ExpandoObject();
                var status = new LljService().saveRemarksPid(lljDto);
                res.tbBillList = status;
                return new ResponseResult { status = 0, message = "OK", data = res };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        [HttpPost("removeXJ")]
        public ResponseResult removeXJ([FromBody] JObject data)
        {
            // A missing releaseNo reaches removeXJ as null, because nothing checks for it here.
            string releaseNo = data["releaseNo"]?.ToString();
            try
            {
                dynamic res = new ExpandoObject();
                var result = new LljService().removeXJ(releaseNo);
                res.tbBillList = result;
                return new ResponseResult { status = 0, message = "OK", data = res };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// This parameter has no [FromBody], but because of [ApiController] the complex LLJDto is
        /// still bound from the body, as in the other actions.
        /// </summary>
        [HttpPost("IqcQaSubmit")]
        public ResponseResult IqcQaSubmit(LLJDto lljDto)
        {
            try
            {
                dynamic res = new ExpandoObject();
                var conclusion = new LljService().IqcQaSubmit(lljDto);
                res.tbBillList = conclusion;
                return new ResponseResult { status = 0, message = "OK", data = res };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

    }
}
