namespace MES.Service.Dto.service;

/// <summary>A login on a production line's terminal: the line (MesLine.Id) and who logs in.</summary>
public class CCLoginDto
{
    public int LineId { get; set; }
    public string LoginId { get; set; }
}
