namespace MES.Service.Dto.service;

/// <summary>The filter of a quantity-on-hand query: an item, a depot (warehouse), or both.</summary>
public class WhqohDto
{
    public string ItemNo { get; set; }
    public string DepotCode { get; set; }
}
