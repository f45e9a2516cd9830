/*
 * Exposes inventory item move operations as HTTP POST endpoints that each pass their input to one
 * manager and return that manager's result. Every action follows the same shape. It calls the
 * manager, places the result on a dynamic object under the property tbBillList, and wraps that
 * object in a ResponseResult with status 0 and message OK. Any exception from the manager is
 * caught inside the action and converted by ResponseResult.ResponseError, so failures also reach
 * the client as a ResponseResult.
 */
using MES.Service.Dto.service;
using MES.Service.Modes;
using MES.Service.service.Warehouse;
using MES.Service.util;
using Microsoft.AspNetCore.Mvc;

namespace MESApplication.Controllers.Warehouse
{
	/// <summary>
	/// The [controller] token resolves to the class name without its Controller suffix, so each
	/// action lives under api/MesInvItemMoves/ followed by the name in its HttpPost attribute.
	/// </summary>
	[Route("api/[controller]")]
	[ApiController]
	public class MesInvItemMovesController : ControllerBase
	{
		/// <summary>
		/// One manager is created with the controller and used by all its actions; ASP.NET Core
		/// activates a controller per request by default, so this instance lasts one request.
		/// </summary>
		readonly MesInvItemMovesManager m = new();
		/// <summary>
		/// 扫码
		/// </summary>
		[HttpPost("ScanInBarcode")]
		public ResponseResult ScanInBarcode(WarehouseQuery query)
		{
			// WarehouseQuery has no FromBody attribute, but [ApiController] infers body binding
			// for complex types, so this action and the other WarehouseQuery actions expect a JSON
			// body.
			try
			{
				// Wrapping the result in an ExpandoObject makes the response carry it at
				// data.tbBillList rather than directly in data, whatever type the manager returns.
				dynamic tbBillList = new System.Dynamic.ExpandoObject();
				tbBillList.tbBillList = m.ScanInBarcode(query);
				var res = new ResponseResult()
				{
					status = 0,
					message = "OK",
					data = tbBillList
				};
				return res;
			}
			catch (Exception ex)
			{
				// Because the exception is caught here, it never reaches the framework's default
				// error handling; the client receives whatever ResponseError builds from it.
				return ResponseResult.ResponseError(ex);
			}
		}

		/// <summary>
		/// 批量审核
		/// </summary>
		[HttpPost("Audit")]
		public ResponseResult Audit(WarehouseQuery query)
		{
			try
			{
				dynamic tbBillList = new System.Dynamic.ExpandoObject();
				tbBillList.tbBillList = m.Audit(query);
				var res = new ResponseResult()
				{
					status = 0,
					message = "OK",
					data = tbBillList
				};
				return res;
			}
			catch (Exception ex)
			{
				return ResponseResult.ResponseError(ex);
			}
		}


		/// <summary>
		/// 保存消息中心的信息
		/// </summary>
		[HttpPost("SaveMessageCenter")]
		public ResponseResult SaveMessageCenter(WarehouseQuery entity)
		{
			try
			{
				dynamic tbBillList = new System.Dynamic.ExpandoObject();
				tbBillList.tbBillList = m.SaveMessageCenter(entity);
				var res = new ResponseResult()
				{
					status = 0,
					message = "OK",
					data = tbBillList
				};
				return res;
			}
			catch (Exception ex)
			{
				return ResponseResult.ResponseError(ex);
			}
		}

		/// <summary>
		/// 分页查询
		/// </summary>
		[HttpPost("GetPage")]
		public ResponseResult GetPage(WarehouseQuery query)
		{
			try
			{
				dynamic tbBillList = new System.Dynamic.ExpandoObject();
				tbBillList.tbBillList = m.GetPage(query);
				var res = new ResponseResult()
				{
					status = 0,
					message = "OK",
					data = tbBillList
				};
				return res;
			}
			catch (Exception ex)
			{
				return ResponseResult.ResponseError(ex);
			}
		}


		/// <summary>
		/// 加载明细信息
		/// </summary>
		[HttpPost("GetItems")]
		public ResponseResult GetItems(WarehouseQuery query)
		{
			try
			{
				dynamic tbBillList = new System.Dynamic.ExpandoObject();
				tbBillList.tbBillList = m.GetItems(query);
				var res = new ResponseResult()
				{
					status = 0,
					message = "OK",
					data = tbBillList
				};
				return res;
			}
			catch (Exception ex)
			{
				return ResponseResult.ResponseError(ex);
			}
		}

        /// <summary>
        /// 扫码
        /// </summary>
        [HttpPost("ScanMoveBarcode")]
        public ResponseResult ScanMoveBarcode(WarehouseQuery query)
        {
            try
            {
                // This calls the manager's ScanMoveBarcode rather than ScanInBarcode, so the two
                // endpoints sharing the same summary run different manager logic.
                dynamic tbBillList = new System.Dynamic.ExpandoObject();
                tbBillList.tbBillList = m.ScanMoveBarcode(query);
                var res = new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList
                };
                return res;
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        /// <summary>
        /// 获取移动单号
        /// </summary>
        [HttpPost("GetBillNo")]
        public ResponseResult GetBillNo(WarehouseQuery query)
        {
            try
            {
                dynamic tbBillList = new System.Dynamic.ExpandoObject();
                tbBillList.tbBillList = m.GetBillNo(query);
                var res = new ResponseResult()
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList
                };
                return res;
            }
            catch (Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }


		/// <summary>
		/// 获取表格数据
		/// </summary>
		[HttpPost("GetList")]
		public ResponseResult GetList()
		{
			try
			{
				// The parameterless manager call means nothing in the request can narrow the rows
				// returned.
				dynamic tbBillList = new System.Dynamic.ExpandoObject();
				tbBillList.tbBillList = m.GetList();
				var res = new ResponseResult()
				{
					status = 0,
					message = "OK",
					data = tbBillList
				};
				return res;
			}
			catch (Exception ex)
			{
				return ResponseResult.ResponseError(ex);
			}
		}

		/// <summary>
		/// 通过主键id 获取表格数
		/// </summary>
		[HttpPost("GetById")]
		public ResponseResult GetById(int id)
		{
			try
			{
				// With no FromBody and no id in the route template, [ApiController] binds this
				// simple int from the query string, as in api/MesInvItemMoves/GetById?id=5; a
				// request without id binds it as 0.
				dynamic tbBillList = new System.Dynamic.ExpandoObject();
				tbBillList.tbBillList = m.GetById(id);
				var res = new ResponseResult()
				{
					status = 0,
					message = "OK",
					data = tbBillList
				};
				return res;
			}
			catch (Exception ex)
			{
				return ResponseResult.ResponseError(ex);
			}
		}


		/// <summary>
		/// 根据主键id 删除当前
		/// </summary>
		[HttpPost("DeleteByIds")]
		public ResponseResult DeleteByIds([FromBody] Object[] ids)
		{
			try
			{
				// The ids arrive as a JSON array in the body typed only as object, so interpreting
				// each element is left to the manager's DeleteByIds.
				dynamic tbBillList = new System.Dynamic.ExpandoObject();
				tbBillList.tbBillList = m.DeleteByIds(ids);
				var res = new ResponseResult()
				{
					status = 0,
					message = "OK",
					data = tbBillList
				};
				return res;
			}
			catch (Exception ex)
			{
				return ResponseResult.ResponseError(ex);
			}
		}

		/// <summary>
		/// 新增方法
		/// </summary>
		[HttpPost("Insert")]
		public ResponseResult Add([FromBody] MesInvItemMoves data)
		{
			try
			{
				// The route name Insert differs from the method name Add, so clients must post to
				// api/MesInvItemMoves/Insert.
				dynamic tbBillList = new System.Dynamic.ExpandoObject();
				tbBillList.tbBillList = m.Insert(data);
				var res = new ResponseResult()
				{
					status = 0,
					message = "OK",
					data = tbBillList
				};
				return res;
			}
			catch (Exception ex)
			{
				return ResponseResult.ResponseError(ex);
			}
		}

		/// <summary>
		/// 新增方法
		/// </summary>
		[HttpPost("InsertReturnIdentity")]
		public ResponseResult InsertReturnIdentity([FromBody] MesInvItemMoves data)
		{
			try
			{
				dynamic tbBillList = new System.Dynamic.ExpandoObject();
				// The body is the same as for Insert, but the response carries what the manager's
				// InsertReturnIdentity returns instead of Insert's result.
				tbBillList.tbBillList = m.InsertReturnIdentity(data);
				var res = new ResponseResult()
				{
					status = 0,
					message = "OK",
					data = tbBillList
				};
				return res;
			}
			catch (Exception ex)
			{
				return ResponseResult.ResponseError(ex);
			}
		}


		/// <summary>
		/// 修改方法
		/// </summary>
		[HttpPost("Update")]
		public ResponseResult Update([FromBody] MesInvItemMoves data)
		{
			try
			{
				// The whole MesInvItemMoves entity comes from the body, and the manager's Update
				// result is returned under tbBillList.
				dynamic tbBillList = new System.Dynamic.ExpandoObject();
				tbBillList.tbBillList = m.Update(data);
				var res = new ResponseResult()
				{
					status = 0,
					message = "OK",
					data = tbBillList
				};
				return res;
			}
			catch (Exception ex)
			{
				return ResponseResult.ResponseError(ex);
			}
		}
	}
}
