using MES.Service.Dto.service;
using MES.Service.Modes;

namespace MES.Service.service.Warehouse;

/// <summary>Miscellaneous receipts (杂项收货): stock put in without a source order.</summary>
public class MesItemQtrkManager : MiscStockManager<MesItemQtrk>
{
    /// <summary>Puts each line into stock in its section, which must exist.</summary>
    public bool MiscellaneousReceipts(MesItemQtRKDto dto) => Save(dto, (stocks, line) =>
    {
        new MesDepotSectionsManager().ScanInDepotSectionsName(new WarehouseQuery { DepotSectionCode = line.DepotSectionCode });
        stocks.AddStock(dto.BillNo, line.ItemNo, line.LotNo, line.DepotSectionCode, line.Quantity);
    });
}
