namespace MES.Service.Dto.service;

/// <summary>The pallet to split again.</summary>
public class UnbindAsnInfoDto
{
    public string PalletCode { get; set; }
}
