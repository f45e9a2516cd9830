/*
 * Handles login, password reset, menu lookup and app upgrade checks. Each action reads its inputs
 * from the request body, calls a new LoginService and wraps the outcome in a ResponseResult, and
 * exceptions are caught and returned through ResponseResult.ResponseError. The upgrade check
 * instead calls an HTTP endpoint whose address comes from the UpgradeUrl setting and relays its
 * JSON.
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
    public class LoginController : ControllerBase
    {
        [HttpPost("login")]
        public ResponseResult login([FromBody] LoginModel model)
        {


            try
            {
                dynamic p = new System.Dynamic.ExpandoObject();
                // The DataTable returned for the given user ID and password is passed back
                // unchanged in tbBillList, and the action returns status 0 whatever rows it holds.
                DataTable dt = new LoginService().login(model.userID, model.userPass);
                p.tbBillList = dt;
                return new ResponseResult { status = 0, message = "OK", data = p };

            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }



        [HttpPost("resetPassword")]
        public ResponseResult resetPassword([FromBody] JObject data)
        {

            //获取前台发送的json中指定参数的值
            string userID = data["name"].ToString();
            // The body keys are name, pwd and newPwd, and the service receives them in the order
            // new password, user ID, old password.
            string oldPwd = (data["pwd"].ToString());
            string newp = (data["newPwd"].ToString());

            try
            {
                dynamic p = new System.Dynamic.ExpandoObject();
                int result = new LoginService().resetPassword(newp, userID, oldPwd);

                // A result of 1 or more gives status 0, and zero or a negative number gives status
                // 1, both with an empty dynamic object as data.
                if (result > 0)
                {
                    return new ResponseResult { status = 0, message = "修改成功", data = p };
                }
                else
                {
                    return new ResponseResult { status = 1, message = "修改失败", data = p };
                }

            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        [HttpPost("getUserMenu")]
        public ResponseResult getUserMenu([FromBody] JObject data)
        {

            //获取前台发送的json中指定参数的值
            string userID = data["name"].ToString();


            try
            {
                dynamic p = new System.Dynamic.ExpandoObject();
                DataTable dt = new LoginService().getUserMenu(userID);
                p.tbBillList = dt;
                return new ResponseResult { status = 0, message = "OK", data = p };

            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// Target shape for the upgrade JSON, where Newtonsoft fills version and apkUrl from
        /// matching property names.
        /// </summary>
        public class Root
        {
            public string version { get; set; }
            public string apkUrl { get; set; }
        }
        [HttpPost("getAppUpgradeInfo")]
        public async Task<ResponseResult> getAppUpgradeInfo()
        {
            try
            {
                using HttpClient client = new HttpClient();
                string url = AppSettings.Get("UpgradeUrl");
                using HttpResponseMessage response = await client.GetAsync(url);
                // A non-success HTTP status throws here, so it reaches the catch and is returned
                // as an error result rather than deserialized.
                response.EnsureSuccessStatusCode();
                string responseBody = await response.Content.ReadAsStringAsync();
                var obj = JsonConvert.DeserializeObject<Root>(responseBody);

                return new ResponseResult { status = 0, message = "OK", data = obj };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);

            }

        }

    }
}
