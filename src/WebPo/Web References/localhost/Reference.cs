// Proxy of the web reference to BizTalk's published web service, as the web reference generates it,
// with only the members WebPo calls. Its URL comes from web.config.
using System.Configuration;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace localhost
{
    [WebServiceBinding(Namespace = "http://tempuri.org/")]
    public class BizTalkToAndFromSAP_ModifyAddress_WSReceiveandResponseAddressDetails : SoapHttpClientProtocol
    {
        public BizTalkToAndFromSAP_ModifyAddress_WSReceiveandResponseAddressDetails()
        {
            // The address is read from appSettings under the full class name. Without that key,
            // Url stays null and the call cannot be sent.
            this.Url = ConfigurationManager.AppSettings["localhost.BizTalkToAndFromSAP_ModifyAddress_WSReceiveandResponseAddressDetails"];
        }

        [SoapDocumentMethod("http://tempuri.org/Operation_1")]
        public Response Operation_1(Address part)
        {
            // Invoke returns the response values as an array. Element 0 holds the Response.
            return (Response)this.Invoke("Operation_1", new object[] { part })[0];
        }
    }

    public class Address
    {
        public string SalesDocument;
        public AddressOrderHeader OrderHeader;
        public AddressPartners Partners;
    }

    public class AddressOrderHeader
    {
        public string PurchaseNo;
    }

    public class AddressPartners
    {
        public string OldPartnerNo, NewPartnerNo, Title, Name, Street, Country, PostalCode, City, Telephone;
    }

    public class Response
    {
        public string Status;
    }
}
