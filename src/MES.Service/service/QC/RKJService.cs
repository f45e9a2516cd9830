using MES.Service.Dto.service;
using MES.Service.Modes;
using MES.Service.util;
using Newtonsoft.Json;

namespace MES.Service.service.QC;

/// <summary>
/// Warehouse-entry inspection (入库检, RKJ): bills (gid) of a work order on a line, the items to check on them (pid),
/// the results of each item on each sampled SN (id); submitting judges the bill from its SNs and reports it to the ERP.
/// </summary>
public class RKJService : QcBillService<QsItemOqcReq>
{
    public const string Pass = "合格", Concession = "让步", Fail = "不合格";

    private readonly Repository<QsItemOqcItem> items = new();
    private readonly Repository<QsItemOqcItemDetail> details = new();

    public string getMaxBillNo() => BillNumbers.Next("RKJ", AsQueryable().Select(b => b.ReleaseNo));

    public List<MesLine> getLineNo() => new Repository<MesLine>().GetList();

    /// <summary>The work orders that run on the line.</summary>
    public List<Womdaa> GetDaa001s(string lineNo) => new Repository<Womdaa>().GetList(w => w.Daa020 == lineNo);

    /// <summary>The items to check for an item number, from its standard, with the samples for the lot quantity; not saved until saveItem.</summary>
    public List<QsItemOqcItem> SetItems(string itemNo, decimal quantity) =>
        new Repository<MesQaStandard>().GetList(s => s.ItemNo == itemNo).Select(s => new QsItemOqcItem
            { CheckItem = s.CheckItem, Standard = s.Standard, SampleQty = s.SampleCount(quantity) }).ToList();

    /// <summary>Adds the bill (Gid 0 or unknown) or changes its header; answers its gid.</summary>
    public decimal save(RKJDto dto)
    {
        var bill = GetById(dto.Gid) ?? new QsItemOqcReq { CreateDate = DateTime.Now };
        bill.ReleaseNo = dto.ReleaseNo;
        bill.LineNo = dto.LineNo;
        bill.Daa001 = dto.Daa001;
        bill.ItemNo = dto.ItemNo;
        bill.Quantity = dto.Quantity;
        bill.State = dto.State;
        bill.Remarks = dto.Remarks;
        bill.CreateBy = dto.CreateBy;
        if (bill.Id == 0) bill.Id = InsertReturnIdentity(bill);
        else Update(bill);
        return bill.Id;
    }

    /// <summary>Saves the bill with its conclusion (State) and its items in one transaction; answers its gid.</summary>
    public decimal saveItem(RKJDto dto)
    {
        decimal gid = 0;
        UseTran(() =>
        {
            gid = save(dto);
            foreach (var line in dto.Items ?? [])
            {
                line.Gid = gid;
                if (line.Id == 0) items.Insert(line);
                else items.Update(line);
            }
        });
        return gid;
    }

    /// <summary>The bills that match the filter, newest first.</summary>
    public List<QsItemOqcReq> getPage(XJPageResult query) => Page(AsQueryable(), query);

    /// <summary>The items of bill <paramref name="pid"/> (only item <paramref name="id"/> unless it is 0) and the SNs checked on them, each with its judgement.</summary>
    public object GetItems(decimal pid, decimal id)
    {
        var list = items.GetList(i => i.Gid == pid && (id == 0 || i.Id == id));
        var ids = list.Select(i => i.Id).ToList();
        var sns = details.GetList(d => d.Gid == pid && ids.Contains(d.Pid)).GroupBy(d => d.Sn)
            .Select(g => new { sn = g.Key, fstand = Judge(g) }).ToList();
        return new { items = list, sns };
    }

    /// <summary>The bill with its items and results; null when there is none.</summary>
    public RKJDto getXjDetail02ById(decimal id)
    {
        var bill = GetById(id);
        return bill == null ? null : new RKJDto
        {
            Gid = bill.Id, ReleaseNo = bill.ReleaseNo, LineNo = bill.LineNo, Daa001 = bill.Daa001, ItemNo = bill.ItemNo,
            Quantity = bill.Quantity, State = bill.State, Remarks = bill.Remarks, DiceContainerNo = bill.DiceContainerNo,
            CreateBy = bill.CreateBy, Items = items.GetList(i => i.Gid == id), Details = details.GetList(d => d.Gid == id)
        };
    }

    /// <summary>Records a result; answers its id.</summary>
    public int SetQSItemDetail(QsItemOqcItemDetail detail) => details.InsertReturnIdentity(detail);

    /// <summary>Changes the judgement, finding and inspector of a result; answers the rows changed.</summary>
    public int UpdateQSItemDetail(QsItemOqcItemDetail detail) =>
        Change(details, detail.Id, d => { d.Fstand = detail.Fstand; d.FcheckResu = detail.FcheckResu; d.UpdateBy = detail.UpdateBy; });

    /// <summary>The bill's remark and row-box number (DICECONTAINERNO).</summary>
    public int saveRemarksGid(RKJDto dto) => Change(this, dto.Gid, b => { b.Remarks = dto.Remarks; b.DiceContainerNo = dto.DiceContainerNo; });

    public int saveRemarksPid(RKJDto dto) => Change(items, dto.Pid, i => i.Remarks = dto.Remarks);

    public int saveRemarksById(RKJDto dto) => Change(details, dto.Id, d => d.Remarks = dto.Remarks);

    /// <summary>Deletes the bill with its items and results in one transaction; false when there was none.</summary>
    public bool removeXJ(decimal id)
    {
        var removed = false;
        UseTran(() =>
        {
            details.Delete(d => d.Gid == id);
            items.Delete(i => i.Gid == id);
            removed = Delete(b => b.Id == id);
        });
        return removed;
    }

    /// <summary>
    /// Judges the bill from the results of its SNs (any fail: fail; else any concession: concession; else pass),
    /// records it with who submitted it, and leaves the report for the ERP in the message log, in one transaction;
    /// answers the judgement. An unknown bill throws.
    /// </summary>
    public string SubmitRKJResult(decimal gid, string userNo)
    {
        var bill = GetById(gid) ?? throw new Exception("入库检单不存在: " + gid);
        bill.State = Judge(details.GetList(d => d.Gid == gid));
        bill.SubmitBy = userNo;
        bill.SubmitDate = DateTime.Now;
        UseTran(() =>
        {
            Update(bill);
            new MessageCenterManager().save(new MessageCenter
            {
                TableName = "QS_ITEM_OQC_REQ", Url = AppSettings.Get("ErpUrl") + "RKJ", Method = "POST", CreateBy = userNo,
                Data = JsonConvert.SerializeObject(new { bill.ReleaseNo, bill.Daa001, bill.ItemNo, bill.Quantity, Result = bill.State, userNo, bill.SubmitDate }),
                Status = 1, Result = 0, DealWith = 0
            });
        });
        return bill.State;
    }

    /// <summary>The worst judgement of the results: fail, concession, else pass.</summary>
    private static string Judge(IEnumerable<QsItemOqcItemDetail> results) =>
        results.Any(r => r.Fstand == Fail) ? Fail : results.Any(r => r.Fstand == Concession) ? Concession : Pass;
}
