/*
 * A dialog that shows another page inside an iframe. The iframe is built in CreateChildControls
 * and rendered after the base dialog content. Its CSS class is kept on the iframe element, while
 * the URL and the load-on-init flag are kept in view state. Show stores the URL before it calls
 * the base Show, and GetAdditionalShowArguments passes that URL to the base as the single extra
 * show argument.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.HtmlControls;
using System.Web.UI;
using AjaxControlToolkit;
using System.ComponentModel;

namespace CALLAREL.Web.UI.WebControls.Dialogs
{
    [RequiredScript(typeof(Dialog), 1)]
    [ClientScriptResource("CALLAREL.IFrameDialogControl", "CALLAREL.Web.UI.WebControls.Dialogs.IFrameDialogControl.js", LoadOrder = 2)]
    public class IFrameDialog : Dialog
    {
        private HtmlGenericControl _iframe;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            // The iframe is created again on each CreateChildControls call, and its ID comes from
            // the dialog's ID: a dialog with ID "Help" gets a frame named "Help_frame", and a
            // dialog with no ID gets just "_frame".
            _iframe = new HtmlGenericControl("iframe");

            // Set up IFrame defaults
            _iframe.ID = this.ID + "_frame";
            // The border is removed through both CSS and the frameborder attribute, and a width
            // and height of 100% make the frame fill its containing element.
            _iframe.Style["border"] = "0";
            _iframe.Attributes["frameborder"] = "0";
            _iframe.Attributes["width"] = "100%";
            _iframe.Attributes["height"] = "100%";

            // Add the IFrame to the page
            this.Controls.Add(_iframe);
        }

        protected override void RenderDialogContent(HtmlTextWriter writer)
        {
            // The base content is written first, so the iframe markup comes after whatever the
            // base dialog renders.
            base.RenderDialogContent(writer);

            _iframe.RenderControl(writer);
        }

        /// <summary>
        /// Returns exactly one extra argument, the current FrameUrl, which is an empty string when
        /// no URL was set.
        /// </summary>
        protected override List<object> GetAdditionalShowArguments()
        {
            List<object> result = new List<object>();
            result.Add(this.FrameUrl);

            return result;
        }

        /// <summary>
        /// Shows the dialog
        /// </summary>
        /// <param name="text"></param>
        /// <param name="caption"></param>
        /// <param name="frameUrl"></param>
        /// 
        public virtual void Show(string text, string caption, string frameUrl)
        {
            // The URL is stored before the base Show runs, so anything the base reads during Show
            // already sees the new value.
            this.FrameUrl = frameUrl;
            base.Show(caption, text);
        }

        #region Properties

        [Themeable(true)]
        [Category("CSS Classes")]
        [PersistenceMode(PersistenceMode.Attribute)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        [DefaultValue("")]
        [Description("")]
        [Bindable(true)]
        public virtual string FrameCssClass
        {
            get
            {
                // The frame is created here as in the setter, so the class can be read before
                // child controls exist.
                this.EnsureChildControls();
                return _iframe.Attributes["class"];
            }
            set
            {
                this.EnsureChildControls();
                // The class is written onto the iframe's own attributes rather than into view
                // state, so it appears as the frame's class attribute when the frame renders.
                _iframe.Attributes["class"] = value;
            }
        }

        [ExtenderControlProperty]
        [UrlProperty]
        [Themeable(false)]
        [Category("Behavior")]
        [DefaultValue("")]
        [Description("")]
        [Bindable(true)]
        public virtual string FrameUrl
        {
            get
            {
                object value = ViewState["FrameUrl"];
                // An entry that was never set, or that holds null, reads back as an empty string,
                // never null.
                if (value != null)
                    return ((string)(value));
                return "";
            }
            set
            {
                ViewState["FrameUrl"] = value;
            }
        }

        [Bindable(true)]
        [DefaultValue(false),
        Category("Behavior"),
        Themeable(false),
        Description(""),
        ExtenderControlProperty(),
        ClientPropertyName("loadOnInit")]
        public virtual bool LoadOnInit
        {
            get
            {
                // Reads as false until a value is stored, and the client script sees this property
                // under the name loadOnInit.
                object b = ViewState["LoadOnInit"];
                return b == null ? false : (bool)b;
            }
            set
            {
                ViewState["LoadOnInit"] = value;
            }
        }
         #endregion
    }
}
