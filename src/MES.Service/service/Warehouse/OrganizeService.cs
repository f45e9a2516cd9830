using MES.Service.Dto.service;
using MES.Service.Modes;

namespace MES.Service.service.Warehouse;

/// <summary>The organisations, and the received barcodes that passed QC.</summary>
public class OrganizeService : Repository<Organize>
{
    public List<Organize> GetOrganizes() => GetList();

    /// <summary>The barcodes that passed QC, of the item when one is given.</summary>
    public List<MesInvItemBarcodes> GetBarcodeQcok(WarehouseQuery query) => Context.Queryable<MesInvItemBarcodes>()
        .Where(b => b.FcheckResu == MesQaItemsDetect01.Passed && (string.IsNullOrEmpty(query.ItemNo) || b.ItemNo == query.ItemNo)).ToList();
}
