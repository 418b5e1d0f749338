<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="ManagedCSOMWeb.Pages.Default" %>
<html>
<body>
  <form id="form1" runat="server">
    <asp:Literal ID="links" runat="server" />
  </form>
</body>
</html>
