using MES.Service.Modes;

namespace MES.Service.service.BasicData;

/// <summary>The lines of the sales return notices (SALES_RETURN_NOTICE_DETAIL).</summary>
public class SalesReturnDetailManager : Repository<SalesReturnNoticeDetail>
{
}
