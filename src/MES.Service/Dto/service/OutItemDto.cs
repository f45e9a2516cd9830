using MES.Service.Modes;

namespace MES.Service.Dto.service;

/// <summary>An outbound bill as posted to SaveCombination: its number and kind (for a new bill), who saves it,
/// the items to issue (ItemNo, Quantity) and the codes of the barcodes scanned for it.</summary>
public class OutItemDto
{
    public string BillNo { get; set; }
    public string OutType { get; set; }
    public string UserNo { get; set; }
    public List<MesInvItemOutItems> Items { get; set; }
    public List<string> Barcodes { get; set; }
}
