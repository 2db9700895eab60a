/*
 * Shows the placeholder that matches the clicked tab's Tag and hides the other two.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using MyControls = CALLAREL.Web.UI.WebControls;

namespace TabStrip_WebControl_Test.MasterPageSample
{
    public partial class MasterPageSample1 : System.Web.UI.Page
    {
        protected void Page_Load( object sender, EventArgs e )
        {

        }


        protected void TabStrip1_TabItemClicked( object sender, MyControls.TabItemClickedEventArgs e ) {
            // All three are hidden first so that only the matched one stays visible; a Tag other
            // than "1", "2" or "3", or a null Tag, leaves every placeholder hidden.
            PlaceHolder1.Visible = false;
            PlaceHolder2.Visible = false;
            PlaceHolder3.Visible = false;



            // Example: Tag "2" leaves PlaceHolder2 as the only visible placeholder.
            switch (  e.SelectedTabItem.Tag) {
                case "1":
                    PlaceHolder1.Visible = true;
                    break;
                case "2":
                    PlaceHolder2.Visible = true;
                    break;
                case "3":
                    PlaceHolder3.Visible = true;
                    break;
            }
        }
    }
}
