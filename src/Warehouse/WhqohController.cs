/*
 * Serves one POST endpoint that runs a query through whqohDtoManager.GetWhqoh and logs every call
 * as a MessageCenter record. The record is filled before the query and saved in both outcomes:
 * with Result and DealWith 1 on success, or 0 and the exception message on failure.
 */
using MES.Service.Dto.service;
using MES.Service.Modes;
using MES.Service.service;
using MES.Service.service.Warehouse;
using MES.Service.util;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
namespace MESApplication.Controllers.Warehouse
{
    [Route("api/[controller]")]
    [ApiController]
    public class WhqohController : ControllerBase
    {
        private readonly whqohDtoManager m = new whqohDtoManager();
        private readonly MessageCenterManager _manager = new MessageCenterManager();
        private readonly string METHOD = "POST";
        private readonly string TableName = "Whqoh";
        private readonly string URL = "http://localhost:10054/api/Whqoh/";

        [HttpPost("getWhqoh")]
        public async Task<ResponseResult> getWhqoh(WhqohDto whqohDto)
        {
            MessageCenter entity = new MessageCenter();
            entity.TableName = TableName;
            entity.Url = URL + "getWhqoh";
            entity.Method = METHOD;
            entity.Data = JsonConvert.SerializeObject(whqohDto);
            entity.Status = 1;
            entity.CreateBy = "USR001";

            try
            {
                dynamic resultInfos = new System.Dynamic.ExpandoObject();
                // Awaited on the type itself; the result becomes the response payload.
                var result = await whqohDtoManager.GetWhqoh(whqohDto);
                resultInfos.tbBillList = result;
                // Success is logged as Result 1 whatever the query returns, since there is no flag
                // to inspect.
                entity.Result = 1;
                entity.DealWith = 1;
                _manager.save(entity);
                return new ResponseResult { status = 0, message = "OK", data = resultInfos };
            }
            catch (Exception e)
            {
                // A failed query still leaves a saved record, with its error message in
                // ResultData.
                entity.Result = 0;
                entity.DealWith = 0;
                entity.ResultData = e.Message;
                _manager.save(entity);
                return ResponseResult.ResponseError(e);
            }
        }
    }
}
