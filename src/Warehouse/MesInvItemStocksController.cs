/*
 * Exposes the inventory stock records as POST-only HTTP endpoints under api/MesInvItemStocks. Each
 * action hands its input to one call on the manager field. It then wraps whatever comes back in a
 * ResponseResult with status OK and message "OK", under a data property named tbBillList. Any
 * exception thrown on that path is caught and returned as an error response instead of
 * propagating.
 */
using Microsoft.AspNetCore.Mvc;
using MES.Service.service;
using MES.Service.Modes;
using MES.Service.service.Warehouse;
using MES.Service.util;
using MES.Service.Dto.service;
using MES.Service.Dto;
using SqlSugar;
using Microsoft.Extensions.Primitives;
namespace MESApplication.Controllers.Warehouse
{
    [ApiController]
    [Route("api/[controller]")]
    public class MesInvItemStocksController : ControllerBase
    {
        /// <summary>
        /// Created by the field initializer rather than injected, so each controller instance
        /// builds its own manager, and every action on that instance uses it.
        /// </summary>
        private readonly MesInvItemStocksManager m = new MesInvItemStocksManager();
        /// <summary>
        /// 系统库存表：物料+批次+库位=最小颗粒度,每次只能操作批次，不能操作条码单位更改数量由主单判断明晰数量 ,记录物料在各个仓库的库存
        /// </summary>
        [HttpPost("GetList")]
        public ResponseResult GetList()
        {
            try
            {
                var tbBillList =  m.GetList();
                // The anonymous object fixes the payload key as tbBillList for every operation, so
                // clients read data.tbBillList for lists, single records, delete results and
                // insert results alike.
                return new ResponseResult()
                {
                    status = MES.Service.util.StatusCode.OK,
                    message = "OK",
                    data = new { tbBillList }
                };
            }
            catch (Exception ex)
            {
                // Because Exception is caught here, a failure in the manager reaches the caller as
                // a ResponseResult built from the exception, not as an unhandled framework error.
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// 获取一条--id
        /// </summary>
        [HttpPost("GetById")]
        public ResponseResult GetById(int id)
        {
            try
            {
                // id has no binding attribute, so with ApiController inference this simple type is
                // read from the route or query string, not the JSON body, even though the verb is
                // POST.
                var tbBillList =  m.GetById(id);
                return new ResponseResult()
                {
                    status = MES.Service.util.StatusCode.OK,
                    message = "OK",
                    data = new { tbBillList }
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// 批量删除
        /// </summary>
        [HttpPost("DeleteByIds")]
        public ResponseResult DeleteByIds([FromBody]object[] ids)
        {
            try
            {
                // The ids array is untyped and goes to the manager unchanged; what ends up under
                // tbBillList is whatever DeleteByIds returns.
                var tbBillList =  m.DeleteByIds(ids);
                return new ResponseResult()
                {
                    status = MES.Service.util.StatusCode.OK,
                    message = "OK",
                    data = new { tbBillList }
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// Add 不返回自增列
        /// </summary>
        [HttpPost("Insert")]
        public ResponseResult Add([FromBody] MesInvItemStocks data)
        {
            try
            {
                // The JSON body is bound into a MesInvItemStocks and passed on as is; this
                // controller does no validation of its own.
                var tbBillList =  m.Insert(data);
                return new ResponseResult()
                {
                    status = MES.Service.util.StatusCode.OK,
                    message = "OK",
                    data = new { tbBillList }
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// Add 返回自增列
        /// </summary>
        [HttpPost("InsertReturnIdentity")]
        public ResponseResult InsertReturnIdentity([FromBody] MesInvItemStocks data)
        {
            try
            {
                // Same flow as Add, except that the manager's InsertReturnIdentity is called, so
                // its return value is what the client receives.
                var tbBillList =  m.InsertReturnIdentity(data);
                return new ResponseResult()
                {
                    status = MES.Service.util.StatusCode.OK,
                    message = "OK",
                    data = new { tbBillList }
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// 编辑
        /// </summary>
        [HttpPost("Update")]
        public ResponseResult Update([FromBody] MesInvItemStocks data)
        {
            try
            {
                // The whole bound record is passed on, so fields left out of the request body
                // reach the manager with their default values.
                var tbBillList =  m.Update(data);
                return new ResponseResult()
                {
                    status = MES.Service.util.StatusCode.OK,
                    message = "OK",
                    data = new { tbBillList }
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
    }
}
