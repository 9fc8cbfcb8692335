/*
 * Finds the repository root by climbing from the test binaries to the folder that holds run.sh,
 * and the site writes its purchase order files under orders/ there. Each test deletes the BizTalk
 * or SAPXI folder, adds two line items through the repeater's footer row, then posts Create Order
 * and reads the files or the error label.
 */
using Xunit;

// Line items on createsalesorder.aspx and the purchase order file it writes.
public class OrderFormTests
{
    static readonly string Orders = Root() + "/orders/";

    static string Root()
    {
        var dir = AppContext.BaseDirectory;
        while (!File.Exists(dir + "/run.sh")) dir = Path.GetDirectoryName(dir)!;
        return dir;
    }

    static string NoOrderFiles(string folder)
    {
        var dir = Orders + folder;
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
        return dir;
    }

    static Browser OrderWithTwoItems()
    {
        var browser = new Browser();
        browser.Get("createsalesorder.aspx");
        AddItem(browser, "ctl01", "A1", "Widget", "2", "12.5");
        // The second item goes through footer ctl02, because once one item is listed its row takes
        // ctl01, as the first item's total label id rptPurchaseOrder_ctl01_lblLineItemTotal_0
        // shows.
        AddItem(browser, "ctl02", "B2", "Gadget", "3", "4");
        return browser;
    }

    static void AddItem(Browser browser, string footer, string item, string product, string quantity, string price)
    {
        var f = "rptPurchaseOrder$" + footer + "$";
        browser.Post("createsalesorder.aspx", new() { [f + "txtItemNumber"] = item, [f + "txtProductName"] = product,
            [f + "txtQuantity"] = quantity, [f + "txtUnitPrice"] = price, [f + "btnAdd"] = "Add", ["AppType"] = "rbBizTalk" });
    }

    static void CreateOrder(Browser browser, string appType, string date)
    {
        var fields = new Dictionary<string, string> { ["txtOrderNumber"] = "4711", ["txtDate"] = date, ["txtSalesOrderTotal"] = "37",
            ["txtCustomerID"] = "C100", ["txtFirstName"] = "Ann", ["txtLastName"] = "Lee", ["AppType"] = appType, ["btnCreateOrder"] = "Create Order" };
        // Each address box gets its own name as its value, so the expected records show each
        // field's width, for example "BName" plus 55 spaces gives 60, "BCity" plus 65 gives 70 and
        // "BZip" plus 21 gives 25.
        foreach (var box in "BName BStreet1 BCity BZip SName SStreet1 SCity SZip".Split(' ')) fields["txt" + box] = box;
        browser.Post("createsalesorder.aspx", fields);
    }

    [Fact]
    public void CreateOrderWithBizTalkWritesTheRecordsWithLineTotals()
    {
        var browser = OrderWithTwoItems();
        // 2 × 12.5 gives 25, shown without decimals on the page.
        Assert.Equal("25", browser.Label("rptPurchaseOrder_ctl01_lblLineItemTotal_0"));
        var dir = NoOrderFiles("BizTalk");
        CreateOrder(browser, "rbBizTalk", "2026-12-01");
        Assert.Equal("Purchase Order file generated successfully", browser.Label("lblErrorMessage"));
        // The date 2026-12-01 appears as 20261201 and the total 37 as 37.00 in the H record, and
        // the line totals 2 × 12.50 = 25.00 and 3 × 4.00 = 12.00 are written into the LI records.
        Assert.Equal(string.Join("\n",
            "H      47112026120137.00     ",
            "AGC100      Ann                      Lee                      ",
            "REBName" + new string(' ', 55) + "BStreet1" + new string(' ', 52) + "BCity" + new string(' ', 65) + "BZip" + new string(' ', 21),
            "WESName" + new string(' ', 55) + "SStreet1" + new string(' ', 52) + "SCity" + new string(' ', 65) + "SZip" + new string(' ', 21),
            "LIA1        Widget                                            2    12.50     25.00     ",
            "LIB2        Gadget                                            3    4.00      12.00     "), File.ReadAllText(Directory.GetFiles(dir).Single()));
    }

    [Fact]
    public void EachOrderWithSapXiGetsItsOwnFileInItsFolder()
    {
        var browser = OrderWithTwoItems();
        var dir = NoOrderFiles("SAPXI");
        CreateOrder(browser, "rbSAPXI", "2026-12-01");
        CreateOrder(browser, "rbSAPXI", "2026-12-01");
        // Two orders with the same number and date must each land in a file of their own, so
        // counting the files that begin with the header expects 2.
        Assert.Equal(2, Directory.GetFiles(dir).Count(file => File.ReadAllText(file).StartsWith("H      47112026120137.00")));
    }

    [Fact]
    public void AnOrderDateThatIsNoDateShowsTheErrorAndWritesNoFile()
    {
        var browser = OrderWithTwoItems();
        var dir = NoOrderFiles("BizTalk");
        CreateOrder(browser, "rbBizTalk", "soon");
        Assert.StartsWith("Error:-", browser.Label("lblErrorMessage"));
        Assert.Empty(Directory.GetFiles(dir));
    }
}
