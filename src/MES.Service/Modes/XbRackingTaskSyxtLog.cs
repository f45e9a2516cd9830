using SqlSugar;

namespace MES.Service.Modes;

/// <summary>The log of a racking (shelving) task: its task number and the data exchanged for it.</summary>
[SugarTable("XB_RACKING_TASK_SYXT_LOG")]
public class XbRackingTaskSyxtLog
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public decimal Id { get; set; }
    public string TaskNo { get; set; }
    public string Data { get; set; }
}
