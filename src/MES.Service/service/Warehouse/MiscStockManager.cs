using MES.Service.Dto.service;
using MES.Service.Modes;

namespace MES.Service.service.Warehouse;

/// <summary>Bills that take stock out or put it in without a source order (MesItemQt, MesItemQtrk).</summary>
public class MiscStockManager<T> : Repository<T> where T : MiscStockLine, new()
{
    /// <summary>Records each line under the bill and changes the stock by it, all lines or none.</summary>
    protected bool Save(MiscStockBill<T> bill, Action<MesInvItemStocksManager, T> change) => UseTran(() =>
    {
        var stocks = new MesInvItemStocksManager();
        foreach (var line in bill.Items)
        {
            (line.BillNo, line.CreateBy, line.CreateDate) = (bill.BillNo, bill.CreateBy, DateTime.Now);
            Insert(line);
            change(stocks, line);
        }
    });
}
