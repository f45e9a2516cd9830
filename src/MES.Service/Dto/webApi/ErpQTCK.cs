using MES.Service.Modes;

namespace MES.Service.Dto.webApi;

/// <summary>The ERP's push of an other-outbound order: the fields of a QTCK row.</summary>
public class ErpQTCK : QTCK
{
}
