// Stands in for the AjaxControlToolkit library, which no registry here serves.
using System.ComponentModel;
using System.Web.UI;

[assembly: WebResource("AjaxControlToolkit.ModalPopupBehavior.js", "text/javascript")]

namespace AjaxControlToolkit
{
    /// <summary>
    /// Shows the popup control above a background covering the page when the target is clicked.
    /// </summary>
    [TargetControlType(typeof(Control))]
    [ClientScriptResource("AjaxControlToolkit.ModalPopupBehavior", "AjaxControlToolkit.ModalPopupBehavior.js")]
    [RequiredScript(typeof(CommonToolkitScripts))]
    public class ModalPopupExtender : ExtenderControlBase
    {
        /// <summary>
        /// An empty PopupControlID is not rejected in this stub, unlike the toolkit, which marks
        /// this property required and refuses an empty value.
        /// </summary>
        [ExtenderControlProperty]
        [IDReferenceProperty(typeof(Control))]
        [DefaultValue("")]
        public string PopupControlID
        {
            get { return GetPropertyValue("PopupControlID", ""); }
            set { SetPropertyValue("PopupControlID", value); }
        }

        [ExtenderControlProperty]
        [IDReferenceProperty(typeof(Control))]
        [DefaultValue("")]
        public string OkControlID
        {
            get { return GetPropertyValue("OkControlID", ""); }
            set { SetPropertyValue("OkControlID", value); }
        }

        [ExtenderControlProperty]
        [IDReferenceProperty(typeof(Control))]
        [DefaultValue("")]
        public string CancelControlID
        {
            get { return GetPropertyValue("CancelControlID", ""); }
            set { SetPropertyValue("CancelControlID", value); }
        }

        [ExtenderControlProperty]
        [IDReferenceProperty(typeof(Control))]
        [DefaultValue("")]
        public string PopupDragHandleControlID
        {
            get { return GetPropertyValue("PopupDragHandleControlID", ""); }
            set { SetPropertyValue("PopupDragHandleControlID", value); }
        }

        [ExtenderControlProperty]
        [DefaultValue("")]
        public string OnOkScript
        {
            get { return GetPropertyValue("OnOkScript", ""); }
            set { SetPropertyValue("OnOkScript", value); }
        }

        [ExtenderControlProperty]
        [DefaultValue("")]
        public string OnCancelScript
        {
            get { return GetPropertyValue("OnCancelScript", ""); }
            set { SetPropertyValue("OnCancelScript", value); }
        }

        [ExtenderControlProperty]
        [DefaultValue("")]
        public string BackgroundCssClass
        {
            get { return GetPropertyValue("BackgroundCssClass", ""); }
            set { SetPropertyValue("BackgroundCssClass", value); }
        }

        /// <summary>
        /// -1 leaves the popup centred horizontally.
        /// </summary>
        [ExtenderControlProperty]
        [DefaultValue(-1)]
        public int X
        {
            get { return GetPropertyValue("X", -1); }
            set { SetPropertyValue("X", value); }
        }

        /// <summary>
        /// -1 leaves the popup centred vertically.
        /// </summary>
        [ExtenderControlProperty]
        [DefaultValue(-1)]
        public int Y
        {
            get { return GetPropertyValue("Y", -1); }
            set { SetPropertyValue("Y", value); }
        }

        [ExtenderControlProperty]
        [ClientPropertyName("repositionMode")]
        [DefaultValue(ModalPopupRepositionMode.RepositionOnWindowResizeAndScroll)]
        public ModalPopupRepositionMode RepositionMode
        {
            get { return GetPropertyValue("RepositionMode", ModalPopupRepositionMode.RepositionOnWindowResizeAndScroll); }
            set { SetPropertyValue("RepositionMode", value); }
        }
    }

    /// <summary>
    /// When the popup is moved again to keep its place in the window.
    /// </summary>
    public enum ModalPopupRepositionMode
    {
        None = 0,
        RepositionOnWindowResize = 1,
        RepositionOnWindowScroll = 2,
        RepositionOnWindowResizeAndScroll = 3
    }
}
