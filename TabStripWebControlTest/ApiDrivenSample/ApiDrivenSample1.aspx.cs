/*
 * Fills a TabStrip with tabs in code and shows the clicked tab's text in a Literal.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using MyControls = CALLAREL.Web.UI.WebControls;

namespace TabStrip_WebControl_Test.ApiDrivenSample
{
    public partial class ApiDrivenSample1 : System.Web.UI.Page
    {
        protected void Page_Load( object sender, EventArgs e )
        {
            // Items are added only on the first request, so a postback does not append another
            // four tabs.
            if (!Page.IsPostBack) {
                // Runs for i = 1 to 4, adding tabs labelled "Option 1" through "Option 4".
                for (int i = 1; i < 5; i++) {
                    TabStrip1.Items.Add( new MyControls.TabItem( "Option " + i ) );
                }

                TabStrip1.Items[0].Selected = true;
                TabStrip1.TabTextHoverStyle.ForeColor = System.Drawing.Color.Red;

            }
        }

        /// <summary>
        /// Subscribing here, after base.OnInit, attaches the click handler on every request,
        /// postbacks included, even though Page_Load skips its setup on postbacks.
        /// </summary>
        protected override void OnInit( EventArgs e ) {
            base.OnInit( e );
            TabStrip1.TabItemClicked += new MyControls.TabStrip.ItemClickedHandler( TabStrip1_TabItemClicked );
        }

        protected void TabStrip1_TabItemClicked( object sender, MyControls.TabItemClickedEventArgs e ) {
            // For example, clicking the third added tab writes "Selected Tab: Option 3".
            Literal1.Text = "Selected Tab: " + e.SelectedTabItem.Text;
        }

    }
}
