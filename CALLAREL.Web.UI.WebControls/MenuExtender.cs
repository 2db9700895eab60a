/*
 * Attaches the client script MenuBehavior to any server control through the AJAX Control Toolkit,
 * and hands it four string settings. Each property reads and writes a named value through the base
 * extender's property store, and falls back to a fixed default while no value has been set.
 */
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using AjaxControlToolkit;

namespace CALLAREL.Web.UI.WebControls
{
    [TargetControlType(typeof(Control))]
    [ClientScriptResource("CALLAREL.MenuBehavior", "CALLAREL.Web.UI.WebControls.MenuBehavior.js")]
    [RequiredScript(typeof(CommonToolkitScripts))]
    public class MenuExtender : ExtenderControlBase
    {
        [ExtenderControlProperty(), Localizable(true)]
        public string HideDelaySeconds
        {
            // The delay is kept as text and is not parsed here; when unset, it yields "1.2".
            get { return GetPropertyValue("HideDelaySeconds", "1.2"); }
            set { SetPropertyValue("HideDelaySeconds", value); }
        }

        [ExtenderControlProperty(), Localizable(true)]
        public string MenuCssClass
        {
            // Class names reach the client behavior exactly as given.
            get { return GetPropertyValue("MenuCssClass", "menu"); }
            set { SetPropertyValue("MenuCssClass", value); }
        }

        [ExtenderControlProperty(), Localizable(true)]
        public string ItemCssClass
        {
            get { return GetPropertyValue("ItemCssClass", "item"); }
            set { SetPropertyValue("ItemCssClass", value); }
        }

        [ExtenderControlProperty(), Localizable(true)]
        public string ItemHoverCssClass
        {
            get { return GetPropertyValue("ItemHoverCssClass", "item-hover"); }
            set { SetPropertyValue("ItemHoverCssClass", value); }
        }
    }
}
