/*
 * Page code-behind that runs no code of its own; it declares a form and the same Tabs user
 * control.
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
    public partial class Option2 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
