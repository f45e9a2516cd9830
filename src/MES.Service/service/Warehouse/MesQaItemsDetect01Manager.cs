using MES.Service.Modes;

namespace MES.Service.service.Warehouse;

/// <summary>The incoming-inspection requests (MES_QA_ITEMS_DETECT_01).</summary>
public class MesQaItemsDetect01Manager : Repository<MesQaItemsDetect01>
{
}
