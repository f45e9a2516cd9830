using MES.Service.Dto.webApi.ZuHeRequestOrder;
using MES.Service.Modes;

namespace MES.Service.service.ZuHeRequestOrder;

/// <summary>Combines inspection requests (MES_QA_ITEMS_DETECT_01) under one combination mark, and releases them.</summary>
public class ZuHeRequestOrderManager : Repository<MesQaItemsDetect01>
{
    /// <summary>Gives every request listed in ComboSingle one new combination mark.</summary>
    public bool SaveZHBS(ZuHeRequestsOrder order) => Mark(order.ComboSingle, Guid.NewGuid().ToString("N"));

    /// <summary>Clears the combination mark of the listed requests.</summary>
    public bool deleateZHBS(ZuHeRequestsOrder order) => Mark(order.ComboSingle, null);

    private bool Mark(List<string> releaseNos, string zhbs) => UseTran(() =>
    {
        foreach (var row in GetList(it => releaseNos.Contains(it.ReleaseNo)))
        {
            row.Zhbs = zhbs;
            Update(row);
        }
    });
}
