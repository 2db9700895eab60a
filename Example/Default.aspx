<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="Example._Default" %>
<!DOCTYPE html>
<html>
<head>
    <title>CALLAREL.Web.UI.WebControls example</title>
    <style type="text/css">
        .dialog { display: none; background: #fff; border: 1px solid #555; padding: 0.5em; min-width: 20em; }
        .dialog .top { cursor: move; }
        .dialog h1 { display: inline; font-size: 1.1em; }
        .dialog .close { float: right; border: 1px solid #555; }
        .dialog iframe { height: 8em; }
        .background { background: #000; opacity: 0.4; }
        #MenuList > li { display: inline-block; position: relative; width: 10em; }
        .menu { position: absolute; margin: 0; padding: 0; list-style: none; background: #eee; border: 1px solid #999; }
        .menu-item { padding: 0.2em 0.5em; }
        .menu-item-hover { background: #ccf; }
    </style>
</head>
<body>
    <form id="form1" runat="server">
        <ajax:ToolkitScriptManager ID="ScriptManager1" runat="server" />

        <h2>Dialog</h2>
        <asp:Button ID="ShowDialogButton" runat="server" Text="Show the dialog" OnClick="ShowDialogButton_Click" />
        <asp:Button ID="PostBackButton" runat="server" Text="Post back" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <ContentTemplate>
                <asp:Button ID="ShowTitleButton" runat="server" Text="Show the dialog from an UpdatePanel" OnClick="ShowTitleButton_Click" />
            </ContentTemplate>
        </asp:UpdatePanel>
        <cc:Dialog ID="Dialog1" runat="server" CssClass="dialog" BackgroundCssClass="background" Title="A dialog"
            ShowOkButton="true" ShowCloseButton="true" OnOkScript="window.dialogOk = true;" />

        <h2>TemplatedDialog</h2>
        <input type="button" id="OpenTemplatedDialog" value="Open the templated dialog" />
        <cc:TemplatedDialog ID="TemplatedDialog1" runat="server" CssClass="dialog" BackgroundCssClass="background"
            Title="A templated dialog" TargetControlId="OpenTemplatedDialog" ShowCloseButton="true">
            <DialogContent>
                <asp:Label ID="NameLabel" runat="server" AssociatedControlID="NameBox" Text="Your name:" />
                <asp:TextBox ID="NameBox" runat="server" />
            </DialogContent>
        </cc:TemplatedDialog>

        <h2>IFrameDialog</h2>
        <input type="button" id="OpenFrameDialog" value="Open the frame dialog" />
        <cc:IFrameDialog ID="IFrameDialog1" runat="server" CssClass="dialog" BackgroundCssClass="background"
            Title="A page in a frame" TargetControlId="OpenFrameDialog" FrameUrl="Frame.aspx" ShowCloseButton="true" />

        <h2>FlexibleDialog</h2>
        <input type="button" id="OpenFlexibleDialog" value="Open the flexible dialog" />
        <cc:FlexibleDialog ID="FlexibleDialog1" runat="server" CssClass="dialog" BackgroundCssClass="background"
            Title="Content from a web service" TargetControlId="OpenFlexibleDialog" ShowCloseButton="true"
            ContentServicePath="ContentService.asmx" ContentServiceMethod="GetContent" ContentContextKey="greeting" />

        <h2>DialogExtender</h2>
        <input type="button" id="OpenPanelButton" runat="server" value="Open the panel" />
        <asp:Panel ID="Panel1" runat="server" CssClass="dialog">
            <p>A panel opened by a DialogExtender.</p>
            <input type="button" id="ClosePanelButton" value="Cancel" />
        </asp:Panel>
        <cc:DialogExtender ID="DialogExtender1" runat="server" TargetControlID="OpenPanelButton" PopupControlID="Panel1"
            CancelControlID="ClosePanelButton" BackgroundCssClass="background" />

        <h2>HierList and MenuExtender</h2>
        <asp:XmlDataSource ID="MenuData" runat="server" DataFile="~/Menu.xml" />
        <cc:HierList ID="MenuList" runat="server" DataSourceID="MenuData" OnItemClicked="MenuList_ItemClicked" />
        <cc:MenuExtender ID="MenuExtender1" runat="server" TargetControlID="MenuList" HideDelaySeconds="1.2"
            MenuCssClass="menu" ItemCssClass="menu-item" ItemHoverCssClass="menu-item-hover" />
    </form>
</body>
</html>
