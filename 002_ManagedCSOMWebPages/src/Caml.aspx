<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Caml.aspx.cs" Inherits="ManagedCSOMWeb.Pages.Caml" %>
<html>
<body>
  <form id="form1" runat="server">
  </form>
</body>
</html>
