/*
 * Renders a modal dialog as a div holding a title bar, a body and a footer, and drives a
 * client-side script component built on the toolkit's modal popup. Designer properties are kept in
 * ViewState. In OnPreRender the ones that are set are copied into DialogPropertyCollection, keyed
 * to the element ids that RenderChildren later writes, and that collection is sent to the client.
 * A show flag and any other client values travel in ClientStateCollection, which SaveClientState
 * writes and LoadClientState reads back. A Show overload sets that flag. During an async postback
 * where the dialog is outside partial rendering, OnPreRender then registers a startup script that
 * opens it with the chosen title and content.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using AjaxControlToolkit;

namespace CALLAREL.Web.UI.WebControls.Dialogs
{
    /// <summary>
    /// The dialog's own script is registered with load order 3, after the modal popup script (1)
    /// and the DialogExtender script (2). Its client component can therefore build on both.
    /// </summary>
    [ClientScriptResourceAttribute("CALLAREL.DialogControl", "CALLAREL.Web.UI.WebControls.Dialogs.DialogControl.js", LoadOrder = 3),
     RequiredScriptAttribute(typeof(ModalPopupExtender), 1),
     RequiredScriptAttribute(typeof(DialogExtender), 2)]
    public class Dialog : ScriptControlBase
    {
        #region Constructors
        /// <summary>
        /// The true argument to the base constructor turns on client state, so SaveClientState and
        /// LoadClientState take part in each request. The host tag is a div, matching TagKey.
        /// </summary>
        public Dialog()
            : base(true, HtmlTextWriterTag.Div)
        {
            // Seeding "show" means the collection is never empty. SaveClientState depends on that,
            // because it always trims a trailing ", " after the last pair.
            ClientStateCollection["show"] = false;
        }
        #endregion

        #region Fields
        /// <summary>
        /// Lazily created backing stores for the three dictionary properties below. They are plain
        /// fields, not ViewState, so their contents last only for the current request.
        /// </summary>
        private Dictionary<string, object> _dialopProps;
        private Dictionary<string, object> _clientStates;
        private Dictionary<string, string> _servicePassThroughData;
        
        /// <summary>
        /// Chosen by the Show overload that was called. It decides which of title and content the
        /// partial-postback show script passes to the client; any other value is sent as null.
        /// </summary>
        private DialogShowMode _partialPostbackShowMode;

        private enum DialogShowMode {
            UpdateNothing,
            UpdateTitle,
            UpdateContent,
            UpdateTitleAndContent
        }
        #endregion
        #region Overridden Methods
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }
        
        /// <summary>
        /// Builds the client property set after the base pre-render has run. Each entry is added
        /// only when the matching option is on or set, so the client keeps its own defaults for
        /// missing keys.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // The behavior id is ClientID plus "_modalPopupBehavior". Both PopupControlID and
            // dynamicControlID point at elements that RenderChildren writes with the same ClientID
            // prefix.
            DialogPropertyCollection.Add("id", ModalPopupBehaviorId);
            DialogPropertyCollection.Add("PopupControlID", this.ClientID);
            DialogPropertyCollection.Add("dynamicControlID", this.ClientID + "_content");
            if (ShowTitlebarCloseButton)
            {
                DialogPropertyCollection.Add("CancelControlID", this.ClientID + "_close_top");
            }
            
            // -1 is the unset marker for X and Y, so 0 is still sent. For example, X = 0 passes
            // the check and adds "X": 0, while the default X = -1 adds nothing.
            if (X > -1)
            {
                DialogPropertyCollection.Add("X", X);
            }
            if (Y > -1)
            {
                DialogPropertyCollection.Add("Y", Y);
            }
            if (!String.IsNullOrEmpty(BackgroundCssClass))
            {
                DialogPropertyCollection.Add("BackgroundCssClass", BackgroundCssClass);
            }
            
            if (AllowDrag)
            {
                // The title bar div rendered with the "_top" suffix becomes the drag handle, so
                // dragging works only by that bar.
                DialogPropertyCollection.Add("PopupDragHandleControlID", this.ClientID + "_top");
            }

            if (!String.IsNullOrEmpty(ContentServicePath))
            {
                DialogPropertyCollection.Add("dynamicServicePath", ContentServicePath);
            }
            if (!string.IsNullOrEmpty(ContentServiceMethod))
            {
                DialogPropertyCollection.Add("dynamicServiceMethod", ContentServiceMethod);
            }
            if (!string.IsNullOrEmpty(ContentContextKey))
            {
                DialogPropertyCollection.Add("dynamicContextKey", ContentContextKey);
            }

            // The default mode is left out and only a non-default mode is sent, so the client
            // keeps its own default otherwise.
            if (RepositionMode != ModalPopupRepositionMode.RepositionOnWindowResizeAndScroll)
            {
                DialogPropertyCollection.Add("repositionMode", RepositionMode);
            }

            if (!String.IsNullOrEmpty(OnOkScript))
            {
                DialogPropertyCollection.Add("OnOkScript", OnOkScript);
            }
            if (!String.IsNullOrEmpty(OnCancelScript))
            {
                DialogPropertyCollection.Add("OnCancelScript", OnCancelScript);
            }

            if (ShowOkButton)
            {
                DialogPropertyCollection.Add("OkControlID", this.ClientID + "_ok");
            }

            // All three must hold: a Show overload set the flag in this request or it came back
            // through client state, the page is in an async postback, and AjaxHelper reports the
            // dialog is not being partially rendered. Only then is the dialog opened by a
            // registered startup script.
            if ((bool)ClientStateCollection["show"] && AjaxHelper.IsInAsyncPostBack(this.Page) && !AjaxHelper.IsControlInPartialRendering(this))
            {
                WritePartialPostbackShowClientCode();
            }

            // This runs after the show check, so a disabled dialog still queues its show script
            // but renders nothing. Show(title, content) sets Enabled and Visible so that it also
            // renders.
            this.Visible = this.Enabled;
        }

        #endregion
        #region New Methods

        /// <summary>
        /// Opens the dialog with no change to its title or body, so both show arguments are null.
        /// Enabled and Visible are left untouched.
        /// </summary>
        public virtual void Show()
        {
            _partialPostbackShowMode = DialogShowMode.UpdateNothing;
            ClientStateCollection["show"] = true;
        }

        /// <summary>
        /// Stores the new title and marks it to be passed to the client show call. The body is left
        /// as it is.
        /// </summary>
        public virtual void Show(string title)
        {
            this.Title = title;
            _partialPostbackShowMode = DialogShowMode.UpdateTitle;
            ClientStateCollection["show"] = true;
        }

        /// <summary>
        /// Unlike the other overloads, this one also forces Enabled and Visible on. A disabled
        /// dialog shown this way therefore still renders once OnPreRender copies Enabled into
        /// Visible.
        /// </summary>
        public virtual void Show(string title, String content)
        {
            this.Content = content;
            this.Title = title;
            this.Enabled = true;
            this.Visible = true;
            _partialPostbackShowMode = DialogShowMode.UpdateTitleAndContent;
            ClientStateCollection["show"] = true;
        }

        #endregion
        #region Rendering logic
        
        protected override HtmlTextWriterTag TagKey
        {
            get
            {
                return HtmlTextWriterTag.Div;
            }
        }

        /// <summary>
        /// Writes the inner markup in a fixed order: a title bar div ("_top", class "top"), a body
        /// div ("_content", class "body") and a footer div (class "bottom"). The ids must match
        /// those OnPreRender put into DialogPropertyCollection, or the client cannot find the drag
        /// handle, cancel control or dynamic content target.
        /// </summary>
        protected override void RenderChildren(HtmlTextWriter writer)
        {
            

            // Render the title bar
            writer.AddAttribute(HtmlTextWriterAttribute.Id, this.ClientID + "_top");
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "top");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);   // Start the title bar

            // The control's ToolTip becomes the title attribute of the heading. The caption anchor
            // inside it gets the "_caption" id and holds the Title text.
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "title");
            writer.AddAttribute(HtmlTextWriterAttribute.Title, ToolTip);
            writer.RenderBeginTag(HtmlTextWriterTag.H1);

            // Render the text into the title bar
            writer.AddAttribute(HtmlTextWriterAttribute.Id, this.ClientID + "_caption");
            writer.RenderBeginTag(HtmlTextWriterTag.A);
            writer.Write(Title);
            writer.RenderEndTag();   // Close the a tag

            writer.RenderEndTag();   // Close the header tag (H1)


            if (ShowTitlebarCloseButton)
            {
                // Close Button in the title bar
                writer.AddAttribute(HtmlTextWriterAttribute.Id, this.ClientID + "_close_top");
                writer.AddAttribute(HtmlTextWriterAttribute.Class, "close");
                writer.AddAttribute(HtmlTextWriterAttribute.Alt, CloseButtonToolTip);
                // Picks the close control's form. Text with no image gives a text button. Any
                // other case gives an image input. For example, Text "X" with Image "" gives a
                // button labelled X. Text "X" with Image "x.png" gives an image input using x.png.
                // Both empty gives an image input using the embedded close.gif resource.
                if (!string.IsNullOrEmpty(CloseButtonText) && string.IsNullOrEmpty(CloseButtonImage))
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Type, "button");
                    writer.AddAttribute(HtmlTextWriterAttribute.Value, CloseButtonText);
                }
                else
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Type, "image");
                    // When no image path is set, the URL comes from a web resource embedded in
                    // this assembly under that resource name.
                    string imgSrc = string.IsNullOrEmpty(CloseButtonImage) ? Page.ClientScript.GetWebResourceUrl(typeof(Dialog), "CALLAREL.Web.UI.WebControls.Dialogs.close.gif") : CloseButtonImage;
                    writer.AddAttribute(HtmlTextWriterAttribute.Src, imgSrc);
                }

                writer.RenderBeginTag(HtmlTextWriterTag.Input);   // Close button

                writer.RenderEndTag(); // end of close button
            }

            writer.RenderEndTag();   // Close the title bar container


            // Render the content
            writer.AddAttribute(HtmlTextWriterAttribute.Id, this.ClientID + "_content");
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "body");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);   // Start the content
            // The body is written through a virtual hook, so a subclass can replace the plain
            // Content string with its own markup.
            RenderDialogContent(writer);
            writer.RenderEndTag(); // end of the content


            // ok and close buttons
            writer.AddAttribute(HtmlTextWriterAttribute.Class, "bottom");
            writer.RenderBeginTag(HtmlTextWriterTag.Div);   // Start the footer

            // Footer buttons are also written through a virtual hook. The default writes at most
            // two plain inputs, OK and Close.
            RenderDialogFooter(writer);

            writer.RenderEndTag();   // Close the footer
        }


        protected virtual void RenderDialogContent(HtmlTextWriter writer)
        {
            writer.Write(Content);
        }
        protected virtual void RenderDialogFooter(HtmlTextWriter writer)
        {
            // Ok button
            if (ShowOkButton)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Type, "button");
                writer.AddAttribute(HtmlTextWriterAttribute.Value, "OK");
                // This "_ok" id is the one OnPreRender passes as OkControlID when ShowOkButton is
                // on, which is what links the button to the popup's OK handling.
                writer.AddAttribute(HtmlTextWriterAttribute.Id, this.ClientID + "_ok");
                writer.RenderBeginTag(HtmlTextWriterTag.Input);
                writer.RenderEndTag();
            }

            // close button
            if (ShowCloseButton)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Type, "button");
                writer.AddAttribute(HtmlTextWriterAttribute.Value, "Close");
                // The footer close input takes the "_close" id. The title bar close input takes
                // "_close_top", and only that one is added to the property collection here.
                writer.AddAttribute(HtmlTextWriterAttribute.Id, this.ClientID + "_close");
                writer.RenderBeginTag(HtmlTextWriterTag.Input);
                writer.RenderEndTag();
            }
        }
        #endregion
        #region Designable Properties

        /// <summary>
        /// Horizontal position stored in ViewState. -1, the value returned when nothing is stored,
        /// means no position is sent to the client.
        /// </summary>
        [DefaultValue(-1)]
        [Category("Behavior")]
        [Themeable(true)]
        [Bindable(true)]
        [PersistenceMode(PersistenceMode.Attribute)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public virtual int X
        {
            get
            {
                object obj = ViewState["X"];
                if (obj != null)
                {
                    return (int)obj;
                }
                
                return -1;
            }
            set
            {
                ViewState["X"] = value;
            }
        }

        /// <summary>
        /// Vertical position. It follows the same -1 unset rule as X.
        /// </summary>
        [DefaultValue(-1)]
        [Category("Behavior")]
        [Themeable(true)]
        [Bindable(true)]
        [PersistenceMode(PersistenceMode.Attribute)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public virtual int Y
        {
            get
            {
                object obj = ViewState["Y"];
                if (obj != null)
                {
                    return (int)obj;
                }

                return -1;
            }
            set
            {
                ViewState["Y"] = value;
            }
        }

        /// <summary>
        /// When nothing is stored this defaults to true, so the title bar is a drag handle unless
        /// it is set to false.
        /// </summary>
        [Category("Behavior")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [PersistenceMode(PersistenceMode.Attribute)]
        [NotifyParentProperty(true)]
        public virtual bool AllowDrag
        {
            get
            {
                object obj = ViewState["AllowDrag"];
                return ((obj == null) || (bool)obj);
            }
            set
            {
                ViewState["AllowDrag"] = value;
            }
        }

        /// <summary>
        /// Exposed to the client as targetControlId through the extender property attributes. It
        /// returns an empty string when unset.
        /// </summary>
        [ExtenderControlProperty]
        [ClientPropertyName("targetControlId")]
        [DefaultValue("")]
        [Category("Behavior")]
        [Bindable(true)]
        [IDReferenceProperty(typeof(WebControl))]
        [Themeable(false)]
        [PersistenceMode(PersistenceMode.Attribute)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public virtual string TargetControlId
        {
            get
            {
                object obj = ViewState["TargetControlId"];
                if (obj != null)
                {
                    return (string)obj;
                }
                else
                {
                    return string.Empty;
                }
            }
            set
            {
                ViewState["TargetControlId"] = value;
            }
        }
        
        /// <summary>
        /// When unset this returns the toolkit default mode, which OnPreRender leaves out of the
        /// client properties.
        /// </summary>
        [PersistenceMode(PersistenceMode.Attribute)]
        [Category("Behavior")]
        [DefaultValue(ModalPopupRepositionMode.RepositionOnWindowResizeAndScroll)]
        [NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ModalPopupRepositionMode RepositionMode
        {
            get
            {
                object obj = ViewState["RepositionMode"];
                if (obj != null)
                {
                    return (ModalPopupRepositionMode)obj;
                }
                return ModalPopupRepositionMode.RepositionOnWindowResizeAndScroll;
            }
            set
            {
                ViewState["RepositionMode"] = value;
            }
        }

        /// <summary>
        /// Script text passed to the client as OnOkScript only when it is not empty.
        /// </summary>
        [Category("Scripting")]
        [PersistenceMode(PersistenceMode.Attribute)]
        [DefaultValue("")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public virtual string OnOkScript
        {
            get
            {
                object obj = ViewState["OnOkScript"];
                if (obj != null)
                {
                    return (string)obj;
                }
                return "";
            }
            set
            {
                ViewState["OnOkScript"] = value;
            }
        }

        /// <summary>
        /// Script text passed as OnCancelScript only when it is not empty.
        /// </summary>
        [Category("Scripting")]
        [PersistenceMode(PersistenceMode.Attribute)]
        [DefaultValue("")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public virtual string OnCancelScript
        {
            get
            {
                object obj = ViewState["OnCancelScript"];
                if (obj != null)
                {
                    return (string)obj;
                }
                return "";
            }
            set
            {
                ViewState["OnCancelScript"] = value;
            }

        }

        /// <summary>
        /// Client event handler name. This and the Showing, Hiding and Hidden properties below
        /// return null, not an empty string, when unset, and are marked as client events.
        /// </summary>
        [ExtenderControlEvent]
        [Category("Scripting")]
        [PersistenceMode(PersistenceMode.Attribute)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public virtual string Shown
        {
            get
            {
                object obj = ViewState["Shown"];
                if (obj != null)
                {
                    return (string)obj;
                }
                return null;
            }
            set
            {
                ViewState["Shown"] = value;
            }
        }

        [Category("Scripting")]
        [PersistenceMode(PersistenceMode.Attribute)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        [ExtenderControlEvent]
        public virtual string Showing
        {
            get
            {
                object obj = ViewState["Showing"];
                if (obj != null)
                {
                    return (string)obj;
                }
                return null;
            }
            set
            {
                ViewState["Showing"] = value;
            }
        }

        [Category("Scripting")]
        [PersistenceMode(PersistenceMode.Attribute)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        [ExtenderControlEvent]
        public virtual string Hiding
        {
            get
            {
                object obj = ViewState["Hiding"];
                if (obj != null)
                {
                    return (string)obj;
                }
                return null;
            }
            set
            {
                ViewState["Hiding"] = value;
            }
        }

        [Category("Scripting")]
        [PersistenceMode(PersistenceMode.Attribute)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        [ExtenderControlEvent]
        public virtual string Hidden
        {
            get
            {
                object obj = ViewState["Hidden"];
                if (obj != null)
                {
                    return (string)obj;
                }
                return null;
            }
            set
            {
                ViewState["Hidden"] = value;
            }
        }

        /// <summary>
        /// Stored under the ViewState key "ShowCloseButton", which is separate from the key used by
        /// the ShowCloseButton property. When nothing is stored it defaults to true.
        /// </summary>
        [Category("Appearance")]
        [PersistenceMode(PersistenceMode.Attribute)]
        [DefaultValue(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        [Themeable(false)]
        [Bindable(true)]
        public virtual bool ShowTitlebarCloseButton
        {
            get
            {
                object obj = ViewState["ShowCloseButton"];
                return ((obj == null) || (bool)obj);
            }
            set
            {
                ViewState["ShowCloseButton"] = value;
            }
        }

        /// <summary>
        /// Defaults to false when unset. It drives both the footer OK input and the OkControlID
        /// client property.
        /// </summary>
        [Category("Appearance")]
        [PersistenceMode(PersistenceMode.Attribute)]
        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        [Themeable(true)]
        [Bindable(false)]
        [Description("")]
        public virtual bool ShowOkButton
        {
            get
            {
                object obj = ViewState["ShowOkButton"];
                return ((obj != null) && (bool)obj);
            }
            set
            {
                ViewState["ShowOkButton"] = value;
            }
        }

        /// <summary>
        /// Kept under the key "ShowCancelButton". It defaults to false and controls only the footer
        /// Close input.
        /// </summary>
        [Category("Appearance")]
        [PersistenceMode(PersistenceMode.Attribute)]
        [DefaultValue(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        [Themeable(true)]
        [Bindable(false)]
        [Description("")]
        public virtual bool ShowCloseButton
        {
            get
            {
                object obj = ViewState["ShowCancelButton"];
                return ((obj != null) && (bool)obj);
            }
            set
            {
                ViewState["ShowCancelButton"] = value;
            }
        }

        /// <summary>
        /// Used only when CloseButtonImage is empty. It turns the title bar close control into a
        /// text button.
        /// </summary>
        [Category("Appearance")]
        [PersistenceMode(PersistenceMode.Attribute)]
        [DefaultValue("")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        [Themeable(true)]
        [Bindable(false)]
        [Description("")]
        public virtual string CloseButtonText
        {
            get
            {
                object obj = ViewState["TitleBarCloseButtonText"];
                if (obj != null)
                {
                    return (string)obj;
                }
                return "";
            }
            set
            {
                ViewState["TitleBarCloseButtonText"] = value;
            }
        }

        /// <summary>
        /// Written as the close control's alt attribute. It falls back to "Close" when unset.
        /// </summary>
        [Category("Appearance")]
        [PersistenceMode(PersistenceMode.Attribute)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        [Themeable(false)]
        [Bindable(false)]
        [Description("Close")]
        public virtual string CloseButtonToolTip
        {
            get
            {
                object obj = ViewState["TitleBarCloseButtonToolTip"];
                if (obj != null)
                {
                    return (string)obj;
                }
                return "Close";
            }
            set
            {
                ViewState["TitleBarCloseButtonToolTip"] = value;
            }
        }

        /// <summary>
        /// A non-empty value always gives an image input with this source, even when
        /// CloseButtonText is also set.
        /// </summary>
        [Category("Appearance")]
        [PersistenceMode(PersistenceMode.Attribute)]
        [DefaultValue("")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        [Themeable(true)]
        [Bindable(false)]
        [Description("")]
        public virtual string CloseButtonImage
        {
            get
            {
                object obj = ViewState["TitleBarCloseButtonImage"];
                if (obj != null)
                {
                    return (string)obj;
                }
                return "";
            }
            set
            {
                ViewState["TitleBarCloseButtonImage"] = value;
            }
        }



        /// <summary>
        /// Passed to the client as BackgroundCssClass only when it is not empty.
        /// </summary>
        [Category("Appearance")]
        [PersistenceMode(PersistenceMode.Attribute)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        public virtual string BackgroundCssClass
        {
            get
            {
                object obj = ViewState["BackgroundCssClass"];
                if (obj != null)
                {
                    return (string)obj;
                }
                return "";
            }
            set
            {
                ViewState["BackgroundCssClass"] = value;
            }
        }

        /// <summary>
        /// Together with ContentServiceMethod and ContentContextKey, each non-empty value is sent
        /// as a separate dynamic* client property. None of them depends on the others being set.
        /// </summary>
        [Category("Dynamic Populate")]
        [Bindable(true)]
        [Description("")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        [Themeable(false)]
        [PersistenceMode(PersistenceMode.Attribute)]
        [TypeConverter(typeof(AjaxControlToolkit.ServicePathConverter))]
        [UrlProperty]
        public virtual string ContentServicePath
        {
            get
            {
                object obj = ViewState["ContentServicePath"];
                if (obj != null)
                {
                    return (string)obj;
                }
                return string.Empty;
            }
            set
            {
                ViewState["ContentServicePath"] = value;
            }
        }

        [Category("Dynamic Populate")]
        [Bindable(true)]
        [DefaultValue("")]
        [Description("")]
        [PersistenceMode(PersistenceMode.Attribute)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        [Themeable(false)]
        public virtual string ContentServiceMethod
        {
            get
            {
                object obj = ViewState["ContentServiceMethod"];
                if (obj != null)
                {
                    return (string)obj;
                }

                return string.Empty;
            }
            set
            {
                ViewState["ContentServiceMethod"] = value;
            }
        }

        /// <summary>
        /// Stored under the ViewState key "DynamicContextKey", not under its own property name.
        /// </summary>
        [Category("Dynamic Populate")]
        [Bindable(true)]
        [DefaultValue("")]
        [Description("")]
        [PersistenceMode(PersistenceMode.Attribute)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        [Themeable(false)]
        public virtual string ContentContextKey
        {
            get
            {
                object obj = ViewState["DynamicContextKey"];
                if (obj != null)
                {
                    return (string)obj;
                }
                return string.Empty;
            }
            set
            {
                ViewState["DynamicContextKey"] = value;
            }
        }
        

        /// <summary>
        /// Sent directly to the client as contentUrl through the extender property attributes, not
        /// through DialogPropertyCollection.
        /// </summary>
        [Category("Dynamic Populate")]
        [Bindable(true)]
        [DefaultValue("")]
        [Description("")]
        [PersistenceMode(PersistenceMode.Attribute)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        [Themeable(false)]
        [ExtenderControlProperty]
        [ClientPropertyName("contentUrl")]
        public virtual string ContentUrl
        {
            get
            {
                object obj = ViewState["ContentUrl"];
                if (obj != null)
                {
                    return (string)obj;
                }
                return string.Empty;
            }
            set
            {
                ViewState["ContentUrl"] = value;
            }
        }

        /// <summary>
        /// Rendered into the caption anchor. It is also sent, with quotes escaped, by the
        /// partial-postback show script when the mode includes the title.
        /// </summary>
        [Category("Appearance")]
        [PersistenceMode(PersistenceMode.Attribute)]
        [Themeable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        [Bindable(true)]
        [DefaultValue("")]
        public virtual string Title
        {
            get
            {
                object titleObject = ViewState["Title"];

                if (titleObject != null)
                    return (string)titleObject;
                else
                    return "";
            }

            set
            {
                ViewState["Title"] = value;
            }
        }

        /// <summary>
        /// Written as the body by RenderDialogContent. It is also sent to the client show call when
        /// the mode includes content.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue("")]
        [Bindable(true)]
        [PersistenceMode(PersistenceMode.Attribute)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [NotifyParentProperty(true)]
        [Themeable(false)]
        public virtual string Content
        {
            get
            {
                object titleObject = ViewState["Content"];

                if (titleObject != null)
                    return (string)titleObject;
                else
                    return "";
            }

            set
            {
                ViewState["Content"] = value;
            }
        }

        #endregion
        #region Hidden / Auxilary Properties
        
        /// <summary>
        /// Created on first read and filled during OnPreRender. It is serialized to the client as
        /// modalPopupProperties. Anything a caller adds before pre-render under a key OnPreRender
        /// also uses will collide with OnPreRender's Add calls.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [ExtenderControlProperty(true, true)]
        [ClientPropertyName("modalPopupProperties")]
        public Dictionary<string, object> DialogPropertyCollection
        {
            get
            {
                if (_dialopProps == null)
                {
                    _dialopProps = new Dictionary<string, object>();
                }
                return _dialopProps;
            }
        }

        /// <summary>
        /// Created on first read and sent to the client as passThruData. Callers fill it through
        /// AddOrUpdateServicePassThruData.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [ExtenderControlProperty(true, true)]
        [ClientPropertyName("passThruData")]
        public virtual Dictionary<string, string> ServicePassThruData
        {
            get
            {
                if (_servicePassThroughData == null)
                {
                    _servicePassThroughData = new Dictionary<string, string>();
                }
                return _servicePassThroughData;
            }
            private set
            {
                _servicePassThroughData = value;
            }
        }

        /// <summary>
        /// Holds the values that round-trip through client state, keyed by name. "show" is seeded
        /// by the constructor and set by the Show overloads.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected Dictionary<string, object> ClientStateCollection
        {
            get
            {
                if (_clientStates == null)
                {
                    _clientStates = new Dictionary<string, object>();
                }
                return _clientStates;
            }
            set
            {
                _clientStates = value;
            }
        }
        /// <summary>
        /// Used as the "id" client property of the popup behavior. A subclass can override it to
        /// use a different id.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual string ModalPopupBehaviorId
        {
            get
            {
                return this.ClientID + "_modalPopupBehavior";
            }
        }
        #endregion
        #region Client State Loading....
        /// <summary>
        /// Parses the flat object written by SaveClientState. It has no nesting and no escapes.
        /// Pairs are split on ',', so a value holding one is cut at that point, and each pair at
        /// its first ':', so a value such as a time keeps its colons. Pairs without a ':' are
        /// skipped.
        /// </summary>
        protected override void LoadClientState(string clientState)
        {
            //parseses the string, and converts the values into an object
            //set the key value pairs into the client state collection            

            clientState = clientState.TrimStart('{').TrimEnd('}');

            // Splits the text into pairs and converts each value. A quoted value becomes a
            // DateTime if it parses as one, a char if one character long, and a string otherwise.
            // An unquoted value becomes an int, then a bool, then a raw string. For example,
            // {"show": true, "X": 5} gives show = true (bool) and X = 5 (int).
            foreach (string property in clientState.Split(','))
            {
                string[] propertyData = property.Split(new char[] { ':' }, 2);
                if (propertyData.Length > 1)
                {
                    propertyData[0] = propertyData[0].Trim();
                    propertyData[1] = propertyData[1].Trim();

                    object storeObj;
                    // A quoted value never reaches the int or bool checks, so "true" in quotes
                    // stays a string. A one-character string saved by SaveClientState comes back
                    // as a char, not a string.
                    if (propertyData[1].StartsWith("\"") && propertyData[1].EndsWith("\""))
                    {
                        propertyData[1] = propertyData[1].Substring(1, propertyData[1].Length - 2);

                        DateTime dateValue;
                        if (DateTime.TryParse(propertyData[1], out dateValue))
                        {
                            storeObj = dateValue;
                        }
                        else if (propertyData[1].Length == 1)
                        {
                            storeObj = propertyData[1].ToCharArray()[0];
                        }
                        else
                        {
                            storeObj = propertyData[1];
                        }
                    }
                    else
                    {
                        int intValue;
                        if (int.TryParse(propertyData[1], out intValue))
                        {
                            storeObj = intValue;
                        }
                        else
                        {
                            bool boolValue;
                            if (Boolean.TryParse(propertyData[1], out boolValue))
                            {
                                storeObj = boolValue;
                            }
                            else
                            {
                                storeObj = propertyData[1];
                            }
                        }
                    }

                    // Quotes are stripped from the key, and an existing key is overwritten.
                    // Loading therefore replaces the constructor's show = false with the posted
                    // value instead of throwing on a duplicate.
                    string key = propertyData[0].TrimStart('\"').TrimEnd('\"');
                    if (ClientStateCollection.ContainsKey(key))
                    {
                        ClientStateCollection[key] = storeObj;
                    }
                    else
                    {
                        ClientStateCollection.Add(key, storeObj);
                    }

                }
            }
        }
        #endregion
        #region Client state saving
        /// <summary>
        /// Writes every pair of ClientStateCollection in the flat form LoadClientState reads.
        /// Strings, chars and DateTimes are quoted, bools are lower-cased, and anything else uses
        /// ToString unquoted.
        /// </summary>
        protected override string SaveClientState()
        {
            StringBuilder builder = new StringBuilder(128);
            //use the styles defined by the dialog json data type.            
            builder.Append("{");
            foreach (KeyValuePair<string, object> pair in ClientStateCollection)
            {
                object value = pair.Value;
                string strValue = "";

                if (value is string || value is char || value is DateTime)
                {
                    strValue = string.Format(@"""{0}""", value);
                }
                else if (value is bool)
                {
                    // Lower-casing turns True into true, which Boolean.TryParse accepts when the
                    // state is loaded back.
                    strValue = value.ToString().ToLower();
                }
                else
                {
                    strValue = value.ToString();
                }

                builder.AppendFormat(@"""{0}"": {1}, ", pair.Key, strValue);
            }
            // Drops the ", " written after the final pair. For example, {"show": false} is built
            // as {"show": false, and becomes {"show": false} after the trim and the closing brace.
            builder.Remove(builder.Length - 2, 2);
            builder.Append("}");

            return builder.ToString();

        }
        #endregion
        #region Helper Methods
        /// <summary>
        /// Looks for a control by id, first on the page, then in this control's naming container
        /// and each container above it. It returns the first match found, or null if none has it.
        /// </summary>
        internal Control FindPageControl(string id)
        {
            // Check for non-page controls
            Control ctl = Page.FindControl(id);

            // Check for containing controls
            for (Control container = NamingContainer;
                ctl == null && container != null;
                ctl = container.FindControl(id), container = container.NamingContainer)
            {
            }

            return ctl;
        }

        /// <summary>
        /// Builds and registers a one-time startup script that finds the client component by
        /// ClientID and calls show(title, content, extras...). For example, Show("Hi") with no
        /// extra arguments gives dialog.show('Hi', null).
        /// </summary>
        private void WritePartialPostbackShowClientCode()
        {
            List<object> additionalArgs = GetAdditionalShowArguments();

            //get the additional parameters, titleText (if specified), contentText (if specified)            

            string showCodeFormat = @"
                Sys.Application.add_load(dialogLoader);

                function dialogLoader() {{                    
                    var dialog = $find('{0}');
                    dialog.show({1}, {2}{3});
                    Sys.Application.remove_load(dialogLoader);    
                }};";
            string contentArg = (_partialPostbackShowMode == DialogShowMode.UpdateContent ||
                _partialPostbackShowMode == DialogShowMode.UpdateTitleAndContent) ? @"'" + AjaxHelper.EscapeQuotes(Content) + @"'" : "null";

            string titleArg = (_partialPostbackShowMode == DialogShowMode.UpdateTitle ||
                _partialPostbackShowMode == DialogShowMode.UpdateTitleAndContent) ? @"'" + AjaxHelper.EscapeQuotes(Title) + @"'" : "null";

            string additionalArgString = "";
            // Extra arguments are appended after the content argument. Strings are quoted and
            // escaped, and other values use their ToString. For example, "a" and 3 give , 'a', 3.
            foreach (object arg in additionalArgs)
            {
                if (arg is string)
                {
                    additionalArgString += string.Format(", '{0}'", AjaxHelper.EscapeQuotes((string)arg));
                }
                else
                {
                    additionalArgString += string.Format(", {0}", arg);
                }
            }

            showCodeFormat = string.Format(showCodeFormat, this.ClientID, titleArg, contentArg, additionalArgString);

            string scriptKey = string.Format("{0}_ShowCode", this.ClientID);
            // The key is built from ClientID, so two dialogs with the same ID in different naming
            // containers each register their own show script.
            ScriptManager.RegisterStartupScript(this.Page, typeof(Page), scriptKey, showCodeFormat, true);
            
        }

        /// <summary>
        /// Hook for subclasses to append values to the client show call. By default it adds none.
        /// </summary>
        protected virtual List<object> GetAdditionalShowArguments()
        {
            List<object> additionArgs = new List<object>();
            return additionArgs;
        }

        //this holds data to be passed back and forth between Service and UI.
        public void AddOrUpdateServicePassThruData(string key, string value)
        {            
            // Replaces the value of an existing key or adds a new pair. Calling it twice with key
            // "k" leaves a single entry holding the second value.
            if (ServicePassThruData.ContainsKey(key))
            {
                ServicePassThruData[key] = value;
                return;
            }
            ServicePassThruData.Add(key, value);
        }
        #endregion
        
    }
}
