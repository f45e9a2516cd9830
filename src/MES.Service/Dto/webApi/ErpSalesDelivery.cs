using MES.Service.Modes;
using MES.Service.Modes.SalesDeliveryNotice;

namespace MES.Service.Dto.webApi;

/// <summary>The ERP's push of a sales delivery notice: the notice's fields and its lines.</summary>
public class ErpSalesDelivery : SalesDeliveryNotice
{
    public List<SalesDeliveryNoticeDetail> Details { get; set; }
}
