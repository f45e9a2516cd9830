/*
 * Exposes POST endpoints under api/SJ for an inspection workflow, such as bill numbers, pages of
 * main bills, inspection items, item details, work orders, remarks and deletion, plus access to
 * files stored on FTP. Nearly every action builds a fresh SJService, makes one call, puts the
 * result under tbBillList in an ExpandoObject, and returns a ResponseResult with status 0; any
 * exception is turned into ResponseResult.ResponseError. No state is kept between requests except
 * staged download files. A file is fetched in two steps: download pulls it from FTP and writes it
 * to the temp directory under a GUID, then downloadTemp serves that GUID once and deletes it.
 */
using MES.Service.Dto.service;
using MES.Service.Modes;
using MES.Service.service;
using MES.Service.service.QC;
using MES.Service.util;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Dynamic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.Http;



namespace MESApplication.Controllers.QC
{
    /// <summary>
    /// The [controller] token resolves to "SJ" from the class name, which is why DownloadFile can
    /// hard-code /api/SJ/downloadTemp in the URL it returns; renaming the class changes both routes
    /// together.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class SJController : ControllerBase
    {
        //生成序列号
        [HttpPost("GetMaxBillNo")]
        public ResponseResult GetMaxBillNo()
        {
            try
            {
                // The ExpandoObject gives the JSON body the shape { tbBillList: ... }, the same
                // wrapper every endpoint here uses whatever the service returns.
                dynamic data = new ExpandoObject();

                //生成当前序列号
                var maxCode = new SJService().getMaxBillNo();

                //返回对象
                data.tbBillList = maxCode;

                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = data
                };

            }
            catch (Exception ex)
            {
                // Exceptions are not rethrown; ResponseResult.ResponseError turns them into a
                // normal response object, so the client sees the failure in the body rather than
                // as an unhandled server error.
                return ResponseResult.ResponseError(ex);
            }
        }


        //获取主表
        [HttpPost("GetPage")]
        public ResponseResult GetPage([FromBody] SJPageResult queryObj)
        {
            try
            {
                dynamic data = new ExpandoObject();
                // The deserialized paging and filter object is handed to the service unchanged;
                // all filtering and paging happen there.
                var list = new SJService().getPage(queryObj);
                data.tbBillList = list;
                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = data
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }

        }

        //设置检验项目
        [HttpPost("SetQSItems")]
        public ResponseResult SetQSItems([FromBody] JObject data)
        {

            //获取参数
            // A missing or unparsable workQty is not an error: it stays null and SetQSItems
            // receives no quantity. For example "12.5" becomes 12.5, while "abc" or an absent
            // field becomes null.
            decimal? workQty = null;
            if (data["workQty"] != null && decimal.TryParse(data["workQty"].ToString(), out decimal qty))
            {
                workQty = qty;
            }

            try
            {
                // If itemNo is absent, data["itemNo"] is null and ToString throws inside the try,
                // so the client gets a ResponseError result, not a crash.
                string itemNo = data["itemNo"].ToString();
                dynamic retdata = new ExpandoObject();

                SJService s = new SJService();
                // workQty may be null here, as set above, and the service receives it as it is.
                var list = s.SetQSItems(itemNo, workQty);

                retdata.tbBillList = list;

                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = retdata
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }

        }

        //获取工单详情
        [HttpPost("getWrokNoDatile")]
        public ResponseResult getWrokNoDatile([FromBody] JObject data)
        {

            //获取参数
            try
            {
                // A missing daa001 throws a NullReferenceException inside the try and comes back
                // as an error response.
                string daa001 = data["daa001"].ToString();
                dynamic retdata = new ExpandoObject();

                SJService s = new SJService();
                var list = s.getWrokNoDatile(daa001);

                retdata.tbBillList = list;

                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = retdata
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }

        }

        //获取检验项目
        [HttpPost("getQSItems")]
        public ResponseResult getQSItems([FromBody] JObject data)
        {

            //获取参数
            string pid = data["pid"]?.ToString();

            string id = data["id"]?.ToString();

            try
            {
                dynamic retdata = new ExpandoObject();
                SJService s = new SJService();
                // Convert.ToDecimal on a null string returns 0, so an absent pid or id is sent as
                // 0, while a non-numeric value throws a FormatException that the catch reports.
                // For example pid "15" gives 15m, and no pid gives 0m.
                var list = s.getQSItems(Convert.ToDecimal(pid), Convert.ToDecimal(id));
                retdata.tbBillList = list;
                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = retdata
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }

        }

        //获取工单
        [HttpPost("getQSWorkno")]
        public ResponseResult getQSWorkno([FromBody] JObject data)
        {

            //获取参数
            string pid = data["pid"]?.ToString();

            try
            {
                dynamic retdata = new ExpandoObject();

                SJService s = new SJService();
                // As in getQSItems, an absent pid reaches the service as 0, and a non-numeric one
                // becomes an error response.
                var list = s.getQSWorkno(Convert.ToDecimal(pid));

                retdata.tbBillList = list;

                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = retdata
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }

        }

        //保存检验单详情
        [HttpPost("SetQSItemDetail")]
        public ResponseResult SetQSItemDetail([FromBody] QsItemIpiItemDetail detail)
        {
            try
            {
                dynamic data = new ExpandoObject();

                SJService s = new SJService();
                // Whatever SetQSItemDetail returns is passed back unchanged as tbBillList; the
                // controller does not inspect it.
                var num = s.SetQSItemDetail(detail);
                //返回对象
                data.tbBillList = num;

                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = data
                };

            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        //获取检验项目详情
        [HttpPost("getQSItemDetail")]
        public ResponseResult getQSItemDetail([FromBody] JObject data)
        {
            //获取参数，是子项目的id
            string pid = data["pid"]?.ToString();
            //其主项目的id
            string gid = data["gid"]?.ToString();
            try
            {
                dynamic retdata = new ExpandoObject();
                SJService s = new SJService();
                // pid is the sub-item and gid its parent, as the request comments say; both fall
                // back to 0 when absent, through Convert.ToDecimal(null).
                var list = s.getQSItemDetail(Convert.ToDecimal(pid), Convert.ToDecimal(gid));
                retdata.tbBillList = list;
                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = retdata
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        //更新检验单详情
        [HttpPost("UpdateQSItemDetail")]
        public ResponseResult UpdateQSItemDetail([FromBody] QsItemIpiItemDetail detail)
        {
            try
            {
                dynamic data = new ExpandoObject();

                SJService s = new SJService();
                // Takes the same QsItemIpiItemDetail model as SetQSItemDetail; the two endpoints
                // differ only in which service method handles the detail.
                var num = s.UpdateQSItemDetail(detail);
                //返回对象
                data.tbBillList = num;

                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = data
                };

            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }



        //保存主单
        [HttpPost("Save")]
        public ResponseResult Save([FromBody] QsItem item)
        {
            try
            {

                dynamic data = new ExpandoObject();

                SJService s = new SJService();
                // Save and SaveItem both bind the whole QsItem body and differ only in the service
                // method they call.
                var re = s.Save(item);
                //返回对象
                data.tbBillList = re;

                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = data
                };

            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        //保存检验单明细
        [HttpPost("SaveItem")]
        public ResponseResult SaveItem([FromBody] QsItem item)
        {
            try
            {
                dynamic data = new ExpandoObject();

                SJService s = new SJService();
                var re = s.SaveItem(item);
                //返回对象
                data.tbBillList = re;

                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = data
                };

            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }


        //保存工单
        [HttpPost("SaveWorkNo")]
        public ResponseResult SaveWorkNo([FromBody] QsItem data)
        {

            try
            {
                dynamic retdata = new ExpandoObject();

                // Only the Worknos member of the posted QsItem reaches the service; the other
                // fields of the body are ignored by this endpoint.
                var list = new SJService().SaveWorkNo(data.Worknos);

                retdata.tbBillList = list;

                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = retdata
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }

        }


        //保存主项目备注
        [HttpPost("saveRemarksGid")]
        public ResponseResult saveRemarksGid([FromBody] QsItem item)
        {
            try
            {
                dynamic data = new ExpandoObject();

                // The three remark endpoints bind the same QsItem shape; which remark is written,
                // by gid, by pid or by id, is decided only by the service method each one calls.
                var num = new SJService().saveRemarksGid(item);
                //返回对象
                data.tbBillList = num;

                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = data
                };

            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        //保存子项目备注
        [HttpPost("saveRemarksPid")]
        public ResponseResult saveRemarksPid([FromBody] QsItem item)
        {
            try
            {
                dynamic data = new ExpandoObject();

                var num = new SJService().saveRemarksPid(item);
                //返回对象
                data.tbBillList = num;

                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = data
                };

            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        //按id保存备注
        [HttpPost("saveRemarksById")]
        public ResponseResult saveRemarksById([FromBody] QsItem item)
        {
            try
            {
                dynamic data = new ExpandoObject();

                var num = new SJService().saveRemarksById(item);
                //返回对象
                data.tbBillList = num;

                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = data
                };

            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }


        //删除
        [HttpPost("removeSJ")]
        public ResponseResult removeSJ([FromBody] JObject data)
        {

            //获取参数

            string id = data["id"]?.ToString();
            try
            {
                dynamic retdata = new ExpandoObject();

            
                SJService s = new SJService();
                // The id goes to removeXJ after the same Convert.ToDecimal rules as above: absent
                // gives 0, and a non-numeric value becomes an error response.
                var list = s.removeXJ(Convert.ToDecimal(id));

                retdata.tbBillList = list;

                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = retdata
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }

        }


        /// <summary>
        /// 从FTP服务器获取指定目录下的文件列表
        /// </summary>
        /// 
        [HttpPost("ftpList")]
        public async Task<ResponseResult> getFtpList([FromBody] JObject data)
        {
            string itemno = data["itemno"]?.ToString();

            // Empty, missing or ".."-bearing item numbers are rejected with status 1 before any
            // FTP setting is read, so no FTP call is made for them. The same text is put in both
            // message and data.
            if (itemno == null || itemno == "" || HasParentSegment(itemno))
            {
                return new ResponseResult
                {
                    status = 1,
                    message ="未找到该产品的文件信息",
                    data = "未找到该产品的文件信息"
                };
            }

            // The host key is specific to this controller ("FtpHost:SJ"), while the user and
            // password keys are not; all three are read on every request.
            string ftpHost = AppSettings.Get("FtpHost:SJ");
            string ftpUser = AppSettings.Get("FtpUser");
            string ftpPass = AppSettings.Get("FtpPassword");
            // The listing path is built from fixed segments plus the item number, for example
            // itemno "A100" gives "PQC/SJ/A100"; the check above is what stops itemno from leaving
            // that folder.
            string ftpDirectoryPath = "PQC"+"/"+ "SJ"+"/"+itemno;

            try
            {
                dynamic retdata = new ExpandoObject();


               
                SJService s = new SJService();
                var list = s.GetFtpFileList(ftpHost, ftpUser, ftpPass, ftpDirectoryPath);


                retdata.tbBillList = list;

                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = retdata
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }

        }

        //下载
        [HttpPost("download")]
        public async Task<IActionResult> DownloadFile([FromBody] JObject data)
        {
            string fileName = data["fileName"]?.ToString();
            string itemno = data["itemno"]?.ToString();
            string ftpHost = AppSettings.Get("FtpHost:SJ");
            string ftpUser = AppSettings.Get("FtpUser");
            string ftpPass = AppSettings.Get("FtpPassword");
            string path = "PQC/SJ/" + itemno;

            // Both parts of the FTP path come from the request body, so each is checked for a ".."
            // segment before the path is used; a match returns HTTP 400 with status 1.
            if (HasParentSegment(itemno) || HasParentSegment(fileName))
            {
                return BadRequest(new ResponseResult
                {
                    status = 1,
                    message = "文件路径无效",
                    data = "文件路径无效"
                });
            }

            try
            {
                // 创建SJService实例
                var sJService = new SJService();

                // 下载文件
                var fileContent = sJService.DownloadFtpFile(ftpHost, ftpUser, ftpPass, path+"/"+ fileName);

                // 生成唯一ID
                var fileId = Guid.NewGuid().ToString();
                
                // 保存到临时目录
                var filePath = Path.Combine(Path.GetTempPath(), fileId);
                // The file is staged under a random GUID name in the temp directory; that GUID is
                // the only handle downloadTemp accepts, and downloadTemp deletes the file once it
                // has read it.
                System.IO.File.WriteAllBytes(filePath, fileContent);
                
                // 构造下载URL
                var baseUrl = $"{Request.Scheme}://{Request.Host}";
                
                // 返回URL
                return Ok(new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = new 
                    {
                        downloadUrl = $"{baseUrl}/api/SJ/downloadTemp?fileId={fileId}&fileName={Uri.EscapeDataString(fileName)}",
                        fileType = GetMimeType(fileName)
                    }
                });
            }
            catch (Exception ex)
            {
                // Unlike the other endpoints, which return their error object in an ordinary
                // response, this one wraps the ResponseError result in HTTP 400, since the action
                // returns IActionResult.
                return BadRequest(ResponseResult.ResponseError(ex));
            }
        }

        /// <summary>
        /// Returns true when any path segment is exactly "..", after percent-decoding and trimming.
        /// For example "a/%2e%2e/b" decodes to "a/../b" and yields true, while "..a" and "a.b"
        /// yield false. Both '/' and '\' count as separators. Null and empty return false, so
        /// callers that must refuse empty values check that themselves, as getFtpList does.
        /// </summary>
        internal static bool HasParentSegment(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return false;
            }
            // Decoding first means an encoded form such as "%2E%2E" is judged the same as a
            // literal "..".
            foreach (var segment in Uri.UnescapeDataString(value).Split('/', '\\'))
            {
                // Trim makes " .. " count as a parent segment too.
                if (segment.Trim() == "..")
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The extension test ignores case, so "PHOTO.JPG" is image/jpeg. Word and Excel files map
        /// to the legacy types for .doc/.xls and to the Open XML types for .docx/.xlsx. A null
        /// fileName throws here.
        /// </summary>
        private string GetMimeType(string fileName)
        {
            // Any extension not listed below, or a name with no extension, falls back to this
            // generic binary type.
            var mimeType = "application/octet-stream";
            fileName = fileName.ToLowerInvariant();
            if (fileName.EndsWith(".jpg") || fileName.EndsWith(".jpeg"))
            {
                mimeType = "image/jpeg";
            }
            else if (fileName.EndsWith(".png"))
            {
                mimeType = "image/png";
            }
            else if (fileName.EndsWith(".gif"))
            {
                mimeType = "image/gif";
            }
            else if (fileName.EndsWith(".pdf"))
            {
                mimeType = "application/pdf";
            }
            else if (fileName.EndsWith(".doc"))
            {
                // ".docx" does not end with ".doc" (nor ".xlsx" with ".xls"), so the order of
                // these tests does not change which type a name gets; "report.docx" skips this
                // branch and matches the next.
                mimeType = "application/msword";
            }
            else if (fileName.EndsWith(".docx"))
            {
                mimeType = "application/vnd.openxmlformats-officedocument.wordprocessingml.document";
            }
            else if (fileName.EndsWith(".xls"))
            {
                mimeType = "application/vnd.ms-excel";
            }
            else if (fileName.EndsWith(".xlsx"))
            {
                mimeType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
            }
            return mimeType;
        }

        // 临时文件下载接口
        [HttpGet("downloadTemp")]
        public IActionResult DownloadTemp(string fileId, string fileName)
        {
            // Only strings that parse as a GUID get past this point, so fileId cannot carry
            // separators or ".." into Path.Combine and can only name a flat file in the temp
            // directory.
            if (!Guid.TryParse(fileId, out _))
            {
                return NotFound();
            }
            var filePath = Path.Combine(Path.GetTempPath(), fileId);
            // A fileId that was already served, or never staged, gets 404, because each staged
            // file is deleted on first use.
            if (!System.IO.File.Exists(filePath))
            {
                return NotFound();
            }
            
            // The whole file is read into memory first so that it can be deleted before the
            // response is sent; a second request for the same fileId therefore finds nothing.
            var fileBytes = System.IO.File.ReadAllBytes(filePath);
            System.IO.File.Delete(filePath);
            // 返回文件
            return File(fileBytes, GetMimeType(fileName), fileName);
        }

    }
}
