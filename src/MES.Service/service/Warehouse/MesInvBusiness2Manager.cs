using MES.Service.Modes;

namespace MES.Service.service.Warehouse;

/// <summary>The stock changes made by bills (MES_INV_BUSINESS2).</summary>
public class MesInvBusiness2Manager : Repository<MesInvBusiness2>
{
}
