/*
 * Serves drawing downloads and an on-disk image folder over HTTP. Drawing data comes from
 * PLMManager, and file streams come from WarehouseDownloadDoc. Image listing and deletion work
 * directly under ImageFolder. Both disk endpoints first resolve the caller's path to a full path
 * and check it with IsInsideFolder, so a path that climbs out with '..' or names another location
 * gets a 400.
 */
using MES.Service.service.PLM;
using MES.Service.util;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json.Linq;
using System;
using Microsoft.Extensions.Primitives;
using MES.Service.Modes;
using Newtonsoft.Json;
using MES.Service.Modes.QcIssueResult;


namespace MESApplication.Controllers.PLM
{
    [ApiController]
    [Route("api/PLM")]
    public class PLMController : ControllerBase
    {
        private readonly PLMManager m = new PLMManager();
        private readonly ConsoleApp1.WarehouseDownloadDoc wdd = new ConsoleApp1.WarehouseDownloadDoc();
        /// <summary>
        /// Root for image listing and deletion; any path those endpoints accept must resolve to
        /// this folder or below it.
        /// </summary>
        private const string ImageFolder = @"D:\MES_FTP\IQC\";

        [HttpPost("RetrieveDrawings")]
        public ResponseResult RetrieveDrawings(string ItemNo)
        {
            try
            {
                // Manager exceptions become an error ResponseResult rather than a failing HTTP
                // status.
                return new ResponseResult { status = 0, message = "OK", data = m.RetrieveDrawings(ItemNo) };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }

        [HttpGet("GetImageNames")]
        public IActionResult GetImageNames(string releaseNo)
        {
            
            // GetFullPath collapses '..' segments before the containment check. If releaseNo is an
            // absolute path, Combine returns it unchanged and the check below rejects it.
            string folderPath = Path.GetFullPath(Path.Combine(ImageFolder, releaseNo));

            if (!IsInsideFolder(folderPath, ImageFolder))
            {
                return BadRequest("文件夹路径无效");
            }

            if (!Directory.Exists(folderPath))
            {
                return NotFound($"文件夹 {folderPath} 不存在。请检查路径是否正确。");
            }
            string[] imageExtensions = { ".jpg", ".jpeg", ".png", ".gif", ".bmp" };
            // Extensions are matched case-insensitively. The query is deferred, so each matching
            // file is read whole into memory and Base64-encoded when the response is serialized.
            var imageFiles = Directory.GetFiles(folderPath)
                .Where(file => imageExtensions.Any(ext => file.ToLower().EndsWith(ext)))
                .Select(file => new
                {
                    FileName = Path.GetFileName(file),
                    FilePath = file,
                    Base64Image = ConvertFileToBase64(file)
                });

            var result = new
            {
                result = true,
                data = imageFiles
            };

            return Ok(result);
        }
        private string ConvertFileToBase64(string filePath)
        {
            byte[] file = System.IO.File.ReadAllBytes(filePath);
            return Convert.ToBase64String(file);
        }

        /// <summary>
        /// Adding a trailing separator to both sides makes the prefix test match whole folder
        /// names. With root D:\MES_FTP\IQC\, the path D:\MES_FTP\IQC2 becomes ...IQC2\ and fails,
        /// while the root itself becomes ...IQC\ and passes. Case is ignored.
        /// </summary>
        private static bool IsInsideFolder(string fullPath, string baseFolder)
        {
            string root = Path.GetFullPath(baseFolder);
            if (!root.EndsWith(Path.DirectorySeparatorChar))
            {
                root += Path.DirectorySeparatorChar;
            }
            string path = fullPath.EndsWith(Path.DirectorySeparatorChar) ? fullPath : fullPath + Path.DirectorySeparatorChar;
            return path.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        [HttpPost("DeleteImageFile")]
        public IActionResult DeleteImageFile([FromQuery] string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                return BadRequest("文件路径不能为空");
            }

            // Normalising first means the check, the existence test and the delete all act on the
            // same resolved path.
            filePath = Path.GetFullPath(filePath);

            if (!IsInsideFolder(filePath, ImageFolder))
            {
                return BadRequest("文件路径无效");
            }

            if (!System.IO.File.Exists(filePath))
            {
                return NotFound("文件不存在");
            }

            try
            {
                System.IO.File.Delete(filePath);
                return Ok("文件删除成功");
            }
            catch (Exception ex)
            {
                // Errors such as a locked file or denied access come back as a 500 carrying the
                // exception message.
                return StatusCode(500, $"删除文件时发生错误: {ex.Message}");
            }
        }



        [HttpPost("OpenDrawings")]
        public IActionResult OpenDrawings(string fileId, string fName)
        {
            try
            {
                // Only exceptions thrown while obtaining the stream are caught here. The stream is
                // written to the response after the action returns, with fName as the download
                // name.
                Stream fileStream = wdd.SendRequest("Download", fileId);
                return File(fileStream, "application/octet-stream", fName);
            }
            catch (Exception e)
            {
                return StatusCode(500, new ResponseResult { status = 1, message = e.Message, data = null });
            }
        }

        [HttpGet("OpenDrawingsGet")]
        public IActionResult OpenDrawingsGet(string fileId, string fName)
        {
            try
            {
                Stream fileStream = wdd.SendRequest("Download", fileId);
                return File(fileStream, "application/octet-stream", fName);

            }
            catch (Exception e)
            {
                return StatusCode(500, new ResponseResult { status = 1, message = e.Message, data = null });
            }
        }
    }
}
