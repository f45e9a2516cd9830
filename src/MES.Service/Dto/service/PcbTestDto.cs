using MES.Service.Modes;

namespace MES.Service.Dto.service;

/// <summary>What a test machine posts for a PCB: itself, the barcode, the result (PASS or FAIL), when, by whom, and its components.</summary>
public abstract class PcbTestDto
{
    public string DeviceName { get; set; }
    public string PcbSn { get; set; }
    public string TestResult { get; set; }
    public DateTime? TestTime { get; set; }
    public string Operator { get; set; }
    public List<MesPcbComponentData> Components { get; set; }
}

/// <summary>The test of a whole panel (整板).</summary>
public class WholeboardGenerateDto : PcbTestDto { }

/// <summary>The test of a single board (单板).</summary>
public class SingleBoardGenerateDto : PcbTestDto { }
