using MES.Service.Modes;

namespace MES.Service.service.Warehouse;

/// <summary>The stock per item, batch and depot section (MES_INV_ITEM_STOCKS).</summary>
public class MesInvItemStocksManager : Repository<MesInvItemStocks>
{
    /// <summary>Adds the quantity (negative: takes it out) to the stock of the item and batch in the section,
    /// and records the change under the bill that made it (MesInvBusiness2).</summary>
    public void AddStock(string billNo, string itemNo, string lotNo, string sectionCode, decimal quantity)
    {
        var row = GetFirst(s => s.ItemNo == itemNo && s.LotNo == lotNo && s.DepotSectionCode == sectionCode);
        if (row == null)
        {
            var section = Context.Queryable<MesDepotSections>().FirstOrDefault(s => s.DepotSectionCode == sectionCode);
            Insert(new MesInvItemStocks
                { ItemNo = itemNo, LotNo = lotNo, DepotCode = section?.DepotCode, DepotSectionCode = sectionCode, Quantity = quantity });
        }
        else
        {
            row.Quantity += quantity;
            Update(row);
        }
        new MesInvBusiness2Manager().Insert(new MesInvBusiness2
            { BillNo = billNo, ItemNo = itemNo, LotNo = lotNo, DepotSectionCode = sectionCode, Quantity = quantity });
    }

    /// <summary>Takes the quantity out of the stock of the item and batch in the section, refusing more than is there.</summary>
    public void TakeStock(string billNo, string itemNo, string lotNo, string sectionCode, decimal quantity)
    {
        var row = GetFirst(s => s.ItemNo == itemNo && s.LotNo == lotNo && s.DepotSectionCode == sectionCode);
        if ((row?.Quantity ?? 0) < quantity) throw new Exception($"库存不足: {itemNo} {lotNo} {sectionCode}");
        AddStock(billNo, itemNo, lotNo, sectionCode, -quantity);
    }
}
