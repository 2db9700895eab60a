using System;
using CALLAREL.Web.UI.WebControls;

namespace Example
{
    public partial class _Default : System.Web.UI.Page
    {
        /// <summary>
        /// Each element of Menu.xml becomes an item with the text and value of its attributes.
        /// HierList takes its markup children as items, so the bindings are set here.
        /// </summary>
        protected void Page_Init(object sender, EventArgs e)
        {
            foreach (string element in new[] { "group", "item" })
            {
                MenuList.DataBindings.Add(new HierListItemBinding { DataMember = element, TextField = "text", ValueField = "value" });
            }
        }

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

        protected void MenuList_ItemClicked(object sender, HierItemEventArgs e)
        {
            Dialog1.Show("You chose", e.SourceItem.Text);
        }
    }
}
