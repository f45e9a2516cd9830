/*
 * Stores PCB test results with their component rows, and queries them. Both save entry points go
 * through Save, which tags the result WHOLE or SINGLE, inserts it for its id, then inserts each
 * component with that id. Paging and statistics share Filter, so both use the same type, device
 * and time rules.
 */
using MES.Service.Dto.service;
using MES.Service.Modes;
using MES.Service.util;

namespace MES.Service.service.QC;

/// <summary>The PCB test machines' results (MES_PCB_TEST_DATA) with their component rows.</summary>
public class PcbTestDataService : Repository<MesPcbTestData>
{
    private readonly Repository<MesPcbComponentData> components = new();

    public bool SaveWholeboardData(WholeboardGenerateDto dto) => Save("WHOLE", dto);

    public bool SaveSingleBoardData(SingleBoardGenerateDto dto) => Save("SINGLE", dto);

    /// <summary>Stores the result with its components in one transaction.</summary>
    private bool Save(string dataType, PcbTestDto dto) => UseTran(() =>
    {
        // TestTime falls back to the server's current time when the machine sends none; the
        // returned identity links the components.
        var id = InsertReturnIdentity(new MesPcbTestData
        {
            DataType = dataType, DeviceName = dto.DeviceName, PcbSn = dto.PcbSn, TestResult = dto.TestResult,
            TestTime = dto.TestTime ?? DateTime.Now, Operator = dto.Operator
        });
        // A null component list stores the result alone.
        foreach (var component in dto.Components ?? [])
        {
            component.TestDataId = id;
            components.Insert(component);
        }
    });

    /// <summary>A page (from 1) of the results that match, newest first, and the number that match.</summary>
    public (List<MesPcbTestData> items, int totalCount) GetPcbTestDataPage(string dataType, string deviceName, string pcbSn,
        DateTime? startTime, DateTime? endTime, int pageIndex, int pageSize)
    {
        var rows = Filter(dataType, deviceName, startTime, endTime);
        if (StringUtil.IsNotNullOrEmpty(pcbSn)) rows = rows.Where(r => r.PcbSn.Contains(pcbSn));
        // pageIndex counts from 1: pageIndex 3 with pageSize 20 skips 40 rows and takes 20; Id
        // breaks TestTime ties for a stable order.
        var page = rows.OrderByDescending(r => r.TestTime).ThenByDescending(r => r.Id).Skip((pageIndex - 1) * pageSize).Take(pageSize);
        return (page.ToList(), rows.Count());
    }

    public MesPcbTestData GetPcbTestDataById(decimal id) => GetById(id);

    public List<MesPcbComponentData> GetComponentDataByTestDataId(decimal testDataId) => components.GetList(c => c.TestDataId == testDataId);

    public List<MesPcbTestData> GetPcbTestDataByPcbSn(string pcbSn) => GetList(r => r.PcbSn == pcbSn);

    /// <summary>How many results match, how many passed and failed, and the pass rate (%, two decimals).</summary>
    public object GetTestStatistics(string dataType, string deviceName, DateTime? startTime, DateTime? endTime)
    {
        var rows = Filter(dataType, deviceName, startTime, endTime);
        // Results other than PASS or FAIL count only toward the total, so pass and fail need not
        // add up to it.
        int total = rows.Count(), pass = rows.Count(r => r.TestResult == "PASS"), fail = rows.Count(r => r.TestResult == "FAIL");
        // Example: 7 passes of 9 results give 77.78; no results give 0 rather than dividing by
        // zero.
        return new { TotalCount = total, PassCount = pass, FailCount = fail, PassRate = total == 0 ? 0 : Math.Round(pass * 100m / total, 2) };
    }

    /// <summary>Deletes the result with its components in one transaction; false when there was none.</summary>
    public bool DeletePcbTestData(decimal id)
    {
        var removed = false;
        UseTran(() =>
        {
            components.Delete(c => c.TestDataId == id);
            // removed stays false when no result has this id; its components are still deleted in
            // the same transaction.
            removed = Delete(r => r.Id == id);
        });
        return removed;
    }

    private IQueryable<MesPcbTestData> Filter(string dataType, string deviceName, DateTime? startTime, DateTime? endTime)
    {
        var rows = AsQueryable();
        // The type is compared upper-cased, so "whole" matches rows saved as WHOLE.
        if (StringUtil.IsNotNullOrEmpty(dataType)) rows = rows.Where(r => r.DataType == dataType.ToUpper());
        if (StringUtil.IsNotNullOrEmpty(deviceName)) rows = rows.Where(r => r.DeviceName == deviceName);
        // Both time bounds are inclusive.
        if (startTime != null) rows = rows.Where(r => r.TestTime >= startTime);
        if (endTime != null) rows = rows.Where(r => r.TestTime <= endTime);
        return rows;
    }
}
