/*
 * Fills the orders grid from one of two configured databases, picked by the checked radio button.
 * Each handler saves the choice in session state, then rebinds the grid through a data source
 * built on that connection string.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class _Default : System.Web.UI.Page 
{
    protected Label Label1;
    protected HyperLink HyperLink1;
    protected RadioButton rbBizTalk;
    protected RadioButton rbSAPXI;
    protected GridView gvOrders;
    protected HtmlForm form1;

    protected void rbBizTalk_CheckedChanged(object sender, EventArgs e)
    {
        Session["AppType"] = "BizTalk";
        GridBind(ConfigurationManager.ConnectionStrings["BizTalkConnectionString"].ConnectionString);
    }

    protected void rbSAPXI_CheckedChanged(object sender, EventArgs e)
    {
        Session["AppType"] = "SAPXI";
        GridBind(ConfigurationManager.ConnectionStrings["SAPXIConnectionString"].ConnectionString);
    }

    private void GridBind(string strConstr)
    {
        // Distinct applies to whole rows, so an order number with differing date or customer can
        // appear twice; descending date keeps the newest ten.
        SqlDataSource SqlDataSource1 = new SqlDataSource(strConstr, "Select distinct top 10 OrderNo,OrderDate,CustomerID from Orders order by OrderDate Desc");
        gvOrders.DataSource = SqlDataSource1;
        gvOrders.DataBind();
    }
   
}
