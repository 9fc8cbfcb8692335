/*
 * Collects a purchase order in a form, keeps its line items in a DataTable held in ViewState, and
 * writes the whole order as a fixed-width text file into a folder taken from configuration. On the
 * first request an empty five-column table is created and bound to the repeater. Each "Add"
 * command appends a row, stores the table back in ViewState and rebinds. On Create Order, the
 * radio button picks the folder, records are built from the text boxes and repeater labels, and
 * the file is written under a fresh name.
 */
using System;
using System.Text;
using System.IO;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class createsalesorder : System.Web.UI.Page 
{
    protected TextBox txtOrderNumber, txtDate, txtSalesOrderTotal, txtCustomerID, txtFirstName, txtLastName;
    protected TextBox txtBName, txtBStreet1, txtBStreet2, txtBCity, txtBState, txtBCountry, txtBZip, txtBPhone;
    protected TextBox txtSName, txtSStreet1, txtSStreet2, txtSCity, txtSState, txtSCountry, txtSZip, txtSPhone;
    protected Repeater rptPurchaseOrder;
    protected RadioButton rbBizTalk;
    protected Label lblErrorMessage;

    /// <summary>
    /// Set only inside CreateOrderLineItems; the other methods read the table from ViewState, so
    /// this field is null on postbacks.
    /// </summary>
    DataTable dtOrderDetails;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            CreateOrderLineItems();
            ShowOrderLineItems();
        }
    }

    /// <summary>
    /// Storing the table in ViewState lets it survive postbacks, since page fields are rebuilt on
    /// every request.
    /// </summary>
    private void CreateOrderLineItems()
    {
        dtOrderDetails = new DataTable();

        DataColumn ItemNumber = new DataColumn("ItemNumber", Type.GetType("System.String"));
        DataColumn ProductName = new DataColumn("ProductName", Type.GetType("System.String"));
        DataColumn Quantity = new DataColumn("Quantity", Type.GetType("System.Int32"));
        DataColumn UnitPrice = new DataColumn("UnitPrice", Type.GetType("System.Decimal"));
        DataColumn LineItemTotal = new DataColumn("LineItemTotal", Type.GetType("System.Decimal"));

        dtOrderDetails.Columns.Add(ItemNumber);
        dtOrderDetails.Columns.Add(ProductName);
        dtOrderDetails.Columns.Add(Quantity);
        dtOrderDetails.Columns.Add(UnitPrice);
        dtOrderDetails.Columns.Add(LineItemTotal);

        ViewState["OrderDetails"] = dtOrderDetails;
    }

    /// <summary>
    /// A missing table skips binding and leaves the repeater as it is.
    /// </summary>
    private void ShowOrderLineItems()
    {
        DataTable dt = (DataTable)ViewState["OrderDetails"];

        if (dt != null)
        {
            rptPurchaseOrder.DataSource = dt;
            rptPurchaseOrder.DataBind();
        }
    }
        
    /// <summary>
    /// Reads the entry boxes from the item that raised the command. A quantity or price that does
    /// not parse, or a quantity outside Int16 range, throws here without being caught.
    /// </summary>
    protected void rptPurchaseOrder_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        if (e.CommandName == "Add")
        {
            string strItemNumber = ((TextBox)e.Item.FindControl("txtItemNumber")).Text.ToString();
            string strProductName = ((TextBox)e.Item.FindControl("txtProductName")).Text.ToString();
            string strQuantity = ((TextBox)e.Item.FindControl("txtQuantity")).Text.ToString();
            string strUnitPrice = ((TextBox)e.Item.FindControl("txtUnitPrice")).Text.ToString();

            AddNewLineItem(strItemNumber, strProductName, Convert.ToInt16(strQuantity), Convert.ToDouble(strUnitPrice));
        }
    }

    /// <summary>
    /// The line total is computed in double before it is stored; for example, quantity 3 at unit
    /// price 2.5 gives 7.5. Values are assigned by column index, so the column order set up in
    /// CreateOrderLineItems must be kept.
    /// </summary>
    private void AddNewLineItem(string strItemNumber, string strProductName, int intQuantity, double dblUnitPrice)
    {
        DataTable dt = (DataTable)this.ViewState["OrderDetails"];
        DataRow dr = dt.NewRow();

        dr[0] = strItemNumber;
        dr[1] = strProductName;
        dr[2] = intQuantity;
        dr[3] = dblUnitPrice;
        dr[4] = intQuantity * dblUnitPrice;

        dt.Rows.Add(dr);
        this.ViewState["OrderDetails"] = dt;

        ShowOrderLineItems();
    }

    /// <summary>
    /// Any state other than rbBizTalk checked, including no selection, uses the SAPXIPath folder.
    /// </summary>
    protected void btnCreateOrder_Click(object sender, EventArgs e)
    {
        string strPath;

        if(rbBizTalk.Checked == true)
        {
            strPath = ConfigurationManager.AppSettings["BizTalkFilePath"].ToString();
        }
        else
        {
            strPath = ConfigurationManager.AppSettings["SAPXIPath"].ToString();
        }

        CreateFlatFile(strPath);
    }

    /// <summary>
    /// Each record starts with a fixed tag, and its fields are padded with spaces to fixed widths.
    /// PadLeft and PadRight never truncate, so a longer value widens its record and shifts every
    /// later field.
    /// </summary>
    private StringBuilder GetPurchaseOrderData()
    {
        StringBuilder sbPurchaseOrder = new StringBuilder();
        char cpad = ' ';

        //Header Record
        sbPurchaseOrder.Append("H");
        // The order number is right-aligned in 10 characters, unlike the other fields, which are
        // left-aligned.
        sbPurchaseOrder.Append(txtOrderNumber.Text.ToString().PadLeft(10, cpad));
        // The date must parse under the server culture or Convert throws, and the exception is
        // caught in CreateFlatFile.
        sbPurchaseOrder.Append(Convert.ToDateTime(txtDate.Text).ToString("yyyyMMdd"));
        // The "###.00" format drops a leading zero: 1234.5 becomes "1234.50" plus three spaces,
        // and 0.5 becomes ".50".
        sbPurchaseOrder.Append((Convert.ToDouble(txtSalesOrderTotal.Text).ToString("###.00")).PadRight(10, cpad));
        sbPurchaseOrder.Append(Environment.NewLine);

        //Customer Record
        sbPurchaseOrder.Append("AG");
        sbPurchaseOrder.Append(txtCustomerID.Text.ToString().PadRight(10, cpad));
        sbPurchaseOrder.Append(txtFirstName.Text.ToString().PadRight(25, cpad));
        sbPurchaseOrder.Append(txtLastName.Text.ToString().PadRight(25, cpad));
        sbPurchaseOrder.Append(Environment.NewLine);

        //Bill To Record
        sbPurchaseOrder.Append("RE");
        sbPurchaseOrder.Append(txtBName.Text.ToString().PadRight(60, cpad));
        sbPurchaseOrder.Append(txtBStreet1.Text.ToString().PadRight(30, cpad));
        sbPurchaseOrder.Append(txtBStreet2.Text.ToString().PadRight(30, cpad));
        sbPurchaseOrder.Append(txtBCity.Text.ToString().PadRight(25, cpad));
        sbPurchaseOrder.Append(txtBState.Text.ToString().PadRight(25, cpad));
        sbPurchaseOrder.Append(txtBCountry.Text.ToString().PadRight(20, cpad));
        sbPurchaseOrder.Append(txtBZip.Text.ToString().PadRight(10, cpad));
        sbPurchaseOrder.Append(txtBPhone.Text.ToString().PadRight(15, cpad));
        sbPurchaseOrder.Append(Environment.NewLine);

        //Ship To Record
        sbPurchaseOrder.Append("WE");
        sbPurchaseOrder.Append(txtSName.Text.ToString().PadRight(60, cpad));
        sbPurchaseOrder.Append(txtSStreet1.Text.ToString().PadRight(30, cpad));
        sbPurchaseOrder.Append(txtSStreet2.Text.ToString().PadRight(30, cpad));
        sbPurchaseOrder.Append(txtSCity.Text.ToString().PadRight(25, cpad));
        sbPurchaseOrder.Append(txtSState.Text.ToString().PadRight(25, cpad));
        sbPurchaseOrder.Append(txtSCountry.Text.ToString().PadRight(20, cpad));
        sbPurchaseOrder.Append(txtSZip.Text.ToString().PadRight(10, cpad));
        sbPurchaseOrder.Append(txtSPhone.Text.ToString().PadRight(15, cpad));
        sbPurchaseOrder.Append(Environment.NewLine);


        //Line Item Record
        int i = 1;
        // Line items are read from the rendered repeater labels, not from the ViewState table.
        foreach (RepeaterItem item in rptPurchaseOrder.Items)
        {
            sbPurchaseOrder.Append("LI");
            sbPurchaseOrder.Append(((Label)item.FindControl("lblItemNumber")).Text.ToString().PadRight(10, cpad));
            sbPurchaseOrder.Append(((Label)item.FindControl("lblProductName")).Text.ToString().PadRight(50, cpad));
            sbPurchaseOrder.Append(((Label)item.FindControl("lblQuantity")).Text.ToString().PadRight(5, cpad));
            sbPurchaseOrder.Append(Convert.ToDouble(((Label)item.FindControl("lblUnitPrice")).Text).ToString("###.00").PadRight(10, cpad));
            sbPurchaseOrder.Append(Convert.ToDouble(((Label)item.FindControl("lblLineItemTotal")).Text).ToString("###.00").PadRight(10, cpad));
            // A newline goes between items but not after the last one; with 3 items, i values 1
            // and 2 add one. With no items, the text ends with the newline after the ship-to
            // record.
            if (i != rptPurchaseOrder.Items.Count)
            {
                sbPurchaseOrder.Append(Environment.NewLine);
            }
            i++;
        }

        return sbPurchaseOrder;
    }

    private void CreateFlatFile(string strPath)
    {
        FileInfo myFile;
        StreamWriter myFileStr;
        // A new GUID in the name gives each call its own file.
        string strFileName = "Order" + Guid.NewGuid() + ".txt";

        try
        {
            if (!Directory.Exists(strPath))
            {
                Directory.CreateDirectory(strPath);
            }

            StringBuilder strPODetails = GetPurchaseOrderData();

            // Folder and name are joined by plain concatenation, so the configured folder needs a
            // trailing separator; otherwise the name is glued onto the folder's last segment.
            myFile = new FileInfo(strPath + strFileName);
            myFileStr = myFile.CreateText();
            myFileStr.Write(strPODetails.ToString());
            myFileStr.Close();
            
            lblErrorMessage.Text = "Purchase Order file generated successfully";

        }
        catch (Exception exp)
        {
            // Parse errors from GetPurchaseOrderData end up here along with file-system errors,
            // and their message is shown in the label.
            lblErrorMessage.Text = "Error:-" + exp.Message.ToString();
            myFileStr = null;
            myFile = null;
        }
    }
}
