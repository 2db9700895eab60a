using System;

namespace Example
{
    public partial class _Default : System.Web.UI.Page
    {
        /// <summary>
        /// The pass-through data is not kept in view state, so it is set on every request.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            FlexibleDialog1.AddOrUpdateServicePassThruData("visitor", "Ada");
        }

        protected void ShowDialogButton_Click(object sender, EventArgs e)
        {
            Dialog1.Show("Shown after a postback", "Dialog1.Show(title, content) opened this dialog.");
        }

        protected void ShowTitleButton_Click(object sender, EventArgs e)
        {
            Dialog1.Show("Shown from an UpdatePanel");
        }
    }
}
