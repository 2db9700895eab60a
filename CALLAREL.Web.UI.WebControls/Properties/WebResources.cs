using System.Web.UI;

// The client scripts and images embedded in this assembly.
[assembly: WebResource("CALLAREL.Web.UI.WebControls.Dialogs.DialogBehavior.js", "text/javascript")]
[assembly: WebResource("CALLAREL.Web.UI.WebControls.Dialogs.DialogControl.js", "text/javascript")]
[assembly: WebResource("CALLAREL.Web.UI.WebControls.Dialogs.IFrameDialogControl.js", "text/javascript")]
[assembly: WebResource("CALLAREL.Web.UI.WebControls.Dialogs.FlexibleDialogControl.js", "text/javascript")]
[assembly: WebResource("CALLAREL.Web.UI.WebControls.Dialogs.close.gif", "image/gif")]
[assembly: WebResource("CALLAREL.Web.UI.WebControls.MenuBehavior.js", "text/javascript")]
