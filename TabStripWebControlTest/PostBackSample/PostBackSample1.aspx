<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="PostBackSample1.aspx.cs" Inherits="TabStrip_WebControl_Test.PostBackSample.PostBackSample1" %>
<!DOCTYPE html>
<html>
<head>
    <title>Tabs that post back</title>
    <style type="text/css">
        .tab { margin-right: 1em; }
        .tab.selected { font-weight: bold; }
    </style>
</head>
<body>
    <form id="form1" runat="server">
        <asp:HyperLink ID="ReturnLink" runat="server" NavigateUrl="~/Default.aspx">Back to the samples</asp:HyperLink>
        <cc:TabStrip ID="TabStrip1" runat="server" OnTabItemClicked="TabStrip1_TabItemClicked">
            <cc:TabItem Text="First" Tag="1" Selected="true" />
            <cc:TabItem Text="Second" Tag="2" />
            <cc:TabItem Text="Third" Tag="3" />
        </cc:TabStrip>
        <asp:PlaceHolder ID="PlaceHolder1" runat="server"><p>The first section.</p></asp:PlaceHolder>
        <asp:PlaceHolder ID="PlaceHolder2" runat="server" Visible="false"><p>The second section.</p></asp:PlaceHolder>
        <asp:PlaceHolder ID="PlaceHolder3" runat="server" Visible="false"><p>The third section.</p></asp:PlaceHolder>
    </form>
</body>
</html>
