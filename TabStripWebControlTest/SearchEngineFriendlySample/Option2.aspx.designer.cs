namespace TabStrip_WebControl_Test.SearchEngineFriendlySample
{
    public partial class Option2
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::TabStrip_WebControl_Test.SearchEngineFriendlySample.Tabs Tabs1;
    }
}
