/*
 * User control that declares a TabStrip and a return link, with an empty Page_Load, so it adds no
 * behavior in code.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace TabStrip_WebControl_Test.SearchEngineFriendlySample
{
    public partial class Tabs : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
