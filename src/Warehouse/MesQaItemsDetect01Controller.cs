/*
 * Serves the inspection-item records over POST-only endpoints under api/MesQaItemsDetect01,
 * mirroring the stock controller's pattern. Each action makes one call on a
 * MesQaItemsDetect01Manager, and a successful result is always returned with status OK, message
 * "OK" and the value under data.tbBillList. Exceptions are caught per action and converted by
 * ResponseResult.ResponseError, so callers must check status rather than rely on HTTP failure
 * codes.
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
    public class MesQaItemsDetect01Controller : ControllerBase
    {
        /// <summary>
        /// A new manager is constructed with each controller instance; no state is shared between
        /// instances through this field.
        /// </summary>
        private readonly MesQaItemsDetect01Manager m = new MesQaItemsDetect01Manager();
        /// <summary>
        /// 检验单需用单身：需要完成的检查项目，是/否/其他到货检验单（单头）
        /// </summary>
        [HttpPost("GetList")]
        public ResponseResult GetList()
        {
            try
            {
                var tbBillList =  m.GetList();
                // GetList takes no parameters, so any filtering or paging would have to be done by
                // the manager; the full result is returned as is.
                return new ResponseResult()
                {
                    status = MES.Service.util.StatusCode.OK,
                    message = "OK",
                    data = new { tbBillList }
                };
            }
            catch (Exception ex)
            {
                // Every action ends in this same catch, which is the only error handling in the
                // controller.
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
                // With no binding attribute, id is a simple type and is bound from the route or
                // query string; if it is missing it binds as 0, and that is passed to the manager.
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
                // Ids arrive as a JSON array of untyped values and are forwarded unchanged; the
                // controller does not check for an empty array or duplicates.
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
        public ResponseResult Add([FromBody] MesQaItemsDetect01 data)
        {
            try
            {
                // The record is bound from the request body and sent to the manager's Insert
                // without any checks here.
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
        public ResponseResult InsertReturnIdentity([FromBody] MesQaItemsDetect01 data)
        {
            try
            {
                // Differs from Add only in calling InsertReturnIdentity, so the client gets that
                // method's result under tbBillList.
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
        public ResponseResult Update([FromBody] MesQaItemsDetect01 data)
        {
            try
            {
                // Update receives the complete bound record, so properties omitted from the JSON
                // reach the manager as their defaults.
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
