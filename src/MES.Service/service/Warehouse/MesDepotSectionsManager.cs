using MES.Service.Dto.service;
using MES.Service.Modes;

namespace MES.Service.service.Warehouse;

/// <summary>The depot sections (MES_DEPOT_SECTIONS) and the barcodes stored in them.</summary>
public class MesDepotSectionsManager : Repository<MesDepotSections>
{
    /// <summary>The section of the scanned section (container) code.</summary>
    public MesDepotSections ScanInDepotSectionsName(WarehouseQuery query) =>
        GetFirst(s => s.DepotSectionCode == query.DepotSectionCode) ?? throw new Exception("库位不存在: " + query.DepotSectionCode);

    /// <summary>The record of the scanned barcode, to edit.</summary>
    public MesInvItemBarcodes ScanEditBarcode(WarehouseQuery query) =>
        Context.Queryable<MesInvItemBarcodes>().FirstOrDefault(b => b.ItemBarcode == query.Barcode) ?? throw new Exception("条码不存在: " + query.Barcode);

    public string GetSectionName(WarehouseQuery query) => ScanInDepotSectionsName(query).DepotSectionName;
}
