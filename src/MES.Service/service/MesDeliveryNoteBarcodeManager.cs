using MES.Service.Dto.webApi.DeliveryNote;
using MES.Service.Modes;

namespace MES.Service.service;

/// <summary>The barcodes the ERP prints for its delivery notes.</summary>
public class MesDeliveryNoteBarcodeManager : Repository<MesDeliveryNoteBarcode>
{
    private readonly MesDeliveryNoteManager notes = new();

    /// <summary>Inserts or updates the barcode of its note; a barcode of a note MES does not hold is not saved.</summary>
    public ReturnBarcode Save(PrintBarcode barcode)
    {
        var answer = new ReturnBarcode { BillNo = barcode.BillNo, Barcode = barcode.Barcode };
        if (!notes.IsAny(it => it.BillNo == barcode.BillNo))
        {
            answer.Message = "送货单不存在: " + barcode.BillNo;
            return answer;
        }
        var row = GetFirst(it => it.BillNo == barcode.BillNo && it.Barcode == barcode.Barcode) ?? new MesDeliveryNoteBarcode();
        row.BillNo = barcode.BillNo;
        row.Barcode = barcode.Barcode;
        row.ItemNo = barcode.ItemNo;
        row.Qty = barcode.Qty;
        answer.Success = row.Id == 0 ? Insert(row) : Update(row);
        return answer;
    }

    public List<ReturnBarcode> SaveList(List<PrintBarcode> barcodes)
    {
        List<ReturnBarcode> answers = null;
        UseTran(() => answers = barcodes.Select(Save).ToList());
        return answers;
    }

    /// <summary>Removes the barcode of the note; false where none matched.</summary>
    public bool DeleteBarcode(ErpBarcode barcode) => Delete(it => it.BillNo == barcode.BillNo && it.Barcode == barcode.Barcode);

    /// <summary>Removes the barcodes; false where none of them matched.</summary>
    public bool DeleteBarcodeList(List<ErpBarcode> barcodes)
    {
        var any = false;
        UseTran(() => barcodes.ForEach(it => any = DeleteBarcode(it) || any));
        return any;
    }
}
