using MES.Service.model;

namespace MES.Service.service.Warehouse;

/// <summary>The ERP's purchase table PURDHB.</summary>
public class PurdhbManager : Repository<Purdhb>
{
}
