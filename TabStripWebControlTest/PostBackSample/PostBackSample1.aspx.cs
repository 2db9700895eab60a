/*
 * Changes which of three placeholders is visible according to the Tag of the tab clicked in
 * TabStrip1.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace TabStrip_WebControl_Test.PostBackSample
{
    public partial class PostBackSample1 : System.Web.UI.Page
    {
        protected void Page_Load( object sender, EventArgs e )
        {

        }

        protected void TabStrip1_TabItemClicked( object sender, CALLAREL.Web.UI.WebControls.TabItemClickedEventArgs e ) {
            // Resetting all three first keeps an earlier selection from staying visible; a null or
            // unmatched Tag leaves all three hidden.
            PlaceHolder1.Visible = false;
            PlaceHolder2.Visible = false;
            PlaceHolder3.Visible = false;



            // For instance, Tag "3" shows PlaceHolder3 alone.
            switch (e.SelectedTabItem.Tag) {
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
