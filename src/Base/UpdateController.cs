/*
 * Answers client update checks by looking up the latest release for the requesting platform,
 * comparing the client's version with it, and reporting either the release details or that no
 * update is needed. Both outcomes return status 0; only exceptions produce an error result.
 */
using Microsoft.AspNetCore.Mvc;
using MES.Service.Dto.@base;
using MES.Service.util;
using MES.Service.service;
using System;

namespace MESApplication.Controllers.Base;


[ApiController]
[Route("api/[controller]")]
public class UpdateController : ControllerBase
{
    private readonly SysUpdateManager _sysUpdateManager = new SysUpdateManager();

    /// <summary>
    /// 检查更新
    /// </summary>
    /// <param name="request">更新检查请求</param>
    [HttpPost]
    [Route("checkUpdate")]
    public ResponseResult CheckUpdate([FromBody] UpdateCheckRequest request)
    {
        try
        {
            var latestVersion = _sysUpdateManager.GetLatestVersion( request.platform);
            
            // Only a comparison result below zero sends the update payload; zero or any positive
            // result falls through to the update false reply.
            if (_sysUpdateManager.CompareVersion(request.version, latestVersion.Version) < 0)
            {
                // The version, note, download url and force flag are copied from the latest
                // version record.
                return new ResponseResult 
                { 
                    status = 0, 
                    message = "发现新版本",
                    data = new
                    {
                        update = true,
                        version = latestVersion.Version,
                        note = latestVersion.UpdateInfo,
                        url = latestVersion.WgtUrl,
                        forceUpdate = latestVersion.IsForceUpdate
                    }
                };
            }
            
            return new ResponseResult 
            { 
                status = 0, 
                message = "当前已是最新版本",
                data = new { update = false }
            };
        }
        catch (Exception e)
        {
            return ResponseResult.ResponseError(e);
        }
    }
}
