using MES.Service.Dto.service;
using MES.Service.Modes;

namespace MES.Service.service.Warehouse;

/// <summary>Miscellaneous issues (杂发): stock taken out without a source order.</summary>
public class MesItemQtManager : MiscStockManager<MesItemQt>
{
    /// <summary>Takes each line out of stock; a line for more than is in stock refuses the whole issue.</summary>
    public bool MiscellaneousIssues(MesItemQtDto dto) =>
        Save(dto, (stocks, line) => stocks.TakeStock(dto.BillNo, line.ItemNo, line.LotNo, line.DepotSectionCode, line.Quantity));
}
