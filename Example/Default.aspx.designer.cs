namespace Example
{
    public partial class _Default
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::AjaxControlToolkit.ToolkitScriptManager ScriptManager1;
        protected global::System.Web.UI.WebControls.Button ShowDialogButton;
        protected global::System.Web.UI.WebControls.Button PostBackButton;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.WebControls.Button ShowTitleButton;
        protected global::CALLAREL.Web.UI.WebControls.Dialogs.Dialog Dialog1;
        protected global::CALLAREL.Web.UI.WebControls.Dialogs.TemplatedDialog TemplatedDialog1;
        protected global::CALLAREL.Web.UI.WebControls.Dialogs.IFrameDialog IFrameDialog1;
        protected global::CALLAREL.Web.UI.WebControls.Dialogs.FlexibleDialog FlexibleDialog1;
        protected global::System.Web.UI.HtmlControls.HtmlInputButton OpenPanelButton;
        protected global::System.Web.UI.WebControls.Panel Panel1;
        protected global::CALLAREL.Web.UI.WebControls.DialogExtender DialogExtender1;
        protected global::System.Web.UI.WebControls.XmlDataSource MenuData;
        protected global::CALLAREL.Web.UI.WebControls.HierList MenuList;
        protected global::CALLAREL.Web.UI.WebControls.MenuExtender MenuExtender1;
    }
}
