// Stand-in for SAP XI's plain HTTP adapter at 127.0.0.1:8000 (ServerHost and ServerPort in web.config):
// takes the posted ns0:Address document and answers a POAck whose status is made from it.
using System.Net;
using System.Security;
using System.Text;
using System.Xml;

class SapXi
{
    static void Main()
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:8000/sap/xi/adapter_plain/");
        listener.Start();
        while (true)
        {
            // Query parameters go unread here; SAP XI routes and authenticates by them.
            HttpListenerContext context = listener.GetContext();
            XmlDocument document = new XmlDocument();
            document.Load(context.Request.InputStream);
            XmlElement address = document.DocumentElement, partners = address["Partners"];
            string status = "Sales document " + address["SalesDocument"].InnerText + " for purchase " + address["OrderHeader"]["PurchaseNo"].InnerText
                + ": partner " + partners["Partner_Old"].InnerText + " changed to " + partners["Partner_New"].InnerText;
            byte[] ack = Encoding.UTF8.GetBytes("<ns0:POAck xmlns:ns0=\"http://contoso.com/tco_to_sap_r3_Sync.POAck\"><Return><Status>"
                + SecurityElement.Escape(status) + "</Status></Return></ns0:POAck>");
            context.Response.ContentType = "text/xml";
            context.Response.OutputStream.Write(ack, 0, ack.Length);
            context.Response.Close();
        }
    }
}
