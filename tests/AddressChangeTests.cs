/*
 * Submit first picks the system through OrdersTests.Choose, so the choice rides along in that
 * Browser's session. It then loads the order's details page, so the page's own hidden fields and
 * boxes are posted back with the changed ones, and each test reads the reply from lblMessage.
 */
using Xunit;

// Submit on ShowDetails.aspx sends the changed address to BizTalk or SAP XI, as chosen on the start page.
public class AddressChangeTests
{
    static Browser Submit(string system, string order)
    {
        var browser = OrdersTests.Choose(system);
        browser.Get("ShowDetails.aspx?ordid=" + order);
        // The sales document number holds an ampersand, and both expected messages show it
        // plainly, so it has to come through form encoding, the service call and HTML decoding in
        // Label unchanged.
        browser.Post("ShowDetails.aspx?ordid=" + order, new() { ["txtSalesDocumentNo"] = "SD9 & SD10", ["txtNewPartnerNo"] = "C900",
            ["txtTitle"] = "Ms", ["txtStreet"] = "New Rd 7", ["btnSubmit"] = "Submit" });
        return browser;
    }

    [Fact]
    public void BizTalkAnswersWithTheChangedAddress()
    {
        Assert.Equal("Sales document SD9 & SD10: partner C900 ships to Ms Di Voss, New Rd 7, 10115 Berlin, DE",
            Submit("rbBizTalk", "1005").Label("lblMessage"));
    }

    [Fact]
    public void SapXiAnswersWithTheStatusOfThePostedDocument()
    {
        Assert.Equal("Your order status is: Sales document SD9 & SD10 for purchase 2001: partner S200 changed to C900",
            Submit("rbSAPXI", "2001").Label("lblMessage"));
    }
}
