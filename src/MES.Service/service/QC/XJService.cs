using MES.Service.Dto.service;
using MES.Service.Modes;
using MES.Service.util;

namespace MES.Service.service.QC;

/// <summary>
/// Patrol inspection (巡检, XJ): bills (gid) on a production line, the items to check on them (pid), the product
/// details found for each item (id), the work orders linked to a bill; and the lookups of the bill form.
/// </summary>
public class XJService : QcBillService<QsQaItemXj>
{
    private readonly Repository<QsQaItemXj01> items = new();
    private readonly Repository<QsQaItemXj02> details = new();
    private readonly Repository<QsQaItemXjWorkno> worknos = new();
    private readonly Repository<Womdaa> workOrders = new();

    public string getMaxReleaseNo() => BillNumbers.Next("XJ", AsQueryable().Select(b => b.ReleaseNo));

    public List<MesLine> getLineAll() => new Repository<MesLine>().GetList();

    /// <summary>The work orders of the item on line <paramref name="daa020"/>, which give the product model.</summary>
    public List<Womdaa> getDaa001(string daa020, string item) => workOrders.GetList(w => w.Daa020 == daa020 && w.Daa002 == item);

    /// <summary>The items the work orders on the line make (its kanban); none for a line without work orders.</summary>
    public List<MesItems> getBoardItem(string lineNo)
    {
        var made = workOrders.AsQueryable().Where(w => w.Daa020 == lineNo).Select(w => w.Daa002).ToList();
        return new Repository<MesItems>().GetList(i => made.Contains(i.ItemNo));
    }

    /// <summary>The work orders of a product item number.</summary>
    public List<Womdaa> getItem(string itemNo) => workOrders.GetList(w => w.Daa002 == itemNo);

    /// <summary>The items to check for an item number, from its standard; not saved until saveItem.</summary>
    public List<QsQaItemXj01> setJYItem(string itemNo, decimal? workQty) =>
        new Repository<MesQaStandard>().GetList(s => s.ItemNo == itemNo).Select(s => new QsQaItemXj01
            { CheckItem = s.CheckItem, Standard = s.Standard, SampleQty = s.SampleCount(workQty) }).ToList();

    /// <summary>Adds the bill (Gid 0 or unknown) or changes its header; answers the bills saved.</summary>
    public int save(XJDto dto)
    {
        SaveBill(dto);
        return 1;
    }

    /// <summary>Saves the bill and its items (new ones added, known ones changed) in one transaction; answers the rows saved.</summary>
    public int saveItem(XJDto dto)
    {
        UseTran(() =>
        {
            var gid = SaveBill(dto);
            foreach (var line in dto.Items ?? [])
            {
                line.Gid = gid;
                if (line.Id == 0) items.Insert(line);
                else items.Update(line);
            }
        });
        return 1 + (dto.Items?.Count ?? 0);
    }

    private decimal SaveBill(XJDto dto)
    {
        var bill = GetById(dto.Gid) ?? new QsQaItemXj { CreateDate = DateTime.Now };
        bill.ReleaseNo = dto.ReleaseNo;
        bill.LineNo = dto.LineNo;
        bill.ItemNo = dto.ItemNo;
        bill.Quantity = dto.Quantity;
        bill.State = dto.State;
        bill.Remarks = dto.Remarks;
        bill.CreateBy = dto.CreateBy;
        if (bill.Id == 0) bill.Id = InsertReturnIdentity(bill);
        else Update(bill);
        return bill.Id;
    }

    /// <summary>The bills that match the filter, newest first.</summary>
    public List<XJPageResult> getPage(XJPageResult query) =>
        Page(AsQueryable(), query).Select(b => new XJPageResult
        {
            Id = b.Id, ReleaseNo = b.ReleaseNo, LineNo = b.LineNo, ItemNo = b.ItemNo, Quantity = b.Quantity,
            State = b.State, Remarks = b.Remarks, CreateBy = b.CreateBy, CreateDate = b.CreateDate
        }).ToList();

    /// <summary>The items of bill <paramref name="pid"/>; only item <paramref name="id"/> unless it is 0.</summary>
    public List<QsQaItemXj01> getJYItem(decimal pid, decimal id) => items.GetList(i => i.Gid == pid && (id == 0 || i.Id == id));

    /// <summary>The product detail with that id; null when there is none.</summary>
    public XJDto getXjDetail02ById(decimal id) => details.AsQueryable().Where(d => d.Id == id).Select(d => new XJDto
        { Id = d.Id, Pid = d.Pid, Gid = d.Gid, Fstand = d.Fstand, FcheckResu = d.FcheckResu, Remarks = d.Remarks, UpdateBy = d.UpdateBy })
        .FirstOrDefault();

    /// <summary>Adds a product detail; answers its id.</summary>
    public int SetQSItemDetail(QsQaItemXj02 detail) => details.InsertReturnIdentity(detail);

    /// <summary>Changes the judgement, finding and inspector of a product detail; answers the rows changed.</summary>
    public int UpdateQSItemDetail(QsQaItemXj02 detail) =>
        Change(details, detail.Id, d => { d.Fstand = detail.Fstand; d.FcheckResu = detail.FcheckResu; d.UpdateBy = detail.UpdateBy; });

    public List<QsQaItemXjWorkno> getQSWorkno(decimal pid) => worknos.GetList(w => w.Gid == pid);

    /// <summary>Links the work orders to their bills in one transaction; answers those work orders.</summary>
    public List<Womdaa> SaveWorkNo(List<QsQaItemXjWorkno> links)
    {
        UseTran(() => links.ForEach(l => l.Id = worknos.InsertReturnIdentity(l)));
        var numbers = links.Select(l => l.Daa001).ToList();
        return workOrders.GetList(w => numbers.Contains(w.Daa001));
    }

    public int saveRemarksGid(XJDto dto) => Change(this, dto.Gid, b => b.Remarks = dto.Remarks);

    public int saveRemarksPid(XJDto dto) => Change(items, dto.Pid, i => i.Remarks = dto.Remarks);

    public int saveRemarksById(XJDto dto) => Change(details, dto.Id, d => d.Remarks = dto.Remarks);

    /// <summary>Deletes the bill with its items, product details and work-order links in one transaction; false when there was none.</summary>
    public bool removeXJ(decimal id)
    {
        var removed = false;
        UseTran(() =>
        {
            details.Delete(d => d.Gid == id);
            items.Delete(i => i.Gid == id);
            worknos.Delete(w => w.Gid == id);
            removed = Delete(b => b.Id == id);
        });
        return removed;
    }
}
