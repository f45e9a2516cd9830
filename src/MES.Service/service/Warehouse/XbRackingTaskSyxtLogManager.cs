using MES.Service.Modes;

namespace MES.Service.service.Warehouse;

/// <summary>The racking-task log (XB_RACKING_TASK_SYXT_LOG); its key is a decimal, which GetById takes.</summary>
public class XbRackingTaskSyxtLogManager : Repository<XbRackingTaskSyxtLog>
{
}
