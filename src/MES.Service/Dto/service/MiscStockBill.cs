namespace MES.Service.Dto.service;

/// <summary>A bill that takes stock out or puts it in without a source order: its number, who makes it, and its lines.</summary>
public class MiscStockBill<T>
{
    public string BillNo { get; set; }
    public string CreateBy { get; set; }
    public List<T> Items { get; set; }
}
