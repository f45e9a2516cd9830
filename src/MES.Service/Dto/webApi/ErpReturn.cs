using MES.Service.Modes;

namespace MES.Service.Dto.webApi;

/// <summary>The ERP's push of a sales return notice: its header and its lines.</summary>
public class ErpReturn
{
    public MesReturnware ErpReturnWares { get; set; }
    public List<SalesReturnNoticeDetail> ErpReturnDetails { get; set; }
}
