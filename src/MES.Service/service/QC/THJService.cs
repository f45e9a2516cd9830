using MES.Service.Dto.service;
using MES.Service.Modes;
using MES.Service.util;
using System.Linq.Expressions;
using Newtonsoft.Json;

namespace MES.Service.service.QC;

/// <summary>
/// Returned-goods inspection (退货检验, THJ) over the inspection model: bills (gid) made for the sales return notices
/// the ERP pushed (MES_RETURNWARE), the return lines recorded on them, the items to check (pid) from the item's
/// standard, their results (id), and the submission that judges a bill from its results.
/// </summary>
public class THJService : QcBillService<QsItemThjReq>
{
    private readonly Repository<QsItemThjItem> items = new();
    private readonly Repository<QsItemThjItemDetail> details = new();
    private readonly Repository<QsItemThjReturn> returns = new();

    public string getMaxReleaseNo() => BillNumbers.Next("THJ", AsQueryable().Select(b => b.ReleaseNo));

    /// <summary>The bills that match the filter, newest first.</summary>
    public List<QsItemThjReq> getPage(THJPageResult query) =>
        Page(string.IsNullOrEmpty(query.ReturnNo) ? AsQueryable() : AsQueryable().Where(b => b.ReturnNo.Contains(query.ReturnNo)), query);

    /// <summary>The sales return notices the ERP pushed, newest first.</summary>
    public List<MesReturnware> getReturnOrders() => Context.Queryable<MesReturnware>().OrderByDescending(r => r.Id).ToList();

    /// <summary>The lines of the return notice of that type and number (none when there is no such notice).</summary>
    public List<SalesReturnNoticeDetail> getReturnwareInfo(string returnType, string returnNo) =>
        (from r in Context.Queryable<MesReturnware>().Where(r => r.ReturnType == returnType && r.ReturnNo == returnNo)
         join l in Context.Queryable<SalesReturnNoticeDetail>() on (int?)r.Id equals l.Pid
         orderby l.Id
         select l).ToList();

    /// <summary>The return lines recorded on bill <paramref name="pid"/>.</summary>
    public List<QsItemThjReturn> getReturnDetails(string pid)
    {
        var gid = Convert.ToDecimal(pid);
        return returns.GetList(l => l.Gid == gid);
    }

    /// <summary>Records the return lines (a JSON array, each with its bill's gid) in one transaction: new ones added, known ones changed.</summary>
    public List<QsItemThjReturn> SaveReturnDetails(string returnDetailsJson)
    {
        var lines = JsonConvert.DeserializeObject<List<QsItemThjReturn>>(returnDetailsJson);
        UseTran(() => lines.ForEach(l => { if (l.Id == 0) l.Id = returns.InsertReturnIdentity(l); else returns.Update(l); }));
        return lines;
    }

    /// <summary>
    /// The items to check on bill <paramref name="gid"/>; a bill that has none gets them first from the standard of its
    /// item number, with the samples for its quantity.
    /// </summary>
    public List<QsItemThjItem> setInspectItem(string gid, string updateBy)
    {
        var bill = GetById(Convert.ToDecimal(gid));
        if (bill == null) return [];
        if (!items.IsAny(i => i.Gid == bill.Id))
            UseTran(() => new Repository<MesQaStandard>().GetList(s => s.ItemNo == bill.ItemNo).ForEach(s => items.Insert(new QsItemThjItem
                { Gid = bill.Id, CheckItem = s.CheckItem, Standard = s.Standard, SampleQty = s.SampleCount(bill.Quantity), UpdateBy = updateBy })));
        return getQSItems(bill.Id, 0);
    }

    /// <summary>The items of bill <paramref name="pid"/>; only item <paramref name="id"/> unless it is 0.</summary>
    public List<QsItemThjItem> getQSItems(decimal pid, decimal id) => items.GetList(i => i.Gid == pid && (id == 0 || i.Id == id));

    /// <summary>Adds the bill (Gid 0 or unknown) or changes its header, and saves its items, in one transaction; answers its gid.</summary>
    public decimal saveItem(THJDto dto)
    {
        decimal gid = 0;
        UseTran(() =>
        {
            var bill = GetById(dto.Gid) ?? new QsItemThjReq { CreateDate = DateTime.Now };
            (bill.ReleaseNo, bill.ReturnType, bill.ReturnNo, bill.ItemNo) = (dto.ReleaseNo, dto.ReturnType, dto.ReturnNo, dto.ItemNo);
            (bill.Quantity, bill.State, bill.Remarks, bill.CreateBy) = (dto.Quantity, dto.State, dto.Remarks, dto.CreateBy);
            if (bill.Id == 0) bill.Id = InsertReturnIdentity(bill);
            else Update(bill);
            gid = bill.Id;
            SaveItems(gid, dto.Items ?? []);
        });
        return gid;
    }

    /// <summary>Saves the items (a JSON array) on bill <paramref name="gid"/> in one transaction, marked as changed by <paramref name="userNo"/>; answers them.</summary>
    public List<QsItemThjItem> saveInspectItem(string gid, string itemsJson, string userNo)
    {
        var list = JsonConvert.DeserializeObject<List<QsItemThjItem>>(itemsJson);
        list.ForEach(i => i.UpdateBy = userNo);
        UseTran(() => SaveItems(Convert.ToDecimal(gid), list));
        return list;
    }

    private void SaveItems(decimal gid, List<QsItemThjItem> list) => list.ForEach(i =>
    {
        i.Gid = gid;
        if (i.Id == 0) i.Id = items.InsertReturnIdentity(i);
        else items.Update(i);
    });

    /// <summary>The results of item <paramref name="id"/>.</summary>
    public List<QsItemThjItemDetail> getThjDetail02ById(decimal id) => details.GetList(d => d.Pid == id);

    /// <summary>Records <paramref name="count"/> results (samples) of item <paramref name="pid"/> of bill <paramref name="gid"/> alike; answers the rows written.</summary>
    public int SetQSItemDetail(decimal pid, decimal gid, string fstand, string fcheckResu, string updateBy, int count)
    {
        var written = 0;
        UseTran(() =>
        {
            for (; written < count; written++)
                details.Insert(new QsItemThjItemDetail { Pid = pid, Gid = gid, Fstand = fstand, FcheckResu = fcheckResu, UpdateBy = updateBy });
        });
        return written;
    }

    /// <summary>Changes the judgement, finding and inspector of result <paramref name="id"/> of that item and bill; answers the rows changed.</summary>
    public int UpdateQSItemDetail(decimal id, decimal pid, decimal gid, string fstand, string fcheckResu, string updateBy)
    {
        var row = details.GetFirst(d => d.Id == id && d.Pid == pid && d.Gid == gid);
        if (row == null) return 0;
        (row.Fstand, row.FcheckResu, row.UpdateBy) = (fstand, fcheckResu, updateBy);
        return details.Update(row) ? 1 : 0;
    }

    public int saveRemarksPid(decimal pid, string remarks) => Change(items, pid, i => i.Remarks = remarks);

    public int saveRemarksGid(decimal gid, string remarks) => Change(this, gid, b => b.Remarks = remarks);

    /// <summary>Submits bill <paramref name="gid"/> (see SubmitTHJResultByProcedure); false when it is unknown or already submitted.</summary>
    public bool SubmitTHJResult(decimal gid, string userNo) => Submit(b => b.Id == gid, userNo).success;

    /// <summary>
    /// Submits the bill numbered <paramref name="releaseNo"/> in one transaction (the work of the factory's stored
    /// procedure): its verdict (State) is "不合格" when any of its results is judged "不合格", else "合格", and who
    /// submitted it and when are recorded. Answers false with the reason for an unknown or already submitted bill.
    /// </summary>
    public (bool success, string message) SubmitTHJResultByProcedure(string releaseNo, string userNo) => Submit(b => b.ReleaseNo == releaseNo, userNo);

    private (bool success, string message) Submit(Expression<Func<QsItemThjReq, bool>> which, string userNo)
    {
        (bool, string) answer = default;
        UseTran(() =>
        {
            var bill = GetFirst(which);
            if (bill == null) { answer = (false, "检验单不存在"); return; }
            if (bill.SubmitDate != null) { answer = (false, "检验单已提交"); return; }
            bill.State = details.IsAny(d => d.Gid == bill.Id && d.Fstand == "不合格") ? "不合格" : "合格";
            (bill.SubmitBy, bill.SubmitDate) = (userNo, DateTime.Now);
            Update(bill);
            answer = (true, "提交成功");
        });
        return answer;
    }
}
