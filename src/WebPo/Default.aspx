<%@ Page Language="C#" Inherits="_Default" %>
<html>
<body>
<form id="form1" runat="server">
    <asp:Label ID="Label1" runat="server" Text="Recent orders from:" />
    <asp:RadioButton ID="rbBizTalk" runat="server" GroupName="AppType" Text="BizTalk" AutoPostBack="true" OnCheckedChanged="rbBizTalk_CheckedChanged" />
    <asp:RadioButton ID="rbSAPXI" runat="server" GroupName="AppType" Text="SAP XI" AutoPostBack="true" OnCheckedChanged="rbSAPXI_CheckedChanged" />
    <asp:GridView ID="gvOrders" runat="server" AutoGenerateColumns="false">
        <Columns>
            <asp:HyperLinkField HeaderText="OrderNo" DataTextField="OrderNo" DataNavigateUrlFields="OrderNo" DataNavigateUrlFormatString="ShowDetails.aspx?ordid={0}" />
            <asp:BoundField HeaderText="OrderDate" DataField="OrderDate" />
            <asp:BoundField HeaderText="CustomerID" DataField="CustomerID" />
        </Columns>
    </asp:GridView>
    <asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="createsalesorder.aspx" Text="Create a purchase order" />
</form>
</body>
</html>
