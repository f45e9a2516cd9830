/*
 * Exposes HTTP POST endpoints for return-ware records, and each one delegates its work to a
 * MesReturnwareManager. Save, SaveList and Delete first build a MessageCenter record that holds
 * the serialized request. They then call the manager, set the record's Result and DealWith from
 * the boolean it returns or from a thrown exception, and store the record through
 * MessageCenterManager before replying. The other endpoints call the manager directly and create
 * no such record. Every endpoint puts its outcome in a ResponseResult whose data carries a
 * tbBillList member, and turns exceptions caught in its try block into
 * ResponseResult.ResponseError.
 */
using MES.Service.Dto.webApi;
using MES.Service.Modes;
using MES.Service.service;
using MES.Service.util;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;

namespace MESApplication.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class MesReturnwareController : ControllerBase
    {
        /// <summary>
        /// Stores the MessageCenter records written by Save, SaveList and Delete. ASP.NET Core
        /// creates a controller per request, so this manager and m are new instances each time.
        /// </summary>
        private readonly MessageCenterManager _manager = new MessageCenterManager();
        private MesReturnwareManager m = new MesReturnwareManager();
        /// <summary>
        /// Combined with the action name to fill MessageCenter.Url, for example URL + "Save".
        /// </summary>
        private readonly string URL = "http://localhost:10054/api/MesReturnware/";
        private readonly string TableName = "MES_RETURNWARE";
        private readonly string METHOD = "POST";

        [HttpPost("Save")]
        public ResponseResult Save(ErpReturn ReturnWare)
        {
      
            MessageCenter c = new MessageCenter();
            c.TableName = TableName;
            c.Url = URL+ "Save";
            c.Method = METHOD;
            // Joins the return type and number with a hyphen, so ReturnType "A" and ReturnNo "001"
            // give "A-001". This line runs before the try block.
            c.PageName = ReturnWare.ErpReturnWares.ReturnType + "-" + ReturnWare.ErpReturnWares.ReturnNo;
            c.Title = "销售退货通知单";
            // The request is serialized before the manager runs, so the stored record keeps the
            // input even when processing fails.
            c.Data = JsonConvert.SerializeObject(ReturnWare);
            c.Status = 1;
            c.CreateBy = "PL017";

            try
            {
                dynamic dy = new System.Dynamic.ExpandoObject();
                Boolean result = m.Save(ReturnWare);
                dy.tbBillList = result;
                

                // Result and DealWith both follow the manager's boolean: false gives 0 and 0, true
                // gives 1 and 1.
                c.Result = 0;
                c.DealWith = 0;
                if (result)
                {
                    c.Result = 1;
                    c.DealWith = 1;
                }
                _manager.save(c);
                // The status is 0 and the message "OK" even when result is false, so callers must
                // read data.tbBillList to learn the outcome.
                return new ResponseResult { status = 0, message = "OK", data = dy };
            }
            catch (Exception ex)
            {
                // On an exception, the message goes into ResultData and the record is still
                // stored, with both flags set to 0.
                c.Result = 0;
                c.DealWith = 0;
                c.ResultData = ex.Message;
                _manager.save(c);
                return ResponseResult.ResponseError(ex);
            }
        }


        /// <summary>
        /// Takes a whole list in one call, so the record gets no PageName or Title.
        /// </summary>
        [HttpPost("SaveList")]
        public ResponseResult SaveList(List<ErpReturn> units)
        {
       
            MessageCenter c = new MessageCenter();
            c.TableName = TableName;
            c.Url = URL + "SaveList";
            c.Method = METHOD;
            c.Data = JsonConvert.SerializeObject(units);
            c.Status = 1;
            c.CreateBy = "PL017";

            try
            {
                dynamic dy = new System.Dynamic.ExpandoObject();
                Boolean result = m.SaveList(units);
                dy.tbBillList = result;
                

                c.Result = 0;
                if (result)
                {
                    c.Result = 1;
                }
                // Unlike Save, DealWith becomes 1 whenever m.SaveList returns without throwing.
                // Only Result reflects the returned boolean.
                c.DealWith = 1;
                _manager.save(c);
                return new ResponseResult { status = 0, message = "OK", data = dy };
            }
            catch (Exception ex)
            {
                c.Result = 0; 
                c.DealWith = 0;
                c.ResultData = ex.Message;
                _manager.save(c);
                return ResponseResult.ResponseError(ex);
            }
        }
        


        [HttpPost("Delete")]
        public ResponseResult Delete(YFDelete  data)
        {
       
            MessageCenter c = new MessageCenter();
            c.TableName = TableName;
            c.Url = URL + "Delete";
            c.Method = METHOD;
            // The key comes from the delete request's bill type and bill number, in the same
            // "type-number" form that Save uses.
            c.PageName = data.FBillTypeID + "-" + data.FBillNo;
            c.Title = "销售退货通知单";
            c.Data = JsonConvert.SerializeObject(data);
            c.Status = 1;
            c.CreateBy = "PL017";
            try
            {
                dynamic dy = new System.Dynamic.ExpandoObject();
                Boolean result = m.Delete(data);
                dy.tbBillList = result;
                
                c.Result = 0;
                if (result)
                {
                    c.Result = 1;
                }
                // As in SaveList, DealWith is 1 on any normal return, and Result carries the
                // boolean.
                c.DealWith = 1;
                _manager.save(c);
                return new ResponseResult { status = 0, message = "OK", data = dy };
            }
            catch (Exception ex)
            {
                c.Result = 0;
                c.DealWith = 0;
                c.ResultData = ex.Message;
                _manager.save(c);
                return ResponseResult.ResponseError(ex);
            }
        }
        



        /// <summary>
        /// The read and CRUD endpoints below write no MessageCenter record. Each one only wraps the
        /// manager's return value in tbBillList.
        /// </summary>
        [HttpPost("GetList")]
        public ResponseResult GetList()
        {
            try
            {
                dynamic dy = new System.Dynamic.ExpandoObject();
                dy.tbBillList = m.GetList();
                return new ResponseResult { status = 0, message = "OK", data = dy };
            }
            catch (Exception e1)
            {
                return ResponseResult.ResponseError(e1);
            }
        }

        /// <summary>
        /// The route has no {id} segment and the parameter has no [FromBody], so under
        /// [ApiController] id is bound from the query string.
        /// </summary>
        [HttpPost("GetById")]
        public ResponseResult GetById(int id)
        {
            try
            {
                dynamic dy = new System.Dynamic.ExpandoObject();
                dy.tbBillList = m.GetById(id);
                return new ResponseResult { status = 0, message = "OK", data = dy };
            }
            catch (Exception e1)
            {
                return ResponseResult.ResponseError(e1);
            }
        }
        
        /// <summary>
        /// The ids arrive as an untyped JSON array in the body. Whatever m.DeleteByIds returns is
        /// passed back unchanged.
        /// </summary>
        [HttpPost("DeleteByIds")]
        public ResponseResult DeleteByIds([FromBody] object[] ids)
        {
            try
            {
                dynamic dy = new System.Dynamic.ExpandoObject();
                dy.tbBillList = m.DeleteByIds(ids);
                return new ResponseResult { status = 0, message = "OK", data = dy };
            }
            catch (Exception e1)
            {
                return ResponseResult.ResponseError(e1);
            }
        }
        
        /// <summary>
        /// The action method is named Add, but it is reached through the route "Insert".
        /// </summary>
        [HttpPost("Insert")]
        public ResponseResult Add([FromBody] MesReturnware  data)
        {
            try
            {
                dynamic dy = new System.Dynamic.ExpandoObject();
                dy.tbBillList = m.Insert(data);
                return new ResponseResult { status = 0, message = "OK", data = dy };
            }
            catch (Exception e1)
            {
                return ResponseResult.ResponseError(e1);
            }
        }
        
        /// <summary>
        /// Differs from Insert only in which manager method it calls. The value placed in
        /// tbBillList is whatever m.InsertReturnIdentity returns.
        /// </summary>
        [HttpPost("InsertReturnIdentity")]
        public ResponseResult InsertReturnIdentity([FromBody] MesReturnware  data)
        {
            try
            {
                dynamic dy = new System.Dynamic.ExpandoObject();
                dy.tbBillList = m.InsertReturnIdentity(data);
                return new ResponseResult { status = 0, message = "OK", data = dy };
            }
            catch (Exception e1)
            {
                return ResponseResult.ResponseError(e1);
            }
        }
        
        [HttpPost("Update")]
        public ResponseResult Update([FromBody] MesReturnware  data)
        {
            try
            {
                dynamic dy = new System.Dynamic.ExpandoObject();
                dy.tbBillList= m.Update(data);
                return new ResponseResult { status = 0, message = "OK", data = dy };
            }
            catch (Exception e1)
            {
                return ResponseResult.ResponseError(e1);
            }
        }
    }
}
