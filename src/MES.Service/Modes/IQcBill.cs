namespace MES.Service.Modes;

/// <summary>What the list of every kind of QC bill filters on: its gid, number, state and when it was made.</summary>
public interface IQcBill
{
    decimal Id { get; }
    string ReleaseNo { get; }
    string State { get; }
    DateTime? CreateDate { get; }
}
