/*
 * Exposes create, read, update and delete endpoints for MesInvItemIns records, each a POST under
 * the controller's route that hands its input to one MesInvItemInsManager held in a field. Every
 * action has the same shape: it puts the manager's result on an ExpandoObject as property
 * tbBillList, wraps it in a ResponseResult with status 0 and message "OK", and catches any
 * exception into ResponseResult.ResponseError.
 */
using Microsoft.AspNetCore.Mvc;
using MES.Service.service.Warehouse;
using MES.Service.util;
using MES.Service.Modes;

namespace MESApplication.Controllers.Warehouse
{
    /// <summary>
    /// With ApiController, complex parameters bind from the JSON body, and an invalid model returns
    /// a 400 response before the action runs.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class MesInvItemInsController : ControllerBase
    {
        /// <summary>
        /// 获取全部列表
        /// </summary>
        /// <returns></returns>
        [HttpPost("GetList")]
        public ResponseResult GetList()
        {
            try
            { 
            // The ExpandoObject's only member is tbBillList, so clients read the payload at
            // data.tbBillList rather than at data itself.
            dynamic tbBillList = new System.Dynamic.ExpandoObject();
            tbBillList.tbBillList = m.GetList();
            return new ResponseResult
            {
                status = 0,
                message = "OK",
                data=tbBillList
            };
        }
            catch (System.Exception ex)
            {
                // The failure goes back as a ResponseResult built from the exception, so the
                // request finishes through this method and not through the framework's error
                // handling.
                return ResponseResult.ResponseError(ex);
            }
        }


     

        [HttpPost("GetById")]
        public ResponseResult GetById(int id)
        {
            try
            {
                dynamic tbBillList = new System.Dynamic.ExpandoObject();

                // id has no binding attribute, so as a simple type on an ApiController it is read
                // from the query string.
                tbBillList.tbBillList = m.GetById(id);

                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList
                };
            }
            catch (System.Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        [HttpPost("DeleteByIds")]
        public ResponseResult DeleteByIds([FromBody]object[] ids)
        {
            try
            {
                dynamic tbBillList = new System.Dynamic.ExpandoObject();


                // ids arrives as a JSON array in the body and is passed on as untyped objects. The
                // client receives the manager's return value unchanged.
                tbBillList.tbBillList = m.DeleteByIds(ids);


                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data=tbBillList
                };
            }
            catch (System.Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        [HttpPost("Insert")]
        public ResponseResult Add([FromBody]MesInvItemIns data)
        {
            try
            {
                dynamic tbBillList = new System.Dynamic.ExpandoObject();

                tbBillList.tbBillList = m.Insert(data);

                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList
                };
            }
            catch (System.Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }

        [HttpPost("InsertReturnIdentity")]
        public ResponseResult InsertReturnIdentity([FromBody]MesInvItemIns data)
        {
            try
            {
                dynamic tbBillList = new System.Dynamic.ExpandoObject();

                tbBillList.tbBillList = m.InsertReturnIdentity(data);

                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList
                };
            }
            catch (System.Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }


        [HttpPost("Update")]
        public ResponseResult Update([FromBody]MesInvItemIns data)
        {
            try
            {
                dynamic tbBillList = new System.Dynamic.ExpandoObject();

                tbBillList.tbBillList = m.Update(data); 

                return new ResponseResult
                {
                    status = 0,
                    message = "OK",
                    data = tbBillList
                };
            }
            catch (System.Exception ex)
            {
                return ResponseResult.ResponseError(ex);
            }
        }
        /// <summary>
        /// ASP.NET Core builds a new controller for each request by default, so each request also
        /// gets its own manager.
        /// </summary>
        private readonly MesInvItemInsManager m = new MesInvItemInsManager();
    }
}
