using MES.Service.Dto.service;
using MES.Service.Modes;
using MES.Service.util;

namespace MES.Service.service.QC;

/// <summary>
/// Outgoing inspection (出货检验, OQC): release bills (gid) of finished items, the items to check on them (pid), their
/// results (id), the box numbers checked, the batch remark and the final conclusion.
/// </summary>
public class MesOqcItemsDetect02Manager : Repository<MesOqcItemsDetect02>
{
    private readonly Repository<MesOqcItemsDetectDetail5> items = new();
    private readonly Repository<MesOqcItemsDetectDetail12> details = new();
    private readonly Repository<MesOqcItemBarcode> boxes = new();

    /// <summary>The next release number and the items to check for the finished item, from its standard; not saved until SaveItem.</summary>
    public object SetQSItems(string itemNo) => new
    {
        ReleaseNo = BillNumbers.Next("OQC", AsQueryable().Select(b => b.ReleaseNo)),
        Items = new SJService().SetQSItems(itemNo, null)
    };

    /// <summary>Makes the bill of that number (or finds it) and saves its items (new ones added, known ones changed) in one transaction; answers its gid.</summary>
    public decimal SaveItem(string releaseNo, List<QsItemIpiItem> lines)
    {
        decimal gid = 0;
        UseTran(() =>
        {
            gid = GetFirst(b => b.ReleaseNo == releaseNo)?.Id
                  ?? InsertReturnIdentity(new MesOqcItemsDetect02 { ReleaseNo = releaseNo, CreateDate = DateTime.Now });
            foreach (var line in lines ?? [])
            {
                var item = new MesOqcItemsDetectDetail5
                    { Id = line.Id, Gid = gid, CheckItem = line.CheckItem, Standard = line.Standard, SampleQty = line.SampleQty, Remarks = line.Remarks };
                if (item.Id == 0) items.Insert(item);
                else items.Update(item);
            }
        });
        return gid;
    }

    /// <summary>Records a result; answers its id.</summary>
    public int SetQSItemDetail(MesOqcItemsDetectDetail12 detail) => details.InsertReturnIdentity(detail);

    /// <summary>Changes the judgement, finding and inspector of a result; answers the rows changed.</summary>
    public int UpdateQSItemDetail(MesOqcItemsDetectDetail12 detail) =>
        Change(details, detail.Id, d => { d.Fstand = detail.Fstand; d.FcheckResu = detail.FcheckResu; d.UpdateBy = detail.UpdateBy; });

    /// <summary>The bill with the results recorded on it.</summary>
    public object getXjDetail02ById(decimal id) => new { Bill = GetById(id), Details = details.GetList(d => d.Gid == id) };

    /// <summary>The batch remark of the bill.</summary>
    public int saveRemarksGid(LLJDto dto) => Change(this, dto.Gid, b => b.Remarks = dto.Remarks);

    public int saveRemarksPid(LLJDto dto) => Change(items, dto.Pid, i => i.Remarks = dto.Remarks);

    /// <summary>The final conclusion of the bill, by whom and when; answers the rows changed.</summary>
    public int IqcQaSubmit(LLJDto dto) =>
        Change(this, dto.Gid, b => { b.FcheckResu = dto.FcheckResu; b.FcheckBy = dto.UpdateBy; b.FcheckDate = DateTime.Now; });

    /// <summary>Records the box numbers checked that the bill does not hold yet, in one transaction; answers how many.</summary>
    public int ItemBarCodeSubmit(OQCDto dto)
    {
        var held = boxes.GetList(b => b.Gid == dto.Gid).Select(b => b.BarCode).ToHashSet();
        var added = (dto.BarCodes ?? []).Where(held.Add).ToList();
        UseTran(() => added.ForEach(code => boxes.Insert(new MesOqcItemBarcode { Gid = dto.Gid, BarCode = code, CreateBy = dto.CreateBy, CreateDate = DateTime.Now })));
        return added.Count;
    }

    /// <summary>The items saved on the bill.</summary>
    public List<MesOqcItemsDetectDetail5> GetDetail5(OQCDto dto) => items.GetList(i => i.Gid == dto.Gid);

    /// <summary>The bills that match (part of the number, State the conclusion, the day made), newest first, and how many match.</summary>
    public (List<MesOqcItemsDetect02>, int) GetPage(XJPageResult query)
    {
        var rows = AsQueryable();
        if (!string.IsNullOrEmpty(query.ReleaseNo)) rows = rows.Where(b => b.ReleaseNo.Contains(query.ReleaseNo));
        if (!string.IsNullOrEmpty(query.State)) rows = rows.Where(b => b.FcheckResu == query.State);
        if (query.Date != null)
        {
            DateTime from = query.Date.Value.Date, to = from.AddDays(1);
            rows = rows.Where(b => b.CreateDate >= from && b.CreateDate < to);
        }
        return (Page(rows.OrderByDescending(b => b.Id), query).ToList(), rows.Count());
    }

    /// <summary>The box numbers checked in the bill query.Id, a page of them.</summary>
    public List<MesOqcItemBarcode> GetItemBarCode(XJPageResult query) =>
        Page(boxes.AsQueryable().Where(b => b.Gid == query.Id).OrderBy(b => b.Id), query).ToList();

    private static IQueryable<T> Page<T>(IQueryable<T> rows, XJPageResult query) =>
        query.Limit > 0 ? rows.Skip(query.StartIndex).Take(query.Limit) : rows.Skip(query.StartIndex);
}
