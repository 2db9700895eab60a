namespace TabStrip_WebControl_Test.MasterPageSample
{
    public partial class MasterPageSample1
    {
        protected global::CALLAREL.Web.UI.WebControls.TabStrip TabStrip1;
        protected global::System.Web.UI.WebControls.PlaceHolder PlaceHolder1;
        protected global::System.Web.UI.WebControls.PlaceHolder PlaceHolder2;
        protected global::System.Web.UI.WebControls.PlaceHolder PlaceHolder3;
    }
}
