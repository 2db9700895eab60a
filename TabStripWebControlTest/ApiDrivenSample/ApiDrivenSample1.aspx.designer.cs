namespace TabStrip_WebControl_Test.ApiDrivenSample
{
    public partial class ApiDrivenSample1
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.HyperLink ReturnLink;
        protected global::CALLAREL.Web.UI.WebControls.TabStrip TabStrip1;
        protected global::System.Web.UI.WebControls.Literal Literal1;
    }
}
