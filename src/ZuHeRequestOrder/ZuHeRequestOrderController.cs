/*
 * Accepts a ZuHeRequestsOrder on two POST routes and hands it to ZuHeRequestOrderManager: SaveZHBS
 * for UpdateZHBS and deleateZHBS for ReleaseCombination. Both first reject with 400 a missing body
 * or a null or empty ComboSingle collection, return the manager's result directly as 200, and turn
 * any exception into a 500 whose text is a fixed prefix plus the exception message. Unlike the
 * ResponseResult-based controllers, these return plain IActionResult values.
 */
using MES.Service.Dto.webApi;
using MES.Service.Dto.webApi.ZuHeRequestOrder;
using MES.Service.Modes;
using MES.Service.service;
using MES.Service.service.ZuHeRequestOrder;
using MES.Service.util;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;

namespace MESApplication.Controllers.ZuHeRequestOrder
{
    [ApiController]
    [Route("api/[controller]")]
    public class ZuHeRequestOrderController : ControllerBase
    {
        private readonly MessageCenterManager _manager = new MessageCenterManager();
        private readonly ZuHeRequestOrderManager m = new ZuHeRequestOrderManager();
        private readonly string METHOD = "POST";
        private readonly string TableName = "MES_QA_ITEMS_DETECT_01";

        private readonly string URL = "http://localhost:10054/api/ZuHeRequestOrder/";

        #region 组合请单入榫卯
        [HttpPost("UpdateZHBS")]
        public IActionResult UpdateZHBS([FromBody] ZuHeRequestsOrder zuHeRequestsOrder)
        {
            try
            {
                // The checks short-circuit in order, so ComboSingle is only read once the body is
                // known to be non-null and Count only once ComboSingle is non-null.
                if (zuHeRequestsOrder == null || zuHeRequestsOrder.ComboSingle == null || zuHeRequestsOrder.ComboSingle.Count == 0)
                {
                    return BadRequest("ComboSingle 必须是一个非空数组");
                }

                // 调用服务层保存数据
                return Ok(m.SaveZHBS(zuHeRequestsOrder));
            }
            catch (Exception ex)
            {
                // The raw exception message is appended to the 500 body, so service-layer error
                // text reaches the client.
                return StatusCode(500, "启动钉钉工作流实例失败: " + ex.Message);
            }
        }

        [HttpPost("ReleaseCombination")]
        public IActionResult ReleaseCombination([FromBody] ZuHeRequestsOrder zuHeRequestsOrder)
        {
            try
            {
                if (zuHeRequestsOrder == null || zuHeRequestsOrder.ComboSingle == null || zuHeRequestsOrder.ComboSingle.Count == 0)
                {
                    return BadRequest("ComboSingle 必须是一个非空数组");
                }

                // Uses the same validation as UpdateZHBS, so an empty ComboSingle never reaches
                // the manager.
                return Ok(m.deleateZHBS(zuHeRequestsOrder));
            }
            catch (Exception ex)
            {
                return StatusCode(500, "启动钉钉工作流实例失败: " + ex.Message);
            }
        }
        #endregion

    }
}
