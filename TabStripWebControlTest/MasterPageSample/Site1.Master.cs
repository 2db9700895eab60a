/*
 * Master page code-behind with no logic of its own, since its Page_Load handler is empty.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace TabStrip_WebControl_Test.MasterPageSample {
    public partial class Site1 : System.Web.UI.MasterPage {
        protected void Page_Load( object sender, EventArgs e ) {
        }
    }
}
