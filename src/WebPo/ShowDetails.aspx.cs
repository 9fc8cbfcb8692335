/*
 * Shows one order's ship-to address for editing and sends the edited data to one of two back ends,
 * chosen by the "AppType" session value. On the first GET with an "ordid" query value, the page
 * reads the order row from the database whose connection string matches AppType and copies its
 * fields into the text boxes. On submit, the same session value picks either a generated
 * web-service proxy call ("BizTalk") or an HTTP POST of hand-built XML to a plain adapter URL
 * ("SAPXI"). Both write their outcome to lblMessage. Any other AppType value, or none, does
 * nothing on submit.
 */
using System;
using System.Data;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Net;
using System.Text;
using System.IO;
using System.Xml;

public partial class ShowDetails : System.Web.UI.Page
{
    protected TextBox txtSalesDocumentNo, txtPurchaseNo, txtOldPartnerNo, txtNewPartnerNo, txtTitle;
    protected TextBox txtName, txtStreet, txtCountry, txtPostalCode, txtCity, txtTelephoneNo;
    protected Label lblMessage;

    /// <summary>
    /// Loads only on the first request and not on postbacks, so edits typed into the boxes are not
    /// overwritten with database values when submit posts back.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack && Request.QueryString["ordid"] != null && Session["AppType"] != null) 
        {
            string strOrderId = Request.QueryString["ordid"].ToString();
            ShowOrderDetails(strOrderId);
        }
    }
    
    /// <summary>
    /// Opens a connection, reads the row whose OrderNo matches, fills the text boxes from its
    /// ship-to columns, then closes the reader and the connection. Nothing here catches, so a
    /// failure while opening or querying propagates out of Page_Load.
    /// </summary>
    private void ShowOrderDetails(string strOrdNo)
    {
        SqlDataReader drOrderDetails = null;
        SqlConnection cnnOrderDetails = null;
        
        cnnOrderDetails = new SqlConnection();

        // The connection string is picked by AppType; a value other than the two known ones leaves
        // it unset before Open.
        if (Session["AppType"] != null)
        {
            if (Session["AppType"].ToString() == "BizTalk")
            {
                cnnOrderDetails.ConnectionString = ConfigurationManager.ConnectionStrings["BizTalkConnectionString"].ConnectionString;
            }
            else if (Session["AppType"].ToString() == "SAPXI")
            {
                cnnOrderDetails.ConnectionString = ConfigurationManager.ConnectionStrings["SAPXIConnectionString"].ConnectionString;
            }
        }
        
        cnnOrderDetails.Open();

        SqlCommand cmdOrderDetails = new SqlCommand();
        cmdOrderDetails.Connection = cnnOrderDetails;
        cmdOrderDetails.CommandText = "SELECT * FROM [Orders] WHERE [OrderNo] = @OrderNo";
        // The order number from the query string is bound as a parameter rather than spliced into
        // the SQL text.
        cmdOrderDetails.Parameters.AddWithValue("@OrderNo", strOrdNo);
        
        drOrderDetails = cmdOrderDetails.ExecuteReader();
        
        // Only the first matching row is used; with no match, every box keeps whatever it held
        // before, including txtPurchaseNo.
        if (drOrderDetails.HasRows) 
        {
            drOrderDetails.Read();
            txtOldPartnerNo.Text = drOrderDetails["CustomerID"].ToString();
            // The purchase number box shows the requested order number itself, not a column value.
            txtPurchaseNo.Text = strOrdNo;
            txtName.Text = drOrderDetails["ShipTo_Name"].ToString();
            txtStreet.Text = drOrderDetails["ShipTo_Str1"].ToString();
            txtCountry.Text = drOrderDetails["ShipTo_Cntry"].ToString();
            txtPostalCode.Text = drOrderDetails["ShipTo_zip"].ToString();
            txtCity.Text = drOrderDetails["ShipTo_City"].ToString();
            txtTelephoneNo.Text = drOrderDetails["ShipTo_Phone"].ToString();
        }
       
        drOrderDetails.Close();
        cnnOrderDetails.Close();
    }

    /// <summary>
    /// Dispatches on the same session value that chose the database in ShowOrderDetails.
    /// </summary>
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        if (Session["AppType"] != null)
        {
            if (Session["AppType"].ToString() == "BizTalk")
            {
                BizTalkUpdate();
            }
            else if (Session["AppType"].ToString() == "SAPXI")
            {
                SAPXIUpdate();
            }
        }
    }

    /// <summary>
    /// Builds the proxy's Address argument from the text boxes, with the purchase number under
    /// OrderHeader and the old and new partner numbers plus address fields under Partners. It then
    /// calls Operation_1 and shows the returned Status; any exception's message replaces the label
    /// text instead.
    /// </summary>
    private void BizTalkUpdate()
    {
        try
        {
            localhost.BizTalkToAndFromSAP_ModifyAddress_WSReceiveandResponseAddressDetails ws = new localhost.BizTalkToAndFromSAP_ModifyAddress_WSReceiveandResponseAddressDetails();
            localhost.Address arguments = new localhost.Address();
            arguments.SalesDocument = txtSalesDocumentNo.Text;
            localhost.AddressOrderHeader OrderHeader = new localhost.AddressOrderHeader();
            OrderHeader.PurchaseNo = txtPurchaseNo.Text;
            arguments.OrderHeader = OrderHeader;

            localhost.AddressPartners Partners = new localhost.AddressPartners();
            Partners.OldPartnerNo = txtOldPartnerNo.Text;
            Partners.NewPartnerNo = txtNewPartnerNo.Text;
            Partners.Title = txtTitle.Text;
            Partners.Name = txtName.Text;
            Partners.Street = txtStreet.Text;
            Partners.Country = txtCountry.Text;
            Partners.PostalCode = txtPostalCode.Text;
            Partners.City = txtCity.Text;
            Partners.Telephone = txtTelephoneNo.Text;
            arguments.Partners = Partners;
            
            localhost.Response wsResponse = ws.Operation_1(arguments);
            lblMessage.Text = wsResponse.Status.ToString();
        }
        catch (Exception exp)
        {
            lblMessage.Text = exp.Message.ToString();
        }
    }

    /// <summary>
    /// Posts the sales document, purchase number and both partner numbers as XML to a URL assembled
    /// from appSettings, then shows the Status element of the XML reply. The name and address boxes
    /// are not part of this payload.
    /// </summary>
    private void SAPXIUpdate()
    {
        try
        {
            // Namespace, interface, service, QOS, user, password and client come from
            // configuration and are appended as stored, without URL encoding, so they must already
            // be valid inside a query string.
            string URL = "http://";
            URL = URL + ConfigurationManager.AppSettings["ServerHost"].ToString() + ":";
            URL = URL + ConfigurationManager.AppSettings["ServerPort"].ToString() + "/sap/xi/adapter_plain?";
            URL = URL + "namespace=" + ConfigurationManager.AppSettings["SenderNamespace"].ToString();
            URL = URL + "&interface=" + ConfigurationManager.AppSettings["SenderInterface"].ToString();
            URL = URL + "&service=" + ConfigurationManager.AppSettings["SenderService"].ToString();
            // party, agency and scheme are sent empty, and the language is fixed to D.
            URL = URL + "&party=";
            URL = URL + "&agency=";
            URL = URL + "&scheme=";
            URL = URL + "&QOS=" + ConfigurationManager.AppSettings["QOS"].ToString();
            URL = URL + "&sap-user=" + ConfigurationManager.AppSettings["SapUser"].ToString();
            URL = URL + "&sap-password=" + ConfigurationManager.AppSettings["SapPwd"].ToString();
            URL = URL + "&sap-client=" + ConfigurationManager.AppSettings["Client"].ToString() + "&sap-language=D";

            string xml;

            xml = "<ns0:Address xmlns:ns0='http://vendor.example/tco_to_sapR3_Synchronous'>";
            // HtmlEncode turns <, >, & and quotes in the user's text into entities, so they are
            // sent as text rather than as markup in the hand-built XML.
            xml = xml + "<SalesDocument>" + HttpUtility.HtmlEncode(txtSalesDocumentNo.Text) + "</SalesDocument>";
            xml = xml + "<OrderHeader><PurchaseNo>" + HttpUtility.HtmlEncode(txtPurchaseNo.Text) + "</PurchaseNo></OrderHeader>";

            xml = xml + "<Partners><Partner_Old>" + HttpUtility.HtmlEncode(txtOldPartnerNo.Text) + "</Partner_Old>";
            xml = xml + "<Partner_New>" + HttpUtility.HtmlEncode(txtNewPartnerNo.Text) + "</Partner_New>";
            xml = xml + "</Partners></ns0:Address>";

            //http post connection
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(URL);
            req.Method = "POST";

            // ASCIIEncoding replaces any character outside 7-bit ASCII with '?' before sending.
            ASCIIEncoding encoding = new ASCIIEncoding();
            byte[] data = encoding.GetBytes(xml);

            req.ContentType = "application/x-www-form-urlencoded";
            req.ContentLength = xml.Length;
            
            Stream stream = req.GetRequestStream();
            stream.Write(data, 0, data.Length);
            stream.Flush();

            stream.Close();

            //Read response from receiver
            HttpWebResponse response = (HttpWebResponse)req.GetResponse();
            StreamReader respStream = new StreamReader(response.GetResponseStream());

            XmlDocument respXML = new XmlDocument();
            respXML.LoadXml(respStream.ReadToEnd()); 
            // The XPath matches by local name and namespace: a root POAck in its fixed namespace,
            // its unqualified Return child, then that element's unqualified Status child. If no
            // such node exists, SelectSingleNode returns null and reading InnerText throws, which
            // lands in the catch below.
            XmlNode Status = respXML.SelectSingleNode("/*[local-name()='POAck' and namespace-uri()='http://contoso.com/tco_to_sap_r3_Sync.POAck']/*[local-name()='Return' and namespace-uri()='']/*[local-name()='Status' and namespace-uri()='']");
            
            // This appends to the label's existing text, while the catch below and BizTalkUpdate
            // replace it.
            lblMessage.Text += (HttpUtility.HtmlEncode("Your order status is: " + Status.InnerText));
        }
        catch (Exception exp)
        {
            lblMessage.Text = exp.Message;
        }
    }
}
