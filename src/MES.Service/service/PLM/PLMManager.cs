using MES.Service.Modes;

namespace MES.Service.service.PLM;

public class PLMManager : Repository<PlmDrawing>
{
    /// <summary>The drawings recorded for the item.</summary>
    public List<PlmDrawing> RetrieveDrawings(string itemNo) => GetList(it => it.ItemNo == itemNo);
}
