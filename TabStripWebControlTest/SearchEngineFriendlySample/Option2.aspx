<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Option2.aspx.cs" Inherits="TabStrip_WebControl_Test.SearchEngineFriendlySample.Option2" %>
<%@ Register Src="Tabs.ascx" TagName="Tabs" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head>
    <title>Option 2</title>
</head>
<body>
    <form id="form1" runat="server">
        <uc:Tabs ID="Tabs1" runat="server" />
        <p>This is the page of option 2.</p>
    </form>
</body>
</html>
