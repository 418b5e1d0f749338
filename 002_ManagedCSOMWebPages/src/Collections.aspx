<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Collections.aspx.cs" Inherits="ManagedCSOMWeb.Pages.Collections" %>
<html>
<body>
  <form id="form1" runat="server">
  </form>
</body>
</html>
