<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ErrorScope.aspx.cs" Inherits="ManagedCSOMWeb.Pages.ErrorScope" %>
<html>
<body>
  <form id="form1" runat="server">
  </form>
</body>
</html>
