<%@ Page Language="C#" Inherits="Inventory_compare_document_detail" EnableEventValidation="false" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>Compare Document Detail</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Label ID="Label1" runat="server" />
        <table>
            <tr><td><asp:Label ID="lbHead1" runat="server" /></td><td><asp:Label ID="lbDetail1" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lbHead2" runat="server" /></td><td><asp:Label ID="lbDetail2" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lbHead3" runat="server" /></td><td><asp:Label ID="lbDetail3" runat="server" /></td></tr>
            <tr><td><asp:Label ID="lbHead4" runat="server" /></td><td><asp:Label ID="lbDetail4" runat="server" /></td></tr>
        </table>
        <asp:LinkButton ID="expotExcel" runat="server" OnClick="expotExcel_Click">Export to Excel</asp:LinkButton>
        <asp:UpdatePanel ID="updateGrid" runat="server">
            <ContentTemplate>
                <asp:Label ID="lbTable" runat="server" />
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
</body>
</html>
