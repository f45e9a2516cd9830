using MES.Service.Modes;

namespace MES.Service.Dto.service;

/// <summary>A miscellaneous issue: the lines to take out of stock.</summary>
public class MesItemQtDto : MiscStockBill<MesItemQt>
{
}
