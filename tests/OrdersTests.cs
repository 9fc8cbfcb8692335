/*
 * Choose loads Default.aspx and posts it back with __EVENTTARGET naming the radio button, which
 * raises that button's postback. The chosen system then holds for that Browser's later pages.
 * Listed reads the order links of the start page, and the detail tests read the text boxes of
 * ShowDetails.aspx.
 */
using System.Text.RegularExpressions;
using Xunit;

// The recent orders on Default.aspx and an order's details, from the database of the chosen system.
public class OrdersTests
{
    public static Browser Choose(string system)
    {
        var browser = new Browser();
        browser.Get("Default.aspx");
        browser.Post("Default.aspx", new() { ["__EVENTTARGET"] = system, ["AppType"] = system });
        return browser;
    }

    static IEnumerable<string> Listed(Browser browser) =>
        Regex.Matches(browser.Page, "href=\"ShowDetails.aspx\\?ordid=(\\d+)\">\\1<").Select(m => m.Groups[1].Value);

    [Fact]
    public void BizTalkListsItsTenNewestOrdersNewestFirst()
    {
        // Range(1003, 10) reversed gives 1012 down to 1003.
        Assert.Equal(Enumerable.Range(1003, 10).Reverse().Select(n => n.ToString()), Listed(Choose("rbBizTalk")));
    }

    [Fact]
    public void SapXiListsItsOwnOrders()
    {
        Assert.Equal(new[] { "2002", "2003", "2001" }, Listed(Choose("rbSAPXI")));
    }

    [Fact]
    public void DetailsComeFromTheChosenSystem()
    {
        var browser = Choose("rbSAPXI");
        browser.Get("ShowDetails.aspx?ordid=2003");
        Assert.Equal(new[] { "S202", "2003", "Lea Frey", "Seestr. 12", "CH", "8001", "Zurich", "044-9012" },
            new[] { "txtOldPartnerNo", "txtPurchaseNo", "txtName", "txtStreet", "txtCountry", "txtPostalCode", "txtCity", "txtTelephoneNo" }.Select(browser.Box));
    }

    [Fact]
    public void AnOrderTheDatabaseLacksLeavesTheFormEmpty()
    {
        var browser = Choose("rbBizTalk");
        // Order 2003 exists only in the SAP XI data, so with BizTalk chosen the boxes stay empty.
        browser.Get("ShowDetails.aspx?ordid=2003");
        Assert.Equal("", browser.Box("txtPurchaseNo"));
        Assert.Equal("", browser.Box("txtName"));
        browser = new Browser(); // no system chosen
        browser.Get("ShowDetails.aspx?ordid=1005");
        Assert.Equal("", browser.Box("txtName"));
    }
}
