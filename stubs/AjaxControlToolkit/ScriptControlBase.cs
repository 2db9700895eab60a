// Stands in for the AjaxControlToolkit library, which no registry here serves.
using System;
using System.Collections.Generic;
using System.Web.UI;

namespace AjaxControlToolkit
{
    /// <summary>
    /// A script control whose client component and scripts come from its attributes, with an
    /// optional client state field that travels with each postback.
    /// </summary>
    public class ScriptControlBase : ScriptControl
    {
        private readonly bool _enableClientState;
        private readonly HtmlTextWriterTag _tagKey;

        public ScriptControlBase(bool enableClientState, HtmlTextWriterTag tag)
        {
            _enableClientState = enableClientState;
            _tagKey = tag;
        }

        protected override HtmlTextWriterTag TagKey
        {
            get { return _tagKey; }
        }

        /// <summary>
        /// The id and name of the hidden input holding the client state.
        /// </summary>
        protected string ClientStateFieldID
        {
            get { return ClientID + "_ClientState"; }
        }

        /// <summary>
        /// The posted client state is handed on before the control's Load.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (_enableClientState && Page != null && Page.IsPostBack)
            {
                string clientState = Page.Request.Form[ClientStateFieldID];
                if (clientState != null)
                {
                    LoadClientState(clientState);
                }
            }
        }

        protected virtual void LoadClientState(string clientState)
        {
        }

        protected virtual string SaveClientState()
        {
            return null;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(writer);
            if (_enableClientState)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
                writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientStateFieldID);
                writer.AddAttribute(HtmlTextWriterAttribute.Name, ClientStateFieldID);
                writer.AddAttribute(HtmlTextWriterAttribute.Value, SaveClientState() ?? "");
                writer.RenderBeginTag(HtmlTextWriterTag.Input);
                writer.RenderEndTag();
            }
        }

        protected override IEnumerable<ScriptDescriptor> GetScriptDescriptors()
        {
            var descriptor = new ScriptControlDescriptor(ScriptObjectBuilder.GetClientType(GetType()), ClientID);
            ScriptObjectBuilder.DescribeComponent(descriptor, this);
            if (_enableClientState)
            {
                descriptor.AddProperty("clientStateField", ClientStateFieldID);
            }
            return new ScriptDescriptor[] { descriptor };
        }

        protected override IEnumerable<ScriptReference> GetScriptReferences()
        {
            return ScriptObjectBuilder.GetScriptReferences(GetType());
        }
    }
}
