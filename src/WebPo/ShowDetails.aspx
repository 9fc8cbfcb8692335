<%@ Page Language="C#" Inherits="ShowDetails" %>
<html>
<body>
<form id="form1" runat="server">
    Sales document: <asp:TextBox ID="txtSalesDocumentNo" runat="server" /><br />
    Purchase number: <asp:TextBox ID="txtPurchaseNo" runat="server" /><br />
    Old partner: <asp:TextBox ID="txtOldPartnerNo" runat="server" /><br />
    New partner: <asp:TextBox ID="txtNewPartnerNo" runat="server" /><br />
    Title: <asp:TextBox ID="txtTitle" runat="server" /><br />
    Name: <asp:TextBox ID="txtName" runat="server" /><br />
    Street: <asp:TextBox ID="txtStreet" runat="server" /><br />
    Country: <asp:TextBox ID="txtCountry" runat="server" /><br />
    Postal code: <asp:TextBox ID="txtPostalCode" runat="server" /><br />
    City: <asp:TextBox ID="txtCity" runat="server" /><br />
    Telephone: <asp:TextBox ID="txtTelephoneNo" runat="server" /><br />
    <asp:Button ID="btnSubmit" runat="server" Text="Submit" OnClick="btnSubmit_Click" />
    <asp:Label ID="lblMessage" runat="server" />
</form>
</body>
</html>
