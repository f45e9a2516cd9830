using MES.Service.Modes;

namespace MES.Service.service.BasicData;

/// <summary>The lines of the production orders.</summary>
public class ProductionOrderSubManager : Repository<ProductionOrderSub> { }
