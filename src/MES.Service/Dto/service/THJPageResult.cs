namespace MES.Service.Dto.service;

/// <summary>The filter of the THJ bill list: SJ's (bill number, state, day, StartIndex, Limit) and part of the return number.</summary>
public class THJPageResult : SJPageResult
{
    public string ReturnNo { get; set; }
}
