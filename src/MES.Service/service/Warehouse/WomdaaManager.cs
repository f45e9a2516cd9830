using System.Data;
using MES.Service.Dto.service;
using MES.Service.Modes;

namespace MES.Service.service.Warehouse;

/// <summary>Work orders (womdaa) and packing: barcodes into middle boxes, boxes onto pallets, a pallet's packing (ASN) info.</summary>
public class WomdaaManager : Repository<Womdaa>
{
    private readonly Repository<MesMiddleBox> boxes = new();
    private readonly Repository<MesPalletBinding> pallets = new();
    private readonly Repository<AsnInfo> asns = new();

    /// <summary>The item numbers of the work orders on the line (MesLine.Id), one row each (column ItemNo); loginId is who asks.</summary>
    public DataTable GetTickeInfo(int lineId, string loginId) => Context.Ado.GetDataTable(
        "SELECT DISTINCT w.Daa002 AS ItemNo FROM womdaa w JOIN MES_LINE l ON l.FNumber = w.Daa020 WHERE l.Id = @lineId ORDER BY w.Daa002",
        new { lineId });

    /// <summary>Adds the pallet's packing info, or updates it where the pallet has some.</summary>
    public bool AddAsnInfo(AsnInfo asnInfo)
    {
        asnInfo.Id = asns.GetFirst(a => a.PalletCode == asnInfo.PalletCode)?.Id ?? 0;
        return asnInfo.Id == 0 ? asns.Insert(asnInfo) : asns.Update(asnInfo);
    }

    /// <summary>Binds the barcode to the middle box: ["true", box] or ["false", why] when the barcode is in a box already.</summary>
    public string[] SetMediumBoxCode(MesMiddleBox box)
    {
        var bound = boxes.GetFirst(b => b.Barcode == box.Barcode);
        if (bound != null) return ["false", $"条码已在中箱 {bound.BoxCode}: {box.Barcode}"];
        boxes.Insert(box);
        return ["true", box.BoxCode];
    }

    /// <summary>Stacks the middle box on the pallet: ["true", pallet] or ["false", why] when the box holds nothing or is on a pallet already.</summary>
    public string[] SetStackCode(MesPalletBinding binding)
    {
        if (!boxes.IsAny(b => b.BoxCode == binding.BoxCode)) return ["false", "中箱不存在: " + binding.BoxCode];
        var stacked = pallets.GetFirst(p => p.BoxCode == binding.BoxCode);
        if (stacked != null) return ["false", $"中箱已在栈板 {stacked.PalletCode}: {binding.BoxCode}"];
        pallets.Insert(binding);
        return ["true", binding.PalletCode];
    }

    /// <summary>Splits the pallet again: its boxes come off it and its packing info goes; false where it had neither.</summary>
    public bool ProcessSn(UnbindAsnInfoDto dto)
    {
        var found = false;
        UseTran(() => found = pallets.Delete(p => p.PalletCode == dto.PalletCode) | asns.Delete(a => a.PalletCode == dto.PalletCode));
        return found;
    }
}
