using MES.Service.Dto.webApi;
using MES.Service.Modes;

namespace MES.Service.service.QC;

/// <summary>
/// The panel barcodes of work orders: made unconfirmed, then confirmed. A wrong request throws ArgumentException whose
/// message names the part at fault (工单, 条码 or 列表), which the controller reads.
/// </summary>
public class BarcodeService : Repository<MesPanelBarcode>
{
    /// <summary>Makes panelQuantity barcodes {work order}-{serial}, the serials following those made before; answers them.</summary>
    public List<string> GenerateBarcodes(GenerateBarcodeRequest request)
    {
        var made = new List<string>();
        UseTran(() =>
        {
            var issued = AsQueryable().Count(b => b.WorkOrderNumber == request.workOrderNumber);
            for (var serial = issued + 1; serial <= issued + request.panelQuantity; serial++)
            {
                var barcode = $"{request.workOrderNumber}-{serial:D4}";
                Insert(new MesPanelBarcode
                    { WorkOrderNumber = request.workOrderNumber, Barcode = barcode, CreateBy = request.@operator, CreateDate = DateTime.Now });
                made.Add(barcode);
            }
        });
        return made;
    }

    /// <summary>Confirms the listed barcodes of the work order, all or none.</summary>
    public void ConfirmBarcodes(ConfirmBarcodeRequest request)
    {
        if (request.barcodes == null || request.barcodes.Count == 0) throw new ArgumentException("列表为空");
        var made = GetList(b => b.WorkOrderNumber == request.workOrderNumber);
        if (made.Count == 0) throw new ArgumentException($"工单 {request.workOrderNumber} 没有生成过条码");
        var rows = request.barcodes.Select(code => made.FirstOrDefault(b => b.Barcode == code)
            ?? throw new ArgumentException($"条码 {code} 不属于 {request.workOrderNumber}")).ToList();
        UseTran(() => rows.ForEach(row =>
        {
            row.Confirmed = true;
            row.ConfirmBy = request.@operator;
            row.ConfirmDate = DateTime.Now;
            Update(row);
        }));
    }
}
