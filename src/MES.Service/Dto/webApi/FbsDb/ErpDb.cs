namespace MES.Service.Dto.webApi.FbsDb;

/// <summary>The ERP's Dbcka document, by its bill number.</summary>
public class ErpDb
{
    public string FBillNo { get; set; }
}
