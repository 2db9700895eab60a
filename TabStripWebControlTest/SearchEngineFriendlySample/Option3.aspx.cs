/*
 * Code-behind for a page that holds a form and the Tabs user control; its Page_Load handler does
 * nothing.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace TabStrip_WebControl_Test.SearchEngineFriendlySample
{
    public partial class Option3 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
