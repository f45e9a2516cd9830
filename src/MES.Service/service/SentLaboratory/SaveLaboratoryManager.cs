using MES.Service.Modes.SentLaboratory;

namespace MES.Service.service.SentLaboratory;

/// <summary>The laboratory submissions (MES_QMS_SAMPLE_CHECK), one row per item sent, by submission number.</summary>
public class SaveLaboratoryManager : Repository<MesQmsSampleCheck>
{
    public List<MesQmsSampleCheck> GetListAll(string releaseNo) => GetList(it => it.ReleaseNo == releaseNo);

    /// <summary>Saves the submission: its lines replace those stored under its number.</summary>
    public bool Save(GetLaboratoryDetails details) => UseTran(() =>
    {
        Delete(it => it.ReleaseNo == details.ReleaseNo);
        foreach (var line in details.Items)
        {
            line.ReleaseNo = details.ReleaseNo;
            Insert(line);
        }
    });

    /// <summary>Deletes the submission with that number (JYDH).</summary>
    public bool DeleteLaboratory(string jydh) => Delete(it => it.ReleaseNo == jydh);
}
