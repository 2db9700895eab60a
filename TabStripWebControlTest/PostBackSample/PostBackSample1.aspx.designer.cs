namespace TabStrip_WebControl_Test.PostBackSample
{
    public partial class PostBackSample1
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.HyperLink ReturnLink;
        protected global::CALLAREL.Web.UI.WebControls.TabStrip TabStrip1;
        protected global::System.Web.UI.WebControls.PlaceHolder PlaceHolder1;
        protected global::System.Web.UI.WebControls.PlaceHolder PlaceHolder2;
        protected global::System.Web.UI.WebControls.PlaceHolder PlaceHolder3;
    }
}
