<%@ Page Language="C#" MasterPageFile="~/MasterPageSample/Site1.Master" AutoEventWireup="true" CodeBehind="MasterPageSample1.aspx.cs" Inherits="TabStrip_WebControl_Test.MasterPageSample.MasterPageSample1" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <cc:TabStrip ID="TabStrip1" runat="server" OnTabItemClicked="TabStrip1_TabItemClicked">
        <cc:TabItem Text="First" Tag="1" Selected="true" />
        <cc:TabItem Text="Second" Tag="2" />
        <cc:TabItem Text="Third" Tag="3" />
    </cc:TabStrip>
    <asp:PlaceHolder ID="PlaceHolder1" runat="server"><p>The first section, inside the master page.</p></asp:PlaceHolder>
    <asp:PlaceHolder ID="PlaceHolder2" runat="server" Visible="false"><p>The second section, inside the master page.</p></asp:PlaceHolder>
    <asp:PlaceHolder ID="PlaceHolder3" runat="server" Visible="false"><p>The third section, inside the master page.</p></asp:PlaceHolder>
</asp:Content>
