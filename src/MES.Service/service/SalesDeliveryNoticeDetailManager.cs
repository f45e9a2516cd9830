using MES.Service.Modes;

namespace MES.Service.service;

/// <summary>The lines of the sales delivery notices (SALES_DELIVERY_NOTICE_DETAIL).</summary>
public class SalesDeliveryNoticeDetailManager : Repository<SalesDeliveryNoticeDetail>
{
}
