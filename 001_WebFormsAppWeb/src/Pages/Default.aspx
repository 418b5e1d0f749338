<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="WebFormsAppWeb.Pages.Default" %>
<html>
<body>
  <form id="form1" runat="server">
    <asp:GridView ID="contactsGrid" runat="server" />
  </form>
</body>
</html>
