<%@ WebService Language="C#" Class="NbsCoreService" %>
// Stand-in for the National Bank's CoreService, for the operation that the generated client
// (rs/nbs/wsOsnovniSifarnici/CoreService.cs) is tested with: GetBank answers the banks of
// Banke.xml beside this file, filtered by the values the request carries. The AuthenticationHeader
// it is sent is accepted as it comes.
using System;
using System.Data;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

[XmlRoot(Namespace = "http://communicationoffice.nbs.rs")]
public class AuthenticationHeader : SoapHeader
{
    [XmlAnyElement]
    public System.Xml.XmlElement[] Values;
}

[WebService(Namespace = "http://communicationoffice.nbs.rs")]
public class NbsCoreService : WebService
{
    public AuthenticationHeader AuthenticationHeaderValue;

    [WebMethod]
    [SoapHeader("AuthenticationHeaderValue", Required = false)]
    public DataSet GetBank(Guid? bankID, int? bankCode, int? nationalIdentificationNumber, string taxIdentificationNumber, string date)
    {
        DataSet banks = new DataSet();
        banks.ReadXml(Server.MapPath("Banke.xml"), XmlReadMode.InferSchema);
        DataTable table = banks.Tables[0];
        for (int i = table.Rows.Count - 1; i >= 0; i--)
        {
            DataRow row = table.Rows[i];
            DateTime day;
            bool keep = (bankID == null || row["BankID"].ToString() == bankID.ToString())
                && (bankCode == null || row["BankCode"].ToString() == bankCode.ToString())
                && (nationalIdentificationNumber == null || row["NationalIdentificationNumber"].ToString() == nationalIdentificationNumber.ToString())
                && (string.IsNullOrEmpty(taxIdentificationNumber) || row["TaxIdentificationNumber"].ToString() == taxIdentificationNumber)
                && (!DateTime.TryParse(date, out day) || (DateTime.Parse(row["ValidFrom"].ToString()) <= day
                    && (row["ValidTo"].ToString() == "" || DateTime.Parse(row["ValidTo"].ToString()) >= day)));
            if (!keep) row.Delete();
        }
        banks.AcceptChanges();
        return banks;
    }
}
