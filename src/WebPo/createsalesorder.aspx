<%@ Page Language="C#" Inherits="createsalesorder" %>
<html>
<body>
<form id="form1" runat="server">
    Order number: <asp:TextBox ID="txtOrderNumber" runat="server" />
    Date: <asp:TextBox ID="txtDate" runat="server" />
    Sales order total: <asp:TextBox ID="txtSalesOrderTotal" runat="server" /><br />
    Customer ID: <asp:TextBox ID="txtCustomerID" runat="server" />
    First name: <asp:TextBox ID="txtFirstName" runat="server" />
    Last name: <asp:TextBox ID="txtLastName" runat="server" /><br />
    Bill to: <asp:TextBox ID="txtBName" runat="server" /> <asp:TextBox ID="txtBStreet1" runat="server" /> <asp:TextBox ID="txtBStreet2" runat="server" />
    <asp:TextBox ID="txtBCity" runat="server" /> <asp:TextBox ID="txtBState" runat="server" /> <asp:TextBox ID="txtBCountry" runat="server" />
    <asp:TextBox ID="txtBZip" runat="server" /> <asp:TextBox ID="txtBPhone" runat="server" /><br />
    Ship to: <asp:TextBox ID="txtSName" runat="server" /> <asp:TextBox ID="txtSStreet1" runat="server" /> <asp:TextBox ID="txtSStreet2" runat="server" />
    <asp:TextBox ID="txtSCity" runat="server" /> <asp:TextBox ID="txtSState" runat="server" /> <asp:TextBox ID="txtSCountry" runat="server" />
    <asp:TextBox ID="txtSZip" runat="server" /> <asp:TextBox ID="txtSPhone" runat="server" /><br />
    <asp:RadioButton ID="rbBizTalk" runat="server" GroupName="AppType" Text="BizTalk" Checked="true" />
    <asp:RadioButton ID="rbSAPXI" runat="server" GroupName="AppType" Text="SAP XI" />
    <asp:Repeater ID="rptPurchaseOrder" runat="server" OnItemCommand="rptPurchaseOrder_ItemCommand">
        <HeaderTemplate><table><tr><th>Item</th><th>Product</th><th>Quantity</th><th>Unit price</th><th>Total</th></tr></HeaderTemplate>
        <ItemTemplate><tr>
            <td><asp:Label ID="lblItemNumber" runat="server" Text='<%# Eval("ItemNumber") %>' /></td>
            <td><asp:Label ID="lblProductName" runat="server" Text='<%# Eval("ProductName") %>' /></td>
            <td><asp:Label ID="lblQuantity" runat="server" Text='<%# Eval("Quantity") %>' /></td>
            <td><asp:Label ID="lblUnitPrice" runat="server" Text='<%# Eval("UnitPrice") %>' /></td>
            <td><asp:Label ID="lblLineItemTotal" runat="server" Text='<%# Eval("LineItemTotal") %>' /></td>
        </tr></ItemTemplate>
        <FooterTemplate><tr>
            <td><asp:TextBox ID="txtItemNumber" runat="server" /></td>
            <td><asp:TextBox ID="txtProductName" runat="server" /></td>
            <td><asp:TextBox ID="txtQuantity" runat="server" /></td>
            <td><asp:TextBox ID="txtUnitPrice" runat="server" /></td>
            <td><asp:Button ID="btnAdd" runat="server" CommandName="Add" Text="Add" /></td>
        </tr></table></FooterTemplate>
    </asp:Repeater>
    <asp:Button ID="btnCreateOrder" runat="server" Text="Create Order" OnClick="btnCreateOrder_Click" />
    <asp:Label ID="lblErrorMessage" runat="server" />
</form>
</body>
</html>
