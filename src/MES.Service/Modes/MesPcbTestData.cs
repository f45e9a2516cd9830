using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A test machine's result for a PCB (DataType WHOLE: the whole panel, SINGLE: one board), PASS or FAIL.</summary>
[SugarTable("MES_PCB_TEST_DATA")]
public class MesPcbTestData
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public decimal Id { get; set; }
    public string DataType { get; set; }
    public string DeviceName { get; set; }
    public string PcbSn { get; set; }
    public string TestResult { get; set; }
    public DateTime? TestTime { get; set; }
    public string Operator { get; set; }
}

/// <summary>The result of one component (designator, part) in a PCB test (TestDataId).</summary>
[SugarTable("MES_PCB_COMPONENT_DATA")]
public class MesPcbComponentData
{
    [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
    public decimal Id { get; set; }
    public decimal TestDataId { get; set; }
    public string Designator { get; set; }
    public string PartNo { get; set; }
    public string TestResult { get; set; }
}
