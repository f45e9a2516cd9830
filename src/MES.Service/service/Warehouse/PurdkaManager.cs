using MES.Service.model;

namespace MES.Service.service.Warehouse;

/// <summary>The ERP's purchase table PURDKA.</summary>
public class PurdkaManager : Repository<Purdka>
{
}
