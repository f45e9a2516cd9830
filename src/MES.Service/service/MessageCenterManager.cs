using MES.Service.Modes;

namespace MES.Service.service;

public class MessageCenterManager : Repository<MessageCenter>
{
    /// <summary>Logs a row, stamped with its creation time.</summary>
    public bool save(MessageCenter entity)
    {
        entity.CreateDate ??= DateTime.Now;
        return Insert(entity);
    }

    /// <summary>Sets the row back to be dealt with again.</summary>
    public bool ResetUpdate(MessageCenter entity)
    {
        var row = GetById(entity.Id) ?? throw new Exception("消息不存在: " + entity.Id);
        row.Result = 0;
        row.DealWith = 0;
        return Update(row);
    }

    /// <summary>Marks the row as failed, with the posted ResultData.</summary>
    public bool SetError(MessageCenter entity)
    {
        var row = GetById(entity.Id) ?? throw new Exception("消息不存在: " + entity.Id);
        row.Result = 0;
        row.DealWith = 1;
        row.ResultData = entity.ResultData;
        return Update(row);
    }

    /// <summary>The rows that failed (Result 0), filtered by the non-empty fields of the query, newest first.</summary>
    public List<MessageCenter> GetPushFailedPage(MessageCenter query)
    {
        var rows = AsQueryable().Where(it => it.Result == 0);
        if (!string.IsNullOrEmpty(query.TableName)) rows = rows.Where(it => it.TableName.Contains(query.TableName));
        if (!string.IsNullOrEmpty(query.PageName)) rows = rows.Where(it => it.PageName.Contains(query.PageName));
        if (!string.IsNullOrEmpty(query.Title)) rows = rows.Where(it => it.Title.Contains(query.Title));
        if (!string.IsNullOrEmpty(query.Route)) rows = rows.Where(it => it.Route.Contains(query.Route));
        if (!string.IsNullOrEmpty(query.Method)) rows = rows.Where(it => it.Method == query.Method);
        if (!string.IsNullOrEmpty(query.CreateBy)) rows = rows.Where(it => it.CreateBy == query.CreateBy);
        return rows.OrderByDescending(it => it.CreateDate).ThenByDescending(it => it.Id).ToList();
    }
}
