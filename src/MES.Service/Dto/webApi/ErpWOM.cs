namespace MES.Service.Dto.webApi;

/// <summary>The ERP's production (work) order, or outsourced order, pushed into WOMCAA.</summary>
public class ErpWOM
{
    public ErpCaa ErpCaa { get; set; }
}

/// <summary>The order's header.</summary>
public class ErpCaa
{
    public string FBillTypeID { get; set; }
    public string FBillNo { get; set; }
    public string FSrcBillType { get; set; }
}
