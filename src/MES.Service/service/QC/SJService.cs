using System.Net;
using MES.Service.Dto.service;
using MES.Service.Modes;
using MES.Service.util;

namespace MES.Service.service.QC;

/// <summary>
/// First-article inspection (首检, SJ): bills (gid), the items to check on them (pid), the results of each item (id),
/// the work orders linked to a bill; and the product files on the FTP server, which XJ fetches through it too.
/// </summary>
public class SJService : QcBillService<QsItemIpiReq>
{
    private readonly Repository<QsItemIpiItem> items = new();
    private readonly Repository<QsItemIpiItemDetail> details = new();
    private readonly Repository<QsItemIpiWorkno> worknos = new();

    public string getMaxBillNo() => BillNumbers.Next("SJ", AsQueryable().Select(b => b.ReleaseNo));

    /// <summary>The bills that match the filter, newest first.</summary>
    public List<QsItemIpiReq> getPage(SJPageResult query) => Page(AsQueryable(), query);

    /// <summary>The items to check for an item number, from its standard; not saved until SaveItem.</summary>
    public List<QsItemIpiItem> SetQSItems(string itemNo, decimal? workQty) =>
        new Repository<MesQaStandard>().GetList(s => s.ItemNo == itemNo).Select(s => new QsItemIpiItem
            { CheckItem = s.CheckItem, Standard = s.Standard, SampleQty = s.SampleCount(workQty) }).ToList();

    public Womdaa getWrokNoDatile(string daa001) => new Repository<Womdaa>().GetFirst(w => w.Daa001 == daa001);

    /// <summary>The items of bill <paramref name="pid"/>; only item <paramref name="id"/> unless it is 0.</summary>
    public List<QsItemIpiItem> getQSItems(decimal pid, decimal id) => items.GetList(i => i.Gid == pid && (id == 0 || i.Id == id));

    public List<QsItemIpiWorkno> getQSWorkno(decimal pid) => worknos.GetList(w => w.Gid == pid);

    /// <summary>Records a result; answers its id.</summary>
    public int SetQSItemDetail(QsItemIpiItemDetail detail) => details.InsertReturnIdentity(detail);

    /// <summary>The results of item <paramref name="pid"/> of bill <paramref name="gid"/>.</summary>
    public List<QsItemIpiItemDetail> getQSItemDetail(decimal pid, decimal gid) => details.GetList(d => d.Pid == pid && d.Gid == gid);

    /// <summary>Changes the judgement, finding and inspector of a result; answers the rows changed.</summary>
    public int UpdateQSItemDetail(QsItemIpiItemDetail detail) =>
        Change(details, detail.Id, d => { d.Fstand = detail.Fstand; d.FcheckResu = detail.FcheckResu; d.UpdateBy = detail.UpdateBy; });

    /// <summary>Adds the bill (Gid 0 or unknown) or changes its header; answers its gid.</summary>
    public decimal Save(QsItem item)
    {
        var bill = GetById(item.Gid) ?? new QsItemIpiReq { CreateDate = DateTime.Now };
        bill.ReleaseNo = item.ReleaseNo;
        bill.ItemNo = item.ItemNo;
        bill.Quantity = item.Quantity;
        bill.State = item.State;
        bill.Remarks = item.Remarks;
        bill.CreateBy = item.CreateBy;
        if (bill.Id == 0) bill.Id = InsertReturnIdentity(bill);
        else Update(bill);
        return bill.Id;
    }

    /// <summary>Saves the bill and its items (new ones added, known ones changed) in one transaction; answers its gid.</summary>
    public decimal SaveItem(QsItem item)
    {
        decimal gid = 0;
        UseTran(() =>
        {
            gid = Save(item);
            foreach (var line in item.Items ?? [])
            {
                line.Gid = gid;
                if (line.Id == 0) items.Insert(line);
                else items.Update(line);
            }
        });
        return gid;
    }

    /// <summary>Links the work orders to their bills in one transaction; answers the links made.</summary>
    public List<QsItemIpiWorkno> SaveWorkNo(List<QsItemIpiWorkno> links)
    {
        UseTran(() => links.ForEach(l => l.Id = worknos.InsertReturnIdentity(l)));
        return links;
    }

    public int saveRemarksGid(QsItem item) => Change(this, item.Gid, b => b.Remarks = item.Remarks);

    public int saveRemarksPid(QsItem item) => Change(items, item.Pid, i => i.Remarks = item.Remarks);

    public int saveRemarksById(QsItem item) => Change(details, item.Id, d => d.Remarks = item.Remarks);

    /// <summary>Deletes the bill with its items, results and work-order links in one transaction; false when there was none.</summary>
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

    /// <summary>The names of the files in folder <paramref name="dir"/> of the FTP server <paramref name="host"/>.</summary>
    public List<string> GetFtpFileList(string host, string user, string pass, string dir)
    {
        using var response = Ftp(host + "/" + dir + "/", WebRequestMethods.Ftp.ListDirectory, user, pass);
        using var reader = new StreamReader(response.GetResponseStream());
        return reader.ReadToEnd().Split(['\r', '\n'], StringSplitOptions.RemoveEmptyEntries).ToList();
    }

    /// <summary>The bytes of the file at <paramref name="path"/> on the FTP server <paramref name="host"/>.</summary>
    public byte[] DownloadFtpFile(string host, string user, string pass, string path)
    {
        using var response = Ftp(host + "/" + path, WebRequestMethods.Ftp.DownloadFile, user, pass);
        using var bytes = new MemoryStream();
        response.GetResponseStream().CopyTo(bytes);
        return bytes.ToArray();
    }

    private static FtpWebResponse Ftp(string uri, string method, string user, string pass)
    {
#pragma warning disable SYSLIB0014 // the framework's own FTP client, obsolete but working
        var request = (FtpWebRequest)WebRequest.Create(uri);
#pragma warning restore SYSLIB0014
        request.Method = method;
        request.Credentials = new NetworkCredential(user, pass);
        return (FtpWebResponse)request.GetResponse();
    }
}
