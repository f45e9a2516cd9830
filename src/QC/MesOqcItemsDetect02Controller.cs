/*
 * ASP.NET Core API controller that exposes POST endpoints under api/MesOqcItemsDetect02 for
 * outbound (shipment) quality inspection records. Every action forwards its bound input to the
 * shared manager field and wraps whatever it returns in a ResponseResult with status 0 and message
 * "OK". Most actions nest the result under a tbBillList property of an ExpandoObject.
 * ItemBarCodeSubmit, GetDetail5 and getPage put it directly in data, and getPage also fills
 * TotalCount. Each action catches any exception and returns ResponseResult.ResponseError(ex) as a
 * normal response body instead of letting it escape.
 */
using MES.Service.Dto.service;
using MES.Service.Modes;
using MES.Service.service.QC;
using MES.Service.util;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json.Linq;

namespace MESApplication.Controllers.QC
{
    /// <summary>
    /// mes_oqc_items_detect02(出货检验信息)表控制器
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class MesOqcItemsDetect02Controller : ControllerBase
    {
        /// <summary>
        /// Single manager that all actions delegate to. ASP.NET Core creates a controller per
        /// request by default, so each request gets its own manager, and this class keeps no other
        /// state between calls.
        /// </summary>
        readonly MesOqcItemsDetect02Manager m = new MesOqcItemsDetect02Manager();


        /// <summary>
        /// Sets the inspection detail for a release slip. The detail is bound from the JSON body,
        /// and the manager's result goes back under data.tbBillList.
        /// </summary>
        [HttpPost("SetQSItemDetail")]//设置放行单检验详情
        public ResponseResult SetQSItemDetail([FromBody] MesOqcItemsDetectDetail12 detail)
        {
            try
            {
                // The ExpandoObject serializes as a plain object with a tbBillList property, so
                // clients read the payload at data.tbBillList rather than directly at data.
                dynamic resultInfos = new System.Dynamic.ExpandoObject();
                var result = m.SetQSItemDetail(detail);
                resultInfos.tbBillList = result;
                ResponseResult response = new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = resultInfos,
                };
                return response;
            }
            catch (Exception ex)
            {
                // Any failure in binding-dependent code or in the manager ends here, so the client
                // gets an error ResponseResult instead of an unhandled exception.
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// Saves a batch-number remark. The LLJDto from the body goes to the manager unchanged.
        /// </summary>
        [HttpPost("saveRemarksGid")]//批次号备注
        public ResponseResult saveRemarksGid([FromBody] LLJDto lljDto)
        {
            try
            {
                dynamic resultInfos = new System.Dynamic.ExpandoObject();
                var result = m.saveRemarksGid(lljDto);
                resultInfos.tbBillList = result;
                ResponseResult response = new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = resultInfos,
                };
                return response;
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        [HttpPost("SetQSItems")]//设置成品出货编号
        public ResponseResult SetQSItems([FromBody] JObject data)
        {
            try
            {
                // Only itemNo is read from the body. If the key is absent, the indexer yields null
                // and ToString throws NullReferenceException, which the catch turns into an error
                // response.
                var itemNo = data["itemNo"].ToString();
                dynamic resultInfos = new System.Dynamic.ExpandoObject();
                var result = m.SetQSItems(itemNo);
                resultInfos.tbBillList = result;
                ResponseResult response = new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = resultInfos,
                };
                return response;
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// Creates a release slip from a release number plus a list of items sent in one JSON
        /// object.
        /// </summary>
        [HttpPost("SaveItem")]//创建放行单
        public ResponseResult SaveItem([FromBody] JObject data)
        {
            try
            {
                var releaseNo = data["releaseNo"].ToString();
                // Converts the JSON array under items into typed QsItemIpiItem objects. If items
                // is missing, the null token throws here, and the manager is never called.
                var items = data["items"].ToObject<List<QsItemIpiItem>>();
                dynamic resultInfos = new System.Dynamic.ExpandoObject();
                var result = m.SaveItem(releaseNo, items);
                resultInfos.tbBillList = result;
                ResponseResult response = new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = resultInfos,
                };
                return response;
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// OQC终审提交
        /// </summary>
        /// <param name="lljDto"></param>
        /// <returns></returns>
        [HttpPost("IqcQaSubmit")]//OQC终审提交
        public ResponseResult IqcQaSubmit(LLJDto lljDto)
        {
            // lljDto has no [FromBody], but [ApiController] infers body binding for complex types,
            // so it binds from the JSON body like saveRemarksGid.
            try
            {
                dynamic resultInfos = new System.Dynamic.ExpandoObject();
                var result = m.IqcQaSubmit(lljDto);
                resultInfos.tbBillList = result;
                ResponseResult response = new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = resultInfos,
                };
                return response;
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// Saves a remark keyed by the DTO, in the same shape as saveRemarksGid but through the
        /// manager's saveRemarksPid.
        /// </summary>
        [HttpPost("saveRemarksPid")]
        public ResponseResult saveRemarksPid([FromBody] LLJDto lljDto)
        {
            try
            {
               dynamic resultInfos = new System.Dynamic.ExpandoObject();
                var result = m.saveRemarksPid(lljDto);
                  resultInfos.tbBillList = result;
                ResponseResult response = new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = resultInfos,
                };
                return response;
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// Edits an existing OQC detail. It takes the same MesOqcItemsDetectDetail12 body as
        /// SetQSItemDetail but calls the manager's update path.
        /// </summary>
        [HttpPost("UpdateQSItemDetail")]//OQC详情修改
        public ResponseResult UpdateQSItemDetail([FromBody] MesOqcItemsDetectDetail12 detail)
        {
            try
            {
               dynamic resultInfos = new System.Dynamic.ExpandoObject();
                var result = m.UpdateQSItemDetail(detail);
                  resultInfos.tbBillList = result;
                ResponseResult response = new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = resultInfos,
                };
                return response;
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }


        [HttpPost("getXjDetail02ById")]
        public ResponseResult getXjDetail02ById([FromBody] JObject data)
        {
            // The null-conditional makes a missing id give null instead of throwing.
            // Convert.ToDecimal then turns null into 0, and {"id":"15"} into 15. A non-numeric
            // string such as "abc" throws FormatException inside the try.
            var id = data["id"]?.ToString();
            try
            {
                dynamic resultInfos = new System.Dynamic.ExpandoObject();
                var result = m.getXjDetail02ById(Convert.ToDecimal(id));
                resultInfos.tbBillList = result;
                ResponseResult response = new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = resultInfos,
                };
                return response;
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// 箱号数据提交
        /// </summary>
        [HttpPost("ItemBarCodeSubmit")]
        public ResponseResult ItemBarCodeSubmit([FromBody] OQCDto dto)
        {
            try
            {
                // The submitted box-number data result is returned directly as data, with no
                // tbBillList wrapper, so clients must read it at a different path than most
                // endpoints.
                var result = m.ItemBarCodeSubmit(dto);
                ResponseResult response = new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = result,
                };
                return response;
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// 返回保存过的检验项
        /// </summary>
        [HttpPost("GetDetail5")]
        public ResponseResult GetDetail5([FromBody] OQCDto dto)
        {
            try
            {
                // Returns previously saved inspection items for the DTO, also unwrapped in data.
                var result = m.GetDetail5(dto);
                ResponseResult response = new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = result,
                };
                return response;
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        [HttpPost("getPage")]
        public ResponseResult getPage([FromBody] XJPageResult queryObj)
        {
            try
            {
                // The manager returns a tuple of the current page's rows and the total match
                // count. The rows go in data, and the count goes in TotalCount so the client can
                // compute the number of pages.
                var (rows, totalCount) = m.GetPage(queryObj);
                ResponseResult response = new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = rows,
                    TotalCount = totalCount,
                };
                return response;
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// queryObj has no [FromBody], but as a complex type under [ApiController] it is still read
        /// from the JSON body, the same as getPage. Unlike getPage, the result is wrapped in
        /// tbBillList and no TotalCount is set.
        /// </summary>
        [HttpPost("GetItemBarCode")]
        public ResponseResult GetItemBarCode(XJPageResult queryObj)
        {
            try
            {
                dynamic resultInfos = new System.Dynamic.ExpandoObject();
                resultInfos.tbBillList = m.GetItemBarCode(queryObj);
                ResponseResult response = new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = resultInfos,
                };
                return response;
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        #region 基本公共方法

        /// <summary>
        /// Returns every record the manager lists. It takes no input, though the route only accepts
        /// POST.
        /// </summary>
        [HttpPost("GetList")]
        public ResponseResult GetList()
        {
            try
            {
                dynamic resultInfos = new System.Dynamic.ExpandoObject();
                resultInfos.tbBillList = m.GetList();
                ResponseResult response = new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = resultInfos,
                };
                return response;
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// id is a simple type with no source attribute, so [ApiController] binds it from the query
        /// string, for example POST api/MesOqcItemsDetect02/GetById?id=5. A missing id binds as 0.
        /// </summary>
        [HttpPost("GetById")]
        public ResponseResult GetById(int id)
        {
            try
            {
                dynamic resultInfos = new System.Dynamic.ExpandoObject();
                resultInfos.tbBillList = m.GetById(id);
                ResponseResult response = new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = resultInfos,
                };
                return response;
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// Takes a JSON array of ids as untyped objects and hands them to the manager as they are.
        /// What ends up in tbBillList is whatever DeleteByIds returns.
        /// </summary>
        [HttpPost("DeleteByIds")]
        public ResponseResult DeleteByIds([FromBody] object[] ids)
        {
            try
            {
                dynamic resultInfos = new System.Dynamic.ExpandoObject();
                resultInfos.tbBillList = m.DeleteByIds(ids);
                ResponseResult response = new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = resultInfos,
                };
                return response;
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// The route is Insert even though the method is named Add, so clients must call
        /// api/MesOqcItemsDetect02/Insert.
        /// </summary>
        [HttpPost("Insert")]
        public ResponseResult Add([FromBody] MesOqcItemsDetect02 data)
        {
            try
            {
                dynamic resultInfos = new System.Dynamic.ExpandoObject();
                resultInfos.tbBillList = m.Insert(data);
                ResponseResult response = new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = resultInfos,
                };
                return response;
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// Same body as Insert, but it returns the manager's InsertReturnIdentity result under
        /// tbBillList, so the caller can learn the new row's identity.
        /// </summary>
        [HttpPost("InsertReturnIdentity")]
        public ResponseResult InsertReturnIdentity([FromBody] MesOqcItemsDetect02 data)
        {
            try
            {
                dynamic resultInfos = new System.Dynamic.ExpandoObject();
                resultInfos.tbBillList = m.InsertReturnIdentity(data);
                ResponseResult response = new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = resultInfos,
                };
                return response;
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// Passes the whole MesOqcItemsDetect02 body to the manager's Update, and the manager's
        /// return value is sent back under tbBillList.
        /// </summary>
        [HttpPost("Update")]
        public ResponseResult Update([FromBody] MesOqcItemsDetect02 data)
        {
            try
            {
                dynamic resultInfos = new System.Dynamic.ExpandoObject();
                resultInfos.tbBillList = m.Update(data);
                ResponseResult response = new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = resultInfos,
                };
                return response;
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        #endregion
    }
}
