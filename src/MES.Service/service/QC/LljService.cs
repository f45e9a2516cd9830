using MES.Service.Dto.service;
using MES.Service.Modes;

namespace MES.Service.service.QC;

/// <summary>
/// Incoming inspection (来料检, Llj) of a release (the inspection request's ReleaseNo): its bill, the items to check
/// (pid), their results (id) and the final conclusion, which the release's requests take as their QC state.
/// </summary>
public class LljService : QcBillService<LtsLlj>
{
    private readonly Repository<MesQaItemsDetect02> items = new();
    private readonly Repository<MesQaItemsDetectDetail12> details = new();

    /// <summary>The page of bills that match the filter, newest first, and how many match.</summary>
    public (List<LtsLlj>, int) GetPage(XJPageResult query)
    {
        var all = Page(AsQueryable(), new SJPageResult { ReleaseNo = query.ReleaseNo, State = query.State, Date = query.Date });
        return (all.Skip(query.StartIndex).Take(query.Limit > 0 ? query.Limit : all.Count).ToList(), all.Count);
    }

    /// <summary>The items to check on the release, from the standard of the item number with the samples for the lot quantity; not saved until saveItem.</summary>
    public List<MesQaItemsDetect02> SetItems(string itemNo, decimal quantity, string releaseNo) =>
        new Repository<MesQaStandard>().GetList(s => s.ItemNo == itemNo).Select(s => new MesQaItemsDetect02
            { ReleaseNo = releaseNo, CheckItem = s.CheckItem, Standard = s.Standard, SampleQty = s.SampleCount(quantity) }).ToList();

    /// <summary>Adds the release's bill or changes its header, and saves its items, in one transaction; answers its gid.</summary>
    public decimal saveItem(LLJDto dto)
    {
        var bill = GetFirst(b => b.ReleaseNo == dto.ReleaseNo) ?? new LtsLlj { ReleaseNo = dto.ReleaseNo, CreateDate = DateTime.Now };
        bill.ItemNo = dto.ItemNo;
        bill.Quantity = dto.Quantity;
        bill.Remarks = dto.Remarks;
        bill.CreateBy = dto.CreateBy;
        UseTran(() =>
        {
            if (bill.Id == 0) bill.Id = InsertReturnIdentity(bill);
            else Update(bill);
            foreach (var line in dto.Items ?? [])
            {
                line.ReleaseNo = bill.ReleaseNo;
                if (line.Id == 0) items.Insert(line);
                else items.Update(line);
            }
        });
        return bill.Id;
    }

    /// <summary>The items of the release; only item <paramref name="id"/> unless it is 0.</summary>
    public List<MesQaItemsDetect02> GetItems(string releaseNo, decimal id) => items.GetList(i => i.ReleaseNo == releaseNo && (id == 0 || i.Id == id));

    /// <summary>The results of item <paramref name="id"/>.</summary>
    public List<MesQaItemsDetectDetail12> getXjDetail02ById(decimal id) => details.GetList(d => d.Pid == id);

    /// <summary>Records a result; answers its id.</summary>
    public int SetQSItemDetail(MesQaItemsDetectDetail12 detail) => details.InsertReturnIdentity(detail);

    /// <summary>Changes the judgement, finding and inspector of a result; answers the rows changed.</summary>
    public int UpdateQSItemDetail(MesQaItemsDetectDetail12 detail) =>
        Change(details, detail.Id, d => { d.Fstand = detail.Fstand; d.FcheckResu = detail.FcheckResu; d.UpdateBy = detail.UpdateBy; });

    public int saveRemarksGid(LLJDto dto) => Change(this, dto.Gid, b => b.Remarks = dto.Remarks);

    public int saveRemarksPid(LLJDto dto) => Change(items, dto.Pid, i => i.Remarks = dto.Remarks);

    /// <summary>Deletes the release's bill with its items and results in one transaction; false when there was none (or no release named).</summary>
    public bool removeXJ(string releaseNo)
    {
        var removed = false;
        UseTran(() =>
        {
            details.Delete(d => d.ReleaseNo == releaseNo);
            items.Delete(i => i.ReleaseNo == releaseNo);
            removed = Delete(b => b.ReleaseNo == releaseNo);
        });
        return removed;
    }

    /// <summary>
    /// Gives the release's bill its final conclusion, and the release's inspection requests their QC state, in one
    /// transaction; answers the conclusion. An unknown release throws.
    /// </summary>
    public string IqcQaSubmit(LLJDto dto)
    {
        var bill = GetFirst(b => b.ReleaseNo == dto.ReleaseNo) ?? throw new Exception("来料检单不存在: " + dto.ReleaseNo);
        bill.State = dto.FcheckResu;
        bill.UpdateBy = dto.UpdateBy;
        var requests = new Repository<MesQaItemsDetect01>();
        UseTran(() =>
        {
            Update(bill);
            foreach (var request in requests.GetList(r => r.ReleaseNo == bill.ReleaseNo))
            {
                request.FcheckResu = bill.State;
                requests.Update(request);
            }
        });
        return bill.State;
    }
}
