<%@ WebService Language="C#" Class="ModifyAddress" %>
// Stand-in for BizTalk's orchestration published as a web service: Operation_1 answers with a status made from the request.
using System.Web.Services;

public class ModifyAddress : WebService
{
    [WebMethod]
    public Response Operation_1(Address part)
    {
        AddressPartners p = part.Partners;
        Response response = new Response();
        response.Status = "Sales document " + part.SalesDocument + ": partner " + p.NewPartnerNo + " ships to " + p.Title + " " + p.Name + ", " + p.Street + ", " + p.PostalCode + " " + p.City + ", " + p.Country;
        return response;
    }
}

public class Address
{
    public string SalesDocument;
    public AddressPartners Partners;
}

public class AddressPartners
{
    public string NewPartnerNo, Title, Name, Street, Country, PostalCode, City;
}

public class Response
{
    public string Status;
}
