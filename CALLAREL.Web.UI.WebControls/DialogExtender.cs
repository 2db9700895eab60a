/*
 * A modal popup extender that can attach to any control and loads the dialog behavior script along
 * with the toolkit's common scripts.
 */
using System.Web.UI;
using AjaxControlToolkit;

namespace CALLAREL.Web.UI.WebControls
{
    [TargetControlType(typeof(Control))]
    [ClientScriptResource("CALLAREL.DialogBehavior", "CALLAREL.Web.UI.WebControls.Dialogs.DialogBehavior.js")]
    [RequiredScript(typeof(CommonToolkitScripts))]
    public class DialogExtender : ModalPopupExtender
    {
        public DialogExtender() { }
    }
}
