/*
 * Exposes the warehouse item-out and production-pick operations as HTTP POST endpoints under
 * api/MesInvItemOuts. Every action forwards its bound input to one MesInvItemOutsManager held in a
 * field and puts the manager's result under a single tbBillList key in the response data. The
 * paged production-pick action also copies a total row count into TotalCount. Every exception
 * thrown inside an action is caught and turned into an error ResponseResult. Because of this, no
 * action lets a failure reach the framework's own exception handling.
 */
using MES.Service.Dto.service;
using MES.Service.service.Warehouse;
using MES.Service.util;
using Microsoft.AspNetCore.Mvc;
using SqlSugar;
using System;
using System.Dynamic;
using Newtonsoft.Json;
using Microsoft.AspNetCore.Cors;
using MES.Service.Dto;

namespace MESApplication.Controllers.Warehouse
{
    /// <summary>
    /// With ApiController, complex parameters such as WarehouseQuery bind from the JSON body
    /// without an explicit FromBody attribute. Invalid model state is answered with a 400 before
    /// the action body runs. The route token becomes "MesInvItemOuts", so paths look like
    /// api/MesInvItemOuts/GetPage.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class MesInvItemOutsController : ControllerBase
    {   

        /// <summary>
        /// The manager is created with new rather than taken from dependency injection. ASP.NET
        /// Core activates a controller per request by default, so each request gets its own manager
        /// instance. No state is shared through this field between calls.
        /// </summary>
        MesInvItemOutsManager m = new MesInvItemOutsManager();

        /// <summary>
        /// 获取生产领料单
        /// </summary>
        /// <returns></returns>
        [HttpPost("GetProductionPick")]
        public ResponseResult GetProductionPick(WarehouseQuery entity)
        {
            // The same try/catch shape repeats in every action below. A failure in the manager,
            // such as a query error, ends in the catch and never escapes the action.
            try
            {
                // An ExpandoObject serializes like a dictionary, so the JSON data field always has
                // the shape {"tbBillList": ...} whatever type the manager returns. Clients read
                // data.tbBillList in every endpoint.
                dynamic tbBillList = new ExpandoObject();
                tbBillList.tbBillList = m.GetProductionPick(entity);
                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList,
                };
            }
            catch (Exception ex)
            {
                // The action still returns an object normally, so the HTTP call completes with a
                // success status code. Callers must inspect the status and message inside the body
                // to detect the failure.
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        ///分页获取生产领料单
        /// </summary>
        /// <returns></returns>
        [HttpPost("GetProductionPickPage")]
        public ResponseResult GetProductionPickPage(WarehouseQuery entity)
        {
            try
            {
                dynamic tbBillList = new ExpandoObject();

                // The manager returns a tuple here rather than a single value. Item1 carries the
                // rows for the requested page and Item2 the count used for paging.
                var list = m.GetProductionPickPage(entity);

                // Only Item1 goes into tbBillList. Item2 goes to TotalCount, and this is the only
                // action that fills TotalCount. For example, a TotalCount of 45 with 20 rows per
                // page tells the client there are 3 pages.
                tbBillList.tbBillList = list.Item1;
                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList,
                    TotalCount = list.Item2
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }


        /// <summary>
        /// 领料单更新审核状态
        /// </summary>
        /// <returns></returns>
        [HttpPost("AuditProduction")]
        public ResponseResult AuditProduction(WarehouseQuery query)
        {
            try
            {
                dynamic tbBillList = new ExpandoObject();
                // The audit-state change happens entirely in the manager. Whatever it returns,
                // such as an affected-row result, is passed back unchanged as tbBillList.
                tbBillList.tbBillList = m.AuditProduction(query);
                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList,
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        //保存领料消息中心
        [HttpPost("SaveProductionMessageCenter")]
        public ResponseResult SaveProductionMessageCenter(WarehouseQuery entity)
        {
            try
            {
                // The request is handed to the manager's production-specific message-center save.
                // SaveMessageCenter further down calls a separate manager method with the same
                // kind of input.
                dynamic tbBillList = new ExpandoObject();
                tbBillList.tbBillList = m.SaveProductionMessageCenter(entity);
                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList,
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// 领料扫描条码
        /// </summary>
        /// <returns></returns>
        [HttpPost("ScanCode")]
        public ResponseResult ScanCode(WarehouseQuery entity)
        {
            try
            {
                dynamic tbBillList = new ExpandoObject();
                // Each scan is one request carrying the code in the WarehouseQuery. Any validation
                // of the code against the pick happens in the manager, and a rejected scan reaches
                // the client only as an error result from the catch block.
                tbBillList.tbBillList = m.ScanCode(entity);
                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList,
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// 获取扫描过的条码
        /// </summary>
        /// <returns></returns>
        [HttpPost("GetScanBarcode")]
        public ResponseResult GetScanBarcode(WarehouseQuery entity)
        {
            try
            {
                dynamic tbBillList = new ExpandoObject();
                // Returns the codes already recorded for the query's document. Clients can call it
                // after ScanCode to refresh their list of scanned items.
                tbBillList.tbBillList = m.GetScanBarcode(entity);
                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList,
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// 保存消息中心
        /// </summary>
        /// <returns></returns>
        [HttpPost("SaveMessageCenter")]
        public ResponseResult SaveMessageCenter(WarehouseQuery entity)
        {
            try
            {
                dynamic tbBillList = new ExpandoObject();
                // Same wrapping as the other save endpoints. The manager's return value is passed
                // through without inspection.
                tbBillList.tbBillList = m.SaveMessageCenter(entity);
                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList,
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// 获取出库单编号
        /// </summary>
        [HttpPost("GetItemOutNo")]
        public ResponseResult GetItemOutNo()
        {
            try
            {
                dynamic tbBillList = new ExpandoObject();
                // Takes no input at all, so any numbering rule lives entirely in the manager. A
                // POST without a body is enough to call it.
                tbBillList.tbBillList = m.GetItemOutNo();
                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList,
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// 审核
        /// </summary>
        /// <returns></returns>
        [HttpPost("Audit")]
        public ResponseResult Audit(WarehouseQuery query)
        {
            try
            {
                dynamic tbBillList = new ExpandoObject();
                // The controller only forwards the query. Any follow-up step, such as SetNFlag, is
                // not chained here and must be called separately by the client.
                tbBillList.tbBillList = m.Audit(query);
                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList,
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// 审核或反审核成功后检验自检状态
        /// </summary>
        /// <returns></returns>
        [HttpPost("SetNFlag")]
        public ResponseResult SetNFlag(WarehouseQuery query)
        {
            try
            {
                dynamic tbBillList = new ExpandoObject();
                // The summary says this runs after audit or de-audit succeeds. Neither Audit nor
                // DeApprove calls it, so the client is responsible for calling it afterwards with
                // a matching query.
                tbBillList.tbBillList = m.SetNFlag(query);
                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList,
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// 是否可反审核
        /// </summary>
        /// <returns></returns>
        [HttpPost("DeApproveBefore")]
        public ResponseResult DeApproveBefore(WarehouseQuery entity)
        {
            try
            {
                dynamic tbBillList = new ExpandoObject();
                // This is a pre-check that only reports whether de-audit is allowed. Its result
                // does not gate anything in this controller.
                tbBillList.tbBillList = m.DeApproveBefore(entity);
                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList,
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// 生产出库反审核
        /// </summary>
        /// <returns></returns>
        [HttpPost("DeApprove")]
        public ResponseResult DeApprove(WarehouseQuery entity)
        {
            try
            {
                dynamic tbBillList = new ExpandoObject();
                // DeApprove does not call DeApproveBefore itself. A client that skips the check
                // reaches the manager's DeApprove directly, and any refusal there comes back as an
                // error result.
                tbBillList.tbBillList = m.DeApprove(entity);
                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList,
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// 保存出库单已扫描的条码和物料
        /// </summary>
        /// <returns></returns>
        [HttpPost("SaveCombination")]
        public ResponseResult SaveCombination(OutItemDto  dto)
        {
            try
            {
                dynamic tbBillList = new ExpandoObject();
                // This is the only action that binds an OutItemDto instead of WarehouseQuery. The
                // scanned codes and items arrive together in one body and are saved through a
                // single manager call.
                tbBillList.tbBillList = m.SaveCombination(dto);
                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList,
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// 获出库编码最大数
        /// </summary>
        /// <returns></returns>
        [HttpPost("GetMaxItemOutNo")]
        public ResponseResult GetMaxItemOutNo()
        {
            try
            {
                dynamic tbBillList = new ExpandoObject();
                // Like GetItemOutNo, this takes no input and depends only on data the manager
                // reads. The two endpoints call separate manager methods.
                tbBillList.tbBillList = m.GetMaxItemOutNo();
                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList,
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// 出库单分页
        /// </summary>
        /// <returns></returns>
        [HttpPost("GetPage")]
        public ResponseResult GetPage(WarehouseQuery query)
        {
            try
            {
                dynamic tbBillList = new ExpandoObject();
                // Unlike GetProductionPickPage, this paged action sets no TotalCount. Any total
                // the client needs must be carried inside the tbBillList value the manager
                // returns.
                tbBillList.tbBillList = m.GetPage(query);
                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList,
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// 获取出库单物料明细
        /// </summary>
        /// <returns></returns>
        [HttpPost("GetItems")]
        public ResponseResult GetItems(WarehouseQuery query)
        {
            try
            {
                dynamic tbBillList = new ExpandoObject();
                // The detail lines are selected by whatever the query carries. An empty result is
                // still wrapped and returned with status 0.
                tbBillList.tbBillList = m.GetItems(query);
                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList,
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// 获取单个出库单详情
        /// </summary>
        /// <returns></returns>
        [HttpPost("GetSumItem")]
        public ResponseResult GetSumItem(WarehouseQuery query)
        {
            try
            {
                dynamic tbBillList = new ExpandoObject();
                // Returns the single document's details under the same tbBillList key used for
                // lists. Clients therefore must know per endpoint whether that value is an object
                // or a collection.
                tbBillList.tbBillList = m.GetSumItem(query);
                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList,
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }


        /// <summary>
        /// 查询符合出库条件的方案
        /// </summary>
        /// <returns></returns>
        [HttpPost("SelectMaterials")]
        public ResponseResult SelectMaterials(WarehouseQuery query)
        {
            try
            {
                dynamic tbBillList = new ExpandoObject();
                // The criteria for which entries qualify are applied in the manager. The
                // controller adds no filtering of its own.
                tbBillList.tbBillList = m.SelectMaterials(query);
                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList,
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }


        /// <summary>
        /// 查询出库单列表数据
        /// </summary>
        /// <returns></returns>
        [HttpPost("GetList")]
        public ResponseResult GetList()
        {
            try
            {
                dynamic tbBillList = new ExpandoObject();
                // Takes no filter or paging input, so the manager's GetList decides how many rows
                // come back.
                tbBillList.tbBillList = m.GetList();
                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList,
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// id获取出库单列表数据
        /// </summary>
        /// <returns></returns>
        [HttpPost("GetById")]
        public ResponseResult GetById(int id)
        {
            try
            {
                // The id is a simple type, so ApiController binds it from the query string, as in
                // GetById?id=5, rather than from the body. A missing id binds as 0 and is still
                // passed to the manager.
                dynamic tbBillList = new ExpandoObject();
                tbBillList.tbBillList = m.GetById(id);
                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList,
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 出库单多id删除
        /// </summary>
        /// <returns></returns>
        [HttpPost("DeleteByIds")]
        public ResponseResult DeleteByIds([FromBody] object[] ids)
        {
            try
            {
                // The ids come from a JSON array in the body as untyped objects. How each element
                // is interpreted is left to the manager. An empty array is forwarded unchanged.
                dynamic tbBillList = new ExpandoObject();
                tbBillList.tbBillList = m.DeleteByIds(ids);
                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList,
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }      

        /// <summary>
        /// 保存出库单前可以保存兼容数据
        /// </summary>
        /// <returns></returns>
        [HttpPost("Insert")]
        public ResponseResult Add([FromBody] MES.Service.Modes.MesInvItemOuts data)
        {
            try
            {
                // The method is named Add, but its route is "Insert", so clients must post to
                // api/MesInvItemOuts/Insert. The whole MesInvItemOuts entity is read from the
                // body.
                dynamic tbBillList = new ExpandoObject();
                tbBillList.tbBillList = m.Insert(data);
                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList,
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 返回自增长的主键值
        /// </summary>
        /// <returns></returns>
        [HttpPost("InsertReturnIdentity")]
        public ResponseResult InsertReturnIdentity([FromBody] MES.Service.Modes.MesInvItemOuts data)
        {
            try
            {
                dynamic tbBillList = new ExpandoObject();
                // Takes the same entity as Insert but calls the manager's InsertReturnIdentity.
                // Per the summary, clients receive the generated key as tbBillList instead of the
                // plain insert result.
                tbBillList.tbBillList = m.InsertReturnIdentity(data);
                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList,
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }    

        /// <summary>
        /// 更新单个出库单
        /// </summary>
        /// <returns></returns>
        [HttpPost("Update")]
        public ResponseResult Update([FromBody] MES.Service.Modes.MesInvItemOuts data)
        {
            try
            {
                dynamic tbBillList = new ExpandoObject();
                // The whole entity from the body is handed to the manager's Update. Which columns
                // are written and how the target row is matched are decided there.
                tbBillList.tbBillList = m.Update(data);
                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList,
                };
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
    }
}
