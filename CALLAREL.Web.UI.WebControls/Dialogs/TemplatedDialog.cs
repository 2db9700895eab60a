/*
 * A dialog whose body comes from a markup template. CreateChildControls adds a TemplateOwner
 * child. OnLoad fills that child from the DialogContent template, or from an empty template when
 * none is set. RenderDialogContent then writes the owner's children after the base content. The
 * owner emits no tag of its own, so the template's controls appear directly inside the dialog
 * markup.
 */
using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using AjaxControlToolkit;

namespace CALLAREL.Web.UI.WebControls.Dialogs
{
    public class TemplatedDialog : Dialog
    {
        private ITemplate _template;
        private TemplateOwner _templateOwner;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Makes sure the owner exists before the template is instantiated into it; without
            // this, the call below would reach a null owner if child controls had not been built
            // yet.
            EnsureChildControls();

            //Populate the DialogPanel with our template
            //If no template then use the default template
            ITemplate _actualTemplate = _template != null ? _template : new DefaultTemplate();
            _actualTemplate.InstantiateIn(_templateOwner);
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            // The template contents are instantiated within a TemplateOwner
            _templateOwner = new TemplateOwner();
            // The TemplateOwner is added to the panel
            Controls.Add(_templateOwner);
        }

        protected override void RenderDialogContent(HtmlTextWriter writer)
        {
            base.RenderDialogContent(writer);

            // Render the template contents
            _templateOwner.RenderControl(writer);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TemplateOwner Template
        {
            // Null until child controls have been created.
            get { return _templateOwner; }
        }

        [Browsable(false)]
        [DefaultValue(typeof(ITemplate), ""),
        Description("Dialog content"),
        PersistenceMode(PersistenceMode.InnerProperty),
        TemplateContainer(typeof(TemplatedDialog))]
        public virtual ITemplate DialogContent
        {
            get { return _template; }
            set
            {
                // The child controls are built before the template is stored, but the template is
                // only instantiated in OnLoad, so setting it after Load has no effect on the
                // current request.
                EnsureChildControls();
                _template = value;
            }
        }
    }

    [ToolboxItem(false)]
    public class TemplateOwner : WebControl
    {
        /// <summary>
        /// Both tag overrides write nothing, which drops the wrapping element that a WebControl
        /// normally renders around its children.
        /// </summary>
        public override void RenderBeginTag(HtmlTextWriter writer) { }

        public override void RenderEndTag(HtmlTextWriter writer) { }
    }

    /// <summary>
    /// Empty default template
    /// </summary>
    internal sealed class DefaultTemplate : ITemplate
    {
        #region ITemplate Members

        void ITemplate.InstantiateIn(Control owner)
        {
        }

        #endregion
    }
}
