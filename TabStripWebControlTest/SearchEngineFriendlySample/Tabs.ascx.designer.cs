namespace TabStrip_WebControl_Test.SearchEngineFriendlySample
{
    public partial class Tabs
    {
        protected global::System.Web.UI.WebControls.HyperLink ReturnLink;
        protected global::CALLAREL.Web.UI.WebControls.TabStrip TabStrip1;
    }
}
