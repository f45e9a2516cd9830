/*
 * Exposes sales order operations as HTTP POST endpoints and passes each one to a
 * MesSalesOrderManager. Save, SaveList and Delete first fill a MessageCenter record with a fixed
 * table name, a URL made from the base plus the action name, the method, and the request
 * serialized as JSON. They then run the manager call, set Result and DealWith from its boolean or
 * from a caught exception, and store the record through MessageCenterManager before answering. The
 * remaining actions call the manager directly and write no record. Every action returns a
 * ResponseResult whose data holds a tbBillList member, or ResponseResult.ResponseError when an
 * exception is caught.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using MES.Service.util;
using MES.Service.service;
using MES.Service.Dto.webApi;
using Newtonsoft.Json;
using MES.Service.Modes;

namespace MESApplication.Controllers
{
    [Route("api/[controller]")]
	[ApiController]
	public class MesSalesOrderController : ControllerBase
	{
        /// <summary>
        /// Both managers are created with new as fields, so each controller instance gets its own
        /// pair; ASP.NET Core builds a controller per request.
        /// </summary>
        private readonly MessageCenterManager _manager = new MessageCenterManager();
		private readonly MesSalesOrderManager m = new MesSalesOrderManager();
		/// <summary>
		/// Save, SaveList and Delete copy these three values into every MessageCenter record they
		/// write; each appends its action name to URL, so Save logs URL + "Save".
		/// </summary>
		private readonly String TableName = "MES_SALES_ORDER";
		private readonly String URL = "http://localhost:10054/api/MesSalesOrder/";
		private readonly String METHOD = "POST";

		#region MesSales接口


		/// <summary>
		/// 创建销售订单
		/// </summary>
		/// <param name="rohIn"></param>
		/// <returns></returns>
		[HttpPost("Save")]
        public ResponseResult Save(ErpSales rohIn)
        {

            // The record is filled before the try, so rohIn and rohIn.ErpOrder must be non-null; a
            // null here throws outside the catch and no record is saved.
            MessageCenter messageCenter = new MessageCenter();

			messageCenter.TableName = this.TableName;
			messageCenter.Url = this.URL + "Save";
			messageCenter.Method = this.METHOD;
			messageCenter.PageName = rohIn.ErpOrder.FBillTypeID + "-" + rohIn.ErpOrder.FBillNo;
			messageCenter.Title = "销售订单";
			messageCenter.Data = JsonConvert.SerializeObject(rohIn);
			messageCenter.Status = 1;
			messageCenter.CreateBy = "PL017";

            try
            {
                dynamic result = new ExpandoObject();
                var isOrNo = m.Save(rohIn);
                result.tbBillList = isOrNo;
                // Result and DealWith start at 0 and both become 1 only when the manager returns
                // true; a false result is still answered with status 0 and "OK", and the false
                // shows only in data.tbBillList.
                messageCenter.Result = 0;
                messageCenter.DealWith = 0;
                if (isOrNo)
                {
                    messageCenter.Result = 1;
                    messageCenter.DealWith = 1;
                }
                // An exception thrown by this save also lands in the catch, which resets both
                // flags to 0 and tries to save the record again.
                _manager.save(messageCenter);

                return new ResponseResult { status = 0, message = "OK", data = result }; ;

            }
            catch (Exception ex)
            {
                // On failure both flags are 0 and ResultData keeps only the exception message, not
                // the stack trace.
                messageCenter.Result = 0;
                messageCenter.DealWith = 0;
                messageCenter.ResultData = ex.Message;
                _manager.save(messageCenter);
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 创建销售订单, 一次传多发
        /// </summary>
        /// <param name="units"></param>
        /// <returns></returns>
        [HttpPost("SaveList")]
        public ResponseResult SaveList(List<ErpSales> units)
        {
            // PageName and Title are left unset for the list call; only the serialized list
            // identifies the orders in the record.
            MessageCenter messageCenter = new MessageCenter();

            messageCenter.TableName = this.TableName;
            messageCenter.Url = this.URL + "SaveList";
            messageCenter.Method = this.METHOD;
            messageCenter.Data = JsonConvert.SerializeObject(units);
            messageCenter.Status = 1;
            messageCenter.CreateBy = "PL017";
            try
            {
                dynamic result = new ExpandoObject();
                var isOrNo =m.SaveList(units);
                result.tbBillList = isOrNo;
                messageCenter.Result = 0;
                if (isOrNo)
                {
                    messageCenter.Result = 1;
                }
                // DealWith becomes 1 whether the manager returned true or false, so only Result
                // separates the two; in Save both flags follow the result.
                messageCenter.DealWith = 1;
                _manager.save(messageCenter);

                return new ResponseResult { status = 0, message = "OK", data = result }; ;

            }
            catch (Exception ex)
            {
                messageCenter.Result = 0;
                messageCenter.DealWith = 0;
                messageCenter.ResultData = ex.Message;
                _manager.save(messageCenter);
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 通过单号反结
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        [HttpPost("Delete")]
        public ResponseResult Delete(YFDelete data)
        {
            // data must be non-null, because its bill type and number are read before the try to
            // build PageName in the form FBillTypeID-FBillNo.
            MessageCenter messageCenter = new MessageCenter();

            messageCenter.TableName = this.TableName;
            messageCenter.Url = this.URL + "Delete";
            messageCenter.Method = this.METHOD;
            messageCenter.PageName = data.FBillTypeID + "-" + data.FBillNo;
            messageCenter.Title = "销售订单";
            messageCenter.Data = JsonConvert.SerializeObject(data);
            messageCenter.Status = 1;
            messageCenter.CreateBy = "PL017";
            try
            {
                dynamic result = new ExpandoObject();
                var isOrNo = m.Delete(data);
                result.tbBillList = isOrNo;
                messageCenter.Result = 0;
                if (isOrNo)
                {
                    messageCenter.Result = 1;
                }
                // As in SaveList, DealWith is 1 for both outcomes and only Result reflects the
                // manager's answer.
                messageCenter.DealWith = 1;
                _manager.save(messageCenter);

                return new ResponseResult { status = 0, message = "OK", data = result }; ;

            }
            catch (Exception ex)
            {
                messageCenter.Result = 0;
                messageCenter.DealWith = 0;
                messageCenter.ResultData = ex.Message;
                _manager.save(messageCenter);
                return ResponseResult.ResponseError(ex);
            }
        }
        #endregion

        /// <summary>
        /// 获得列表
        /// </summary>
        /// <returns></returns>
        [HttpPost("GetList")]
		public ResponseResult GetList()
		{
			// From here on the endpoints write no MessageCenter record; they forward to the
			// manager and wrap its return value under tbBillList.
			try
			{
				dynamic result = new ExpandoObject();
				result.tbBillList = m.GetList(); ;

				return new ResponseResult { status = 0, message = "OK", data = result }; ;
			}
			catch (Exception e)
			{
				return ResponseResult.ResponseError(e);
			}
		}
		/// <summary>
		/// 通过id获取
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		[HttpPost("GetById")]
		public ResponseResult GetById(int id)
		{
			// Under [ApiController], a simple int parameter without [FromBody] is bound from the
			// route or query string, not from the body.
			try
			{
				dynamic result = new ExpandoObject();
				result.tbBillList = m.GetById(id); ;

				return new ResponseResult { status = 0, message = "OK", data = result }; ;
			}
			catch (Exception e)
			{
				return ResponseResult.ResponseError(e);
			}
		}


		/// <summary>
		/// 通过id删除
		/// </summary>
		/// <param name="ids"></param>
		/// <returns></returns>
		[HttpPost("DeleteByIds")]
		public ResponseResult DeleteByIds([FromBody] object[] ids)
		{
			// ids arrive as a JSON array in the body and are passed untyped to the manager; an
			// empty array is forwarded unchanged.
			try
			{
				dynamic result = new ExpandoObject();
				result.tbBillList = m.DeleteByIds(ids); ;

				return new ResponseResult { status = 0, message = "OK", data = result }; ;
			}
			catch (Exception e)
			{
				return ResponseResult.ResponseError(e);
			}
		}


		/// <summary>
		/// 插入数据
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		[HttpPost("Insert")]
		public ResponseResult Add([FromBody] MesSalesOrder data)
		{
			// The route is Insert even though the method is named Add, so clients post to
			// api/MesSalesOrder/Insert.
			try
			{
				dynamic result = new ExpandoObject();
				result.tbBillList = m.Insert(data); ;

				return new ResponseResult { status = 0, message = "OK", data = result }; ;
			}
			catch (Exception e)
			{
				return ResponseResult.ResponseError(e);
			}
		}
		/// <summary>
		/// 插入返回自增id
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		[HttpPost("InsertReturnIdentity")]
		public ResponseResult InsertReturnIdentity([FromBody] MesSalesOrder data)
		{
			try
			{
				dynamic result = new ExpandoObject();
				// Whatever the manager returns is placed in tbBillList as it is, with no check or
				// record.
				result.tbBillList = m.InsertReturnIdentity(data); ;

				return new ResponseResult { status = 0, message = "OK", data = result }; ;
			}
			catch (Exception e)
			{
				return ResponseResult.ResponseError(e);
			}
		}
		/// <summary>
		/// 更改数据
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		[HttpPost("Update")]
		public ResponseResult Update([FromBody] MesSalesOrder data)
		{
			try
			{
				dynamic result = new ExpandoObject();
				// Update follows the same pattern: the manager's return value is sent back under
				// tbBillList, and any exception becomes ResponseResult.ResponseError.
				result.tbBillList = m.Update(data); ;

				return new ResponseResult { status = 0, message = "OK", data = result }; ;
			}
			catch (Exception e)
			{
				return ResponseResult.ResponseError(e);
			}
		}
	}
}
