/*
 * Exposes three POST actions under api/Demo: one adds two integers read from the JSON body, and
 * two read a single key from the body, pass it to a new DemoService and return the resulting
 * DataTable under a tbBillList property of a dynamic object wrapped in a ResponseResult with
 * status 0.
 */
using System.Data;
using MES.Service.Dto.@base;
using MES.Service.Modes;
using MES.Service.service;
using MES.Service.util;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace MESApplication.Controllers.Base
{
    [Route("api/[controller]")]
    [ApiController]
    public class DemoController : ControllerBase
    {

        [HttpPost("sum")]
        public ResponseResult sum([FromBody] JObject data)
        {
            try
            {
                // Both values go through ToString and Convert.ToInt32, so {"x":"3","y":"4"} and
                // {"x":3,"y":4} both give a total of 7, while a non-numeric string throws
                // FormatException.
                int x = Convert.ToInt32(data["x"].ToString());
                int y = Convert.ToInt32(data["y"].ToString());

                int total = x + y;
                
                
                    return new ResponseResult { status = 0, message = "OK", data = total };
                

            }
            catch (Exception ex)
            {
                // Unlike the other actions, a failure here is rethrown instead of being turned
                // into ResponseResult.ResponseError.
                throw ex;
            }
        }

        [HttpPost("getData")]
        public ResponseResult getData([FromBody] JObject data)
        {

            //获取前台发送的json中指定参数的值
            string deptNo = data["deptNo"].ToString();


            try
            {
                dynamic p = new System.Dynamic.ExpandoObject();
                DataTable dt = new DemoService().getAll(deptNo);
                p.tbBillList = dt;
                return new ResponseResult { status = 0, message = "OK", data = p };

            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        [HttpPost("getItemById")]
        public ResponseResult getItemById([FromBody] JObject data)
        {

            //获取前台发送的json中指定参数的值
            string id = data["id"].ToString();

            try
            {
                dynamic p = new System.Dynamic.ExpandoObject();
                DataTable dt = new DemoService().getItemById(id);
                p.tbBillList = dt;
                return new ResponseResult { status = 0, message = "OK", data = p };

            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

    }
}
