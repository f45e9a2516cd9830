using MES.Service.Modes;

namespace MES.Service.Dto.webApi;

/// <summary>The ERP's push of a sales delivery notice (MES_OUTWARE): its header.</summary>
public class ErpOut
{
    public MesOutware ErpOutWares { get; set; }
}
