using MES.Service.Dto.webApi.ProductionOrder;
using MES.Service.Modes;

namespace MES.Service.service;

/// <summary>Production orders: pushed by the ERP (upserted by bill number), maintained, and looked up by image.</summary>
public class ProductionOrderManager : Repository<ProductionOrder>
{
    public bool Save(ErpProductionOrder order)
    {
        var row = GetFirst(it => it.FBillNo == order.FBillNo) ?? new ProductionOrder();
        row.FBillNo = order.FBillNo;
        row.ImageUrl = order.ImageUrl;
        return row.Id == 0 ? Insert(row) : Update(row);
    }

    public bool SaveList(List<ErpProductionOrder> orders) => UseTran(() => orders.ForEach(it => Save(it)));

    /// <summary>The order whose image this is, with its lines; null where there is none.</summary>
    public object GetProductionDetail(string imageUrl)
    {
        var order = GetFirst(it => it.ImageUrl == imageUrl);
        if (order == null) return null;
        return new { order, lines = Context.Queryable<ProductionOrderSub>().Where(it => it.Pid == order.Id).ToList() };
    }
}
