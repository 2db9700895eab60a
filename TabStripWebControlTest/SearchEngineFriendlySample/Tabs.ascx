<%@ Control Language="C#" AutoEventWireup="true" CodeBehind="Tabs.ascx.cs" Inherits="TabStrip_WebControl_Test.SearchEngineFriendlySample.Tabs" %>
<style type="text/css">
    .tab { margin-right: 1em; }
    .tab.selected { font-weight: bold; }
</style>
<asp:HyperLink ID="ReturnLink" runat="server" NavigateUrl="~/Default.aspx">Back to the samples</asp:HyperLink>
<cc:TabStrip ID="TabStrip1" runat="server">
    <cc:TabItem Text="Option 1" NavigateUrl="~/SearchEngineFriendlySample/Option1.aspx" />
    <cc:TabItem Text="Option 2" NavigateUrl="~/SearchEngineFriendlySample/Option2.aspx" />
    <cc:TabItem Text="Option 3" NavigateUrl="~/SearchEngineFriendlySample/Option3.aspx" />
</cc:TabStrip>
