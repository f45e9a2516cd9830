using MES.Service.Modes;

namespace MES.Service.Dto.webApi;

/// <summary>The ERP's push of a sales order: its header.</summary>
public class ErpSales
{
    public MesSalesOrder ErpOrder { get; set; }
}
