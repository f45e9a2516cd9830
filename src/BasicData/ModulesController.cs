/*
 * Serves permission and function-setup lookups through SysUserService, reading every parameter
 * from a JSON body parsed as a JObject. QueryPurview wraps a non-empty permission list. An empty
 * list and an exception both give status 1, each with its own message. GetRfSetup and GetExcProc
 * URL-decode the function name, return the service's ResponseResult directly, and turn an
 * exception into a status 1 reply.
 */
using System;
using MES.Service.service;
using MES.Service.Dto.webApi;
using MES.Service.Dto.service;
using MES.Service.util;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace MESApplication.Controllers.BasicData
{
    [Route("api/[controller]")]
    [ApiController]
    public class ModulesController : ControllerBase
    {
        private readonly SysUserService _sysUserService = new SysUserService();

        [HttpPost]
        [Route("queryPurview")]
        public ResponseResult QueryPurview([FromBody]JObject data)
        {
            // Because of the null-conditional operator, a missing userno key passes null to the
            // service rather than throwing here.
            string userNo = data["userno"]?.ToString();
            ResponseResult res;
            List<UserPermission> permission;
            try
            {
                permission = _sysUserService.QueryPurview(userNo);
                // No permissions counts as a failure with status 1 and no data, kept apart from
                // the exception message.
                if (permission.Count == 0)
                {
                    res = new ResponseResult
                    {
                        status = 1,
                        message = "权限不存在！"
                    };
                }
                else
                {
                    dynamic c = new System.Dynamic.ExpandoObject();
                    c.tbBillList = permission;
                    res = new ResponseResult
                    {
                        status = 0,
                        message = "查询权限成功！",
                        data=c
                    };
                }
            }
            catch (Exception ex)
            {
                // The exception is only written to the console, and the caller gets a generic
                // failure without its details.
                Console.WriteLine(ex.ToString());
                res = new ResponseResult
                {
                    status = 1,
                    message = "查询权限失败！"
                };
            }
            return res;
        }

        [HttpPost]
        [Route("getRfSetup")]
        public ResponseResult GetRfSetup([FromBody]JObject data)
        {
            string functionName = data["functionName"]?.ToString();
            try
            {
                Console.WriteLine(functionName);
                // The name may arrive URL-encoded, for example "a%20b" or "a+b" decodes to "a b".
                string functionNameTran = System.Net.WebUtility.UrlDecode(functionName);
                // The service builds the whole reply, so its status and data pass through
                // untouched.
                return _sysUserService.GetRfSetup(functionNameTran);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return new ResponseResult
                {
                    status = 1,
                    message = "查询功能界面失败！"
                };
            }


        }

        [HttpPost]
        [Route("getExcProc")]
        public ResponseResult GetExcProc([FromBody]JObject data)
        {
            string functionName = data["functionName"]?.ToString();
            // Only functionName is decoded, while the other four fields go to the service raw and
            // are null when absent.
            string fileName = data["fileName"]?.ToString();
            string pmachtype = data["pmachtype"]?.ToString();
            string fileValue = data["fileValue"]?.ToString();
            string outFiles = data["outFiles"]?.ToString();
            try
            {
                Console.WriteLine(functionName);
                string functionNameTran = System.Net.WebUtility.UrlDecode(functionName);
                return _sysUserService.GetExcProc(functionNameTran, fileName, pmachtype, fileValue, outFiles);
            }
            catch (Exception ex)
            {
                // Uses the same failure message as GetRfSetup, so the two failures cannot be told
                // apart from the reply alone.
                Console.WriteLine(ex.ToString());
                return new ResponseResult
                {
                    status = 1,
                    message = "查询功能界面失败！"
                };
            }


        }
    }
}
