<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="CreateList.aspx.cs" Inherits="ManagedCSOMWeb.Pages.CreateList" %>
<html>
<body>
  <form id="form1" runat="server">
  </form>
</body>
</html>
