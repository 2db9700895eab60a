<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="ApiDrivenSample1.aspx.cs" Inherits="TabStrip_WebControl_Test.ApiDrivenSample.ApiDrivenSample1" %>
<!DOCTYPE html>
<html>
<head>
    <title>Tabs added in code</title>
    <style type="text/css">
        .tab { margin-right: 1em; }
        .tab.selected { font-weight: bold; }
    </style>
</head>
<body>
    <form id="form1" runat="server">
        <asp:HyperLink ID="ReturnLink" runat="server" NavigateUrl="~/Default.aspx">Back to the samples</asp:HyperLink>
        <cc:TabStrip ID="TabStrip1" runat="server" />
        <p><asp:Literal ID="Literal1" runat="server" /></p>
    </form>
</body>
</html>
