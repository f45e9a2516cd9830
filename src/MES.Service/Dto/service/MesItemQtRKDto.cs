using MES.Service.Modes;

namespace MES.Service.Dto.service;

/// <summary>A miscellaneous receipt: the lines to put into stock.</summary>
public class MesItemQtRKDto : MiscStockBill<MesItemQtrk>
{
}
