<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Errors.aspx.cs" Inherits="ManagedCSOMWeb.Pages.Errors" %>
<html>
<body>
  <form id="form1" runat="server">
  </form>
</body>
</html>
