/*
 * Page code-behind with an empty Page_Load; its only declared controls are a form and the Tabs
 * user control.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace TabStrip_WebControl_Test.SearchEngineFriendlySample
{
    public partial class option1 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
