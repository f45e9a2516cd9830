using MES.Service.Dto.service;
using MES.Service.Modes;

namespace MES.Service.service.Warehouse;

/// <summary>Quantity on hand (whqoh): the stock of each item and batch per section, of an item and/or a depot.</summary>
public class whqohDtoManager : Repository<MesInvItemStocks>
{
    /// <summary>The stock rows that hold something, of the item and depot when given.</summary>
    public static Task<List<MesInvItemStocks>> GetWhqoh(WhqohDto dto) => Task.Run(() => new whqohDtoManager().GetList(s => s.Quantity != 0
        && (string.IsNullOrEmpty(dto.ItemNo) || s.ItemNo == dto.ItemNo) && (string.IsNullOrEmpty(dto.DepotCode) || s.DepotCode == dto.DepotCode)));
}
