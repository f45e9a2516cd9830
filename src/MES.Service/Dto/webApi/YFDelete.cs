namespace MES.Service.Dto.webApi;

/// <summary>The ERP's withdrawal of a document: its bill type and number.</summary>
public class YFDelete
{
    public string FBillTypeID { get; set; }
    public string FBillNo { get; set; }
}
