using SqlSugar;

namespace MES.Service.Modes;

/// <summary>A first-article inspection bill (首检单, SJ): its number, the item and quantity inspected, state and remarks.</summary>
[SugarTable("QS_ITEM_IPI_REQ")]
public class QsItemIpiReq : QcBill
{
}
