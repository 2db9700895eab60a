<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Option1.aspx.cs" Inherits="TabStrip_WebControl_Test.SearchEngineFriendlySample.option1" %>
<%@ Register Src="Tabs.ascx" TagName="Tabs" TagPrefix="uc" %>
<!DOCTYPE html>
<html>
<head>
    <title>Option 1</title>
</head>
<body>
    <form id="form1" runat="server">
        <uc:Tabs ID="Tabs1" runat="server" />
        <p>This is the page of option 1.</p>
    </form>
</body>
</html>
