/*
 * Exposes the quality-check form endpoints under api/XJ. Nearly every action reads its input from
 * a JSON body or a bound DTO, creates a new XJService, calls one method and wraps the result as
 * data.tbBillList in a ResponseResult with status 0; any exception becomes
 * ResponseResult.ResponseError instead. No state is kept between requests. The FTP actions use
 * SJService instead. File download takes two calls in order: download copies the FTP file into a
 * GUID-named temp file and returns a link, and downloadTemp serves that file once and deletes it.
 */
using MES.Service.Dto.service;
using MES.Service.Modes;
using MES.Service.service.QC;
using MES.Service.util;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SqlSugar;
using static System.Runtime.InteropServices.JavaScript.JSType;

namespace MESApplication.Controllers.QC
{
    /// <summary>
    /// The [controller] token resolves to XJ from the class name, which is why the link built in
    /// DownloadFile points at /api/XJ/downloadTemp.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class XJController : ControllerBase
    {
     

        //页面初始化
        [HttpPost("getAll")]
        public ResponseResult getAll([FromBody] JObject data)
        {

            // A missing modify1Flag key makes the ToString call throw a NullReferenceException,
            // and a non-numeric value makes Convert.ToInt32 throw a FormatException; both land in
            // the catch and return an error response.
            try
            {
                Int32 modify1Flag = Convert.ToInt32(data["modify1Flag"].ToString());

                // No properties are ever set on this object, so on success the client receives an
                // empty data object.
                dynamic ret = new System.Dynamic.ExpandoObject();

                return new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = ret
                };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }



        #region 巡检表数据
        //获取单号
        [HttpPost("getMaxReleaseNo")]
        public ResponseResult getMaxReleaseNo()
        {
            try
            {

                dynamic ret = new System.Dynamic.ExpandoObject();
                // The number is produced by the service and returned to the client as a string,
                // unchanged.
                string tbBillList = new XJService().getMaxReleaseNo();
                ret.tbBillList = tbBillList;

                return new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = ret
                };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }

        //获取生产线下拉
        [HttpPost("getLineAll")]
        public ResponseResult getLineAll()
        {
            try
            {

                dynamic ret = new System.Dynamic.ExpandoObject();
                // The production lines come back as MesLine rows exactly as the service returns
                // them.
                List<MesLine> tbBillList = new XJService().getLineAll();
                ret.tbBillList = tbBillList;

                return new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = ret
                };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }

        //获取产品型号
        [HttpPost("getDaa001")]
        public ResponseResult getDaa001([FromBody] JObject data)
        {
            try
            {
                // Both daa020 and item are required: if either key is absent, ToString is called
                // on null, and the throw is turned into an error response by the catch.
                string daa020 = data["daa020"].ToString();
                string item = data["item"].ToString();
                dynamic ret = new System.Dynamic.ExpandoObject();
                var tbBillList = new XJService().getDaa001(daa020, item);
                ret.tbBillList = tbBillList;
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

        //根据生产线带出看板料号
        [HttpPost("getBoardItem")]
        public ResponseResult getBoardItem([FromBody] JObject data)
        {
            try
            {
                // lineNo is required in the same way; a missing key fails the request through the
                // catch rather than passing null to the service.
                string lineNo = data["lineNo"].ToString();
                dynamic ret = new System.Dynamic.ExpandoObject();
                List<MesItems> tbBillList = new XJService().getBoardItem(lineNo);
                ret.tbBillList = tbBillList;

                return new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = ret
                };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }
        //根据产品品号带出看板型号
        [HttpPost("getItem")]
        public ResponseResult getItem([FromBody] JObject data)
        {
            try
            {
                // daa001 is required; its value is passed to the service unchanged to look up the
                // Womdaa rows.
                string daa001 = data["daa001"].ToString();
                dynamic ret = new System.Dynamic.ExpandoObject();
                List<Womdaa> tbBillList = new XJService().getItem(daa001);
                ret.tbBillList = tbBillList;


                return new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = ret
                };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }

        }
        //保存检验项目
        [HttpPost("setJYItem")]
        public ResponseResult setJYItem([FromBody] JObject data)
        {
            // workQty is optional and parsed before the try, which is safe because TryParse never
            // throws. For example, "12.5" gives 12.5, while "abc", an empty value or a JSON null
            // (which concatenates to "") leaves workQty null.
            decimal? workQty = null;
            if (data["workQty"] != null && decimal.TryParse(data["workQty"] + "", out decimal qty))
            {
                workQty = qty;
            }
            try
            {
                // Unlike workQty, itemNo is mandatory, so a body without it fails inside the try.
                string itemNo = data["itemNo"].ToString();
                dynamic ret = new System.Dynamic.ExpandoObject();
                var tbBillList = new XJService().setJYItem(itemNo, workQty);
                ret.tbBillList = tbBillList;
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

        //提交
        [HttpPost("save")]
        public ResponseResult save([FromBody] XJDto xjDto)
        {
            try
            {

                dynamic ret = new System.Dynamic.ExpandoObject();
                // Whatever integer the service returns is passed back unchanged in tbBillList; any
                // failure from the service surfaces as an error response.
                int tbBillList = new XJService().save(xjDto);
                ret.tbBillList = tbBillList;

                return new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = ret
                };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }

        //提交产品检验单
        [HttpPost("saveItem")]
        public ResponseResult saveItem([FromBody] XJDto xjDto)
        {
            try
            {

                dynamic ret = new System.Dynamic.ExpandoObject();
                // This has the same body type and response shape as save, but it routes the DTO to
                // the service's saveItem method instead.
                int tbBillList = new XJService().saveItem(xjDto);
                ret.tbBillList = tbBillList;

                return new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = ret
                };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }

        //分页数据
        [HttpPost("getPage")]
        public ResponseResult getPage([FromBody] XJPageResult queryObj)
        {
            try
            {

                dynamic ret = new System.Dynamic.ExpandoObject();
                // The same XJPageResult type carries both the incoming query and each row of the
                // returned list.
                List<XJPageResult> tbBillList = new XJService().getPage(queryObj);
                ret.tbBillList = tbBillList;
             

                return new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = ret
                };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }

        //根据品号带出检验项目
        [HttpPost("getJYItem")]
        public ResponseResult getJYItem([FromBody] JObject data)
        {
          
            // The ?. operator turns a missing key into null, and Convert.ToDecimal on a null
            // string returns 0. An absent pid or id is therefore queried as 0 instead of failing,
            // while a non-numeric value throws a FormatException inside the try.
            string pid = data["pid"]?.ToString();
            string id = data["id"]?.ToString();
            try
            {
                dynamic ret = new System.Dynamic.ExpandoObject();
                var tbBillList = new XJService().getJYItem(Convert.ToDecimal(pid), Convert.ToDecimal(id));
                ret.tbBillList = tbBillList;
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

        //根据id带出产品明细
        [HttpPost("getXjDetail02ById")]
        public ResponseResult getXjDetail02ById([FromBody] JObject data)
        {
      
            // As above, a missing id becomes 0 when converted; text that is not a number fails
            // through the catch.
            string id = data["id"]?.ToString();
            try
            {
                dynamic ret = new System.Dynamic.ExpandoObject();
                XJDto tbBillList = new XJService().getXjDetail02ById(Convert.ToDecimal(id));
                ret.tbBillList = tbBillList;

                return new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = ret
                };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }

        //新增产品明细数据
        [HttpPost("SetQSItemDetail")]
        public ResponseResult SetQSItemDetail([FromBody] QsQaItemXj02 detail)
        {
          
            try
            {
                dynamic ret = new System.Dynamic.ExpandoObject();
                // The request body is bound directly to a QsQaItemXj02 entity and handed to the
                // service as is.
                var service = new XJService();
                var tbBillList = service.SetQSItemDetail(detail);
                ret.tbBillList = tbBillList;

                return new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = ret
                };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }

        //修改产品明细数据
        [HttpPost("UpdateQSItemDetail")]
        public ResponseResult UpdateQSItemDetail([FromBody] QsQaItemXj02 detail)
        {

            try
            {
                dynamic ret = new System.Dynamic.ExpandoObject();
                var service = new XJService();
                // This takes the same entity type as SetQSItemDetail but calls the service's
                // update path.
                var tbBillList = service.UpdateQSItemDetail(detail);
                ret.tbBillList = tbBillList;

                return new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = ret
                };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }

        //获取制令单号
        [HttpPost("getQSWorkno")]
        public ResponseResult getQSWorkno([FromBody] JObject data)
        {

            // A missing pid is converted to 0 and queried rather than rejected.
            string pid = data["pid"]?.ToString();
            try
            {
                dynamic ret = new System.Dynamic.ExpandoObject();
                var service = new XJService();
                var tbBillList = service.getQSWorkno(Convert.ToDecimal(pid));
                ret.tbBillList = tbBillList;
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

        //保存制令单号
        [HttpPost("SaveWorkNo")]
        public ResponseResult SaveWorkNo([FromBody] XJDto data)
        {

            try
            {
                dynamic ret = new System.Dynamic.ExpandoObject();
                // Only the worknos member of the posted DTO is used; the service returns the
                // resulting Womdaa list.
                List<Womdaa>tbBillList= new XJService().SaveWorkNo(data.worknos);
                ret.tbBillList = tbBillList;

                return new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = ret
                };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }


        /// <summary>
        /// The record id is converted with Convert.ToDecimal, so an absent id is sent to removeXJ
        /// as 0.
        /// </summary>
        [HttpPost("removeXJ")]
        public ResponseResult removeXJ([FromBody] JObject data)
        {

            string id = data["id"]?.ToString();
            try
            {
                dynamic ret = new System.Dynamic.ExpandoObject();
                var service = new XJService();
                var tbBillList = service.removeXJ(Convert.ToDecimal(id));
                ret.tbBillList = tbBillList;

                return new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = ret
                };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }

        //保存备注
        [HttpPost("saveRemarksGid")]
        public ResponseResult saveRemarksGid([FromBody] XJDto xjDto)
        {

            try
            {

                dynamic ret = new System.Dynamic.ExpandoObject();
                // The three remark actions share this shape and differ only in which service
                // method receives the DTO: saveRemarksGid, saveRemarksPid or saveRemarksById.
                int tbBillList = new XJService().saveRemarksGid(xjDto);
                ret.tbBillList = tbBillList;

                return new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = ret
                };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }

        [HttpPost("saveRemarksPid")]
        public ResponseResult saveRemarksPid([FromBody] XJDto xjDto)
        {

            try
            {

                dynamic ret = new System.Dynamic.ExpandoObject();
                int tbBillList = new XJService().saveRemarksPid(xjDto);
                ret.tbBillList = tbBillList;

                return new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = ret
                };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }

        [HttpPost("saveRemarksById")]
        public ResponseResult saveRemarksById([FromBody] XJDto xjDto)
        {

            try
            {

                dynamic ret = new System.Dynamic.ExpandoObject();
                int tbBillList = new XJService().saveRemarksById(xjDto);
                ret.tbBillList = tbBillList;

                return new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = ret
                };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }


        [HttpPost("ftpList")]
        public async Task<ResponseResult> getFtpList([FromBody] JObject data)
        {
            // The key read here is itemno, in lower case, which is also the key DownloadFile
            // reads.
            string item = data["itemno"]?.ToString();

            // A null or empty item, or one flagged by SJController.HasParentSegment, returns a
            // normal status-1 response with a message instead of an error, and the FTP server is
            // never contacted.
            if (item == null || item == "" || SJController.HasParentSegment(item))
            {
                return new ResponseResult()
                {
                    status = 1,
                    message = "未找到该产品的文件信息",
                    data = "未找到该产品的文件信息"
                };
            }

            // The FTP host and credentials are read from settings on every request. The XJ host
            // key is used here, while the user and password keys are shared.
            string ftpHost = AppSettings.Get("FtpHost:XJ");
            string ftpUsername = AppSettings.Get("FtpUser");
            string ftpPassword = AppSettings.Get("FtpPassword");
            // The listing path is relative, for example item "A100" gives "PQC/XJ/A100".
            string targetPath = $"PQC/XJ/" + item;
            
            try
            {
                dynamic ret = new System.Dynamic.ExpandoObject();

                // The listing itself is done by SJService.GetFtpFileList, and its result is
                // returned as received.
                var fileList = new SJService().GetFtpFileList(ftpHost, ftpUsername, ftpPassword, targetPath);
                ret.tbBillList = fileList;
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

        [HttpPost("download")]
        public async Task<IActionResult> DownloadFile([FromBody] JObject data)
        {
            // Both values are null when their keys are absent.
            string fileName = data["fileName"]?.ToString();
            string item = data["itemno"]?.ToString();

            string ftpHost = AppSettings.Get("FtpHost:XJ");
            string ftpUsername = AppSettings.Get("FtpUser");
            string ftpPassword = AppSettings.Get("FtpPassword");
            string targetPath = $"PQC/XJ/" + item;
            // Both the folder and the file name are checked before any FTP access; a failed check
            // returns HTTP 400 with the ResponseResult as the body.
            if (SJController.HasParentSegment(item) || SJController.HasParentSegment(fileName))
            {
                return BadRequest(new ResponseResult { status = 1, message = "文件路径无效", data = "文件路径无效" });
            }
            try
            {
                // 先从FTP获取文件到临时缓存
                byte[] fileBytes = new SJService().DownloadFtpFile(ftpHost, ftpUsername, ftpPassword, targetPath + "/" + fileName);

                // 生成临时文件ID
                string fileId = Guid.NewGuid().ToString();
                // The temp file is named only by the new GUID, with no extension. DownloadTemp
                // depends on this, because it accepts only GUID-shaped ids.
                string tempPath = Path.Combine(Path.GetTempPath(), fileId);
                // The whole file is held in memory as a byte array and written out in one call, so
                // large files cost memory equal to their size.
                System.IO.File.WriteAllBytes(tempPath, fileBytes);

                // 构造新的API URL（使用当前请求的协议和域名）
                var request = Request;
                // The link is built from the current request's scheme and host, so it points back
                // at the same server the client called.
                string baseUrl = $"{request.Scheme}://{request.Host}";

                // The result is wrapped in a 200 OK response. fileName is escaped for the query
                // string, for example "a b.pdf" becomes "a%20b.pdf", and the content type is
                // computed from that same name.
                return Ok(new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = new
                    {
                        url = $"{baseUrl}/api/XJ/downloadTemp?fileId={fileId}&fileName={Uri.EscapeDataString(fileName)}",
                        contentType = GetMimeType(fileName)
                    }
                });
            }
            catch (Exception ex)
            {
                // Failures from the FTP fetch or the temp write are returned as HTTP 400, unlike
                // the other actions, which report errors with a normal response.
                return BadRequest(ResponseResult.ResponseError(ex));
            }
        }

        /// <summary>
        /// Picks a MIME type from the file extension, ignoring case because the name is lowercased
        /// first; for example, "Report.PDF" gives application/pdf.
        /// </summary>
        private string GetMimeType(string fileName)
        {
            // Any extension not listed below keeps this generic binary type.
            string contentType = "application/octet-stream";
            fileName = fileName.ToLowerInvariant();
            // The order of checks is harmless: ".doc" does not match names ending in ".docx",
            // because EndsWith compares the final characters.
            if (fileName.EndsWith(".jpg") || fileName.EndsWith(".jpeg"))
                contentType = "image/jpeg";
            else if (fileName.EndsWith(".png"))
                contentType = "image/png";
            else if (fileName.EndsWith(".gif"))
                contentType = "image/gif";
            else if (fileName.EndsWith(".pdf"))
                contentType = "application/pdf";
            else if (fileName.EndsWith(".doc"))
                contentType = "application/msword";
            else if (fileName.EndsWith(".docx"))
                contentType = "application/vnd.openxmlformats-officedocument.wordprocessingml.document";
            else if (fileName.EndsWith(".xls"))
                contentType = "application/vnd.ms-excel";
            else if (fileName.EndsWith(".xlsx"))
                contentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
            // Exactly one of the listed types is returned, or the default.
            return contentType;
        }

        /// <summary>
        /// This is a GET endpoint so that the link returned by DownloadFile can be opened directly
        /// in a browser.
        /// </summary>
        [HttpGet("downloadTemp")]
        public IActionResult DownloadTemp(string fileId, string fileName)
        {
            // Any fileId that is not shaped like a GUID is rejected with 404 before the file
            // system is touched.
            if (!Guid.TryParse(fileId, out _))
            {
                return NotFound();
            }

            // Both paths are fully resolved so that the prefix comparison below compares like with
            // like.
            string basePath = Path.GetFullPath(Path.GetTempPath());
            string tempPath = Path.GetFullPath(Path.Combine(basePath, fileId));

            // Returns 404 when the resolved path falls outside the temp directory, or when the
            // file does not exist because it was never created or was already served.
            if (!tempPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase) || !System.IO.File.Exists(tempPath))
            {
                return NotFound();
            }

            // The file is read into memory and deleted before the response is returned, so each
            // link works only once and a repeated request gets 404.
            byte[] fileBytes = System.IO.File.ReadAllBytes(tempPath);
            System.IO.File.Delete(tempPath);
            // The content type and the download name both come from the fileName in the query
            // string rather than from the stored file.
            return File(fileBytes, GetMimeType(fileName), fileName);
        }


        #endregion






    }
}
