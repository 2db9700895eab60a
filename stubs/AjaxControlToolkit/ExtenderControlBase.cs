// Stands in for the AjaxControlToolkit library, which no registry here serves.
using System.Collections.Generic;
using System.Web.UI;

namespace AjaxControlToolkit
{
    /// <summary>
    /// An extender whose client behaviour and scripts come from its attributes.
    /// </summary>
    public class ExtenderControlBase : ExtenderControl
    {
        protected T GetPropertyValue<T>(string propertyName, T nullValue)
        {
            object value = ViewState[propertyName];
            return value == null ? nullValue : (T)value;
        }

        protected void SetPropertyValue<T>(string propertyName, T value)
        {
            ViewState[propertyName] = value;
        }

        protected override IEnumerable<ScriptDescriptor> GetScriptDescriptors(Control targetControl)
        {
            var descriptor = new ScriptBehaviorDescriptor(ScriptObjectBuilder.GetClientType(GetType()), targetControl.ClientID);
            ScriptObjectBuilder.DescribeComponent(descriptor, this);
            return new ScriptDescriptor[] { descriptor };
        }

        protected override IEnumerable<ScriptReference> GetScriptReferences()
        {
            return ScriptObjectBuilder.GetScriptReferences(GetType());
        }
    }
}
