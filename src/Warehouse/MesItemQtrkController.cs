/*
 * Exposes POST endpoints for one warehouse entity, each delegating to a MesItemQtrkManager created
 * with the controller and wrapping its return value in a ResponseResult whose data is an
 * ExpandoObject with a tbBillList member. The miscellaneous receipt endpoint also builds a
 * MessageCenter record from the request and saves it through MessageCenterManager once the manager
 * call returns or throws, so each receipt attempt leaves a logged outcome. The other endpoints
 * write no such record and only turn exceptions into ResponseResult.ResponseError.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using MES.Service.Dto.service;
using MES.Service.Modes;
using MES.Service.service.Warehouse;
using MES.Service.service;
using MES.Service.util;
using Newtonsoft.Json;

namespace MESApplication.Controllers.Warehouse
{
    [Route("api/[controller]")]
    [ApiController]
    public class MesItemQtrkController : ControllerBase
    {
        /// <summary>
        /// Manager behind every endpoint here; the receipt endpoint uses its boolean result.
        /// </summary>
        private readonly MesItemQtrkManager m = new MesItemQtrkManager();
        private readonly MessageCenterManager _manager = new MessageCenterManager();
        /// <summary>
        /// METHOD, TableName and URL are copied into each MessageCenter record, so the logged Url
        /// names the endpoint that was hit.
        /// </summary>
        private readonly string METHOD = "POST";
        private readonly string TableName = "MesItemQtrk";
        private readonly string URL = "http://localhost:10054/api/MesItemQtrk/";

        #region  /api/MesItemQtrk/MiscellaneousReceipts   杂项收货
        /// <summary>
        /// 杂项收货
        /// </summary>
        /// <returns></returns>
        [HttpPost("MiscellaneousReceipts")]
        public ResponseResult MiscellaneousReceipts(MesItemQtRKDto mesItemQtRKDto)
        {
            // Built before the try so the catch block can complete and save the same record.
            MessageCenter entity = new MessageCenter();
            entity.TableName = TableName;
            entity.Url = URL + "MiscellaneousReceipts";
            entity.Method = METHOD;
            // Keeps the request body as JSON next to its Url and Method.
            entity.Data = JsonConvert.SerializeObject(mesItemQtRKDto);
            entity.Status = 1;
            entity.CreateBy = "USR001";

            try
            {
                dynamic resultInfos = new System.Dynamic.ExpandoObject();
                // The manager returns a boolean, which becomes both the response payload and the
                // logged outcome.
                var result = m.MiscellaneousReceipts(mesItemQtRKDto);
                resultInfos.tbBillList = result;
                // A false result is logged as Result 0 and a true one as Result 1, but the
                // response still has status 0 either way, so callers must read tbBillList to see
                // the outcome.
                entity.Result = 0;
                if (result) entity.Result = 1;
                // DealWith 1 marks a call that finished without an exception.
                entity.DealWith = 1;
                // If this save throws, the catch block saves the entity again with Result 0 and
                // DealWith 0.
                _manager.save(entity);
                return new ResponseResult { status = 0, message = "OK", data = resultInfos };
            }
            catch (Exception e)
            {
                // The failure record keeps only the exception message, not the stack trace.
                entity.Result = 0;
                entity.DealWith = 0;
                entity.ResultData = e.Message;
                _manager.save(entity);
                return ResponseResult.ResponseError(e);
            }
        }
        #endregion

        #region  /api/MesItemQtrk/GetList   分页获取数据
        /// <summary>
        /// 分页获取数据
        /// </summary>
        /// <returns></returns>
        [HttpPost("GetList")]
        public ResponseResult GetList()
        {
            try
            {
                dynamic resultInfos = new System.Dynamic.ExpandoObject();
                // The manager is called with no paging arguments, so tbBillList holds whatever
                // GetList returns.
                resultInfos.tbBillList = m.GetList();
                return new ResponseResult { status = 0, message = "OK", data = resultInfos };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }
        #endregion

        #region  /api/MesItemQtrk/GetById   根据ID获取单一实体
        /// <summary>
        /// 根据ID获取单一实体
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpPost("GetById")]
        public ResponseResult GetById(int id)
        {
            try
            {
                dynamic resultInfos = new System.Dynamic.ExpandoObject();
                // With no binding attribute, ApiController binds this simple int from the query
                // string.
                resultInfos.tbBillList = m.GetById(id);
                return new ResponseResult { status = 0, message = "OK", data = resultInfos };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }
        #endregion

        #region  /api/MesItemQtrk/DeleteByIds   根据ID删除一条数据
        /// <summary>
        /// 根据ID删除一条数据
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        [HttpPost("DeleteByIds")]
        public ResponseResult DeleteByIds([FromBody] object[] ids)
        {
            try
            {
                dynamic resultInfos = new System.Dynamic.ExpandoObject();
                // The ids are passed on unconverted, so their element types come from the JSON
                // body.
                resultInfos.tbBillList = m.DeleteByIds(ids);
                return new ResponseResult { status = 0, message = "OK", data = resultInfos };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }
        #endregion

        #region  /api/MesItemQtrk/Insert   插入            
        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        [HttpPost("Insert")]
        public ResponseResult Add([FromBody] MesItemQtrk data)
        {
            try
            {
                dynamic resultInfos = new System.Dynamic.ExpandoObject();
                resultInfos.tbBillList = m.Insert(data);
                return new ResponseResult { status = 0, message = "OK", data = resultInfos };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }
        #endregion

        #region  /api/MesItemQtrk/InsertReturnIdentity   插入并返回自增列            
        /// <summary>
        /// 插入并返回自增列
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        [HttpPost("InsertReturnIdentity")]
        public ResponseResult InsertReturnIdentity([FromBody] MesItemQtrk data)
        {
            try
            {
                dynamic resultInfos = new System.Dynamic.ExpandoObject();
                // Unlike Insert, tbBillList here holds the identity value returned by the manager.
                resultInfos.tbBillList = m.InsertReturnIdentity(data);
                return new ResponseResult { status = 0, message = "OK", data = resultInfos };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }
        #endregion

        #region  /api/MesItemQtrk/Update   更新          
        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        [HttpPost("Update")]
        public ResponseResult Update([FromBody] MesItemQtrk data)
        {
            try
            {
                dynamic resultInfos = new System.Dynamic.ExpandoObject();
                resultInfos.tbBillList = m.Update(data);
                return new ResponseResult { status = 0, message = "OK", data = resultInfos };
            }
            catch (Exception e)
            {
                return ResponseResult.ResponseError(e);
            }
        }
        #endregion
    }
}
