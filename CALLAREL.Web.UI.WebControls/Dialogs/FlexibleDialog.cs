/*
 * A dialog variant that adds only its own client script, which loads after the base dialog's
 * scripts.
 */
using System.Web.UI;
using AjaxControlToolkit;

namespace CALLAREL.Web.UI.WebControls.Dialogs
{
    [RequiredScript(typeof(Dialog), 1)]
    [ClientScriptResource("CALLAREL.FlexibleDialogControl", "CALLAREL.Web.UI.WebControls.Dialogs.FlexibleDialogControl.js", LoadOrder = 2)]
    public class FlexibleDialog : Dialog
    {

    }
}
