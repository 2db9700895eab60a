// Stands in for the AjaxControlToolkit library, which no registry here serves.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Web.Script.Serialization;
using System.Web.UI;

namespace AjaxControlToolkit
{
    /// <summary>
    /// Builds the script descriptors and references of the toolkit's controls and extenders
    /// from their attributes.
    /// </summary>
    internal static class ScriptObjectBuilder
    {
        /// <summary>
        /// The client type named by the nearest [ClientScriptResource] of the type.
        /// </summary>
        public static string GetClientType(Type type)
        {
            var attribute = (ClientScriptResourceAttribute)Attribute.GetCustomAttribute(type, typeof(ClientScriptResourceAttribute), true);
            return attribute == null ? null : attribute.ComponentType;
        }

        /// <summary>
        /// Adds a property for each [ExtenderControlProperty] and an event for each set
        /// [ExtenderControlEvent] of the control.
        /// </summary>
        public static void DescribeComponent(ScriptComponentDescriptor descriptor, Control control)
        {
            foreach (PropertyInfo property in control.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                var clientName = (ClientPropertyNameAttribute)Attribute.GetCustomAttribute(property, typeof(ClientPropertyNameAttribute), true);
                var propertyAttribute = (ExtenderControlPropertyAttribute)Attribute.GetCustomAttribute(property, typeof(ExtenderControlPropertyAttribute), true);
                if (propertyAttribute != null && propertyAttribute.IsScriptProperty)
                {
                    object value = property.GetValue(control, null);
                    if (value == null)
                    {
                        continue;
                    }
                    string name = clientName != null ? clientName.PropertyName : property.Name;
                    // An id reference reaches the client as the client id of the control it names.
                    if (value is string && ((string)value).Length > 0 && Attribute.IsDefined(property, typeof(IDReferencePropertyAttribute), true))
                    {
                        Control target = FindControl(control, (string)value);
                        if (target != null)
                        {
                            value = target.ClientID;
                        }
                    }
                    if (propertyAttribute.UseJsonSerialization)
                    {
                        descriptor.AddScriptProperty(name, new JavaScriptSerializer().Serialize(value));
                    }
                    else
                    {
                        descriptor.AddProperty(name, value);
                    }
                }
                else if (Attribute.IsDefined(property, typeof(ExtenderControlEventAttribute), true))
                {
                    string handler = property.GetValue(control, null) as string;
                    if (!string.IsNullOrEmpty(handler))
                    {
                        string name = clientName != null ? clientName.PropertyName : char.ToLowerInvariant(property.Name[0]) + property.Name.Substring(1);
                        descriptor.AddEvent(name, handler);
                    }
                }
            }
        }

        /// <summary>
        /// Looks for the control in each naming container outward from the given control.
        /// </summary>
        public static Control FindControl(Control control, string id)
        {
            Control found = null;
            for (Control container = control.NamingContainer; found == null && container != null; container = container.NamingContainer)
            {
                found = container.FindControl(id);
            }
            return found ?? control.Page.FindControl(id);
        }

        /// <summary>
        /// The scripts of the types named by [RequiredScript], followed recursively, then those of
        /// the class chain's own [ClientScriptResource], each once.
        /// </summary>
        public static IEnumerable<ScriptReference> GetScriptReferences(Type type)
        {
            var references = new List<ScriptReference>();
            AddScriptReferences(type, references, new HashSet<Type>());
            return references;
        }

        private static void AddScriptReferences(Type type, List<ScriptReference> references, HashSet<Type> visited)
        {
            if (type == null || type == typeof(object) || !visited.Add(type))
            {
                return;
            }
            AddScriptReferences(type.BaseType, references, visited);

            var required = type.GetCustomAttributes(typeof(RequiredScriptAttribute), false).Cast<RequiredScriptAttribute>();
            foreach (RequiredScriptAttribute attribute in required.OrderBy(a => a.LoadOrder))
            {
                AddScriptReferences(attribute.ExtenderType, references, visited);
            }

            var own = type.GetCustomAttributes(typeof(ClientScriptResourceAttribute), false).Cast<ClientScriptResourceAttribute>();
            foreach (ClientScriptResourceAttribute attribute in own.OrderBy(a => a.LoadOrder))
            {
                string assembly = type.Assembly.FullName;
                if (!references.Any(r => r.Name == attribute.ResourcePath && r.Assembly == assembly))
                {
                    references.Add(new ScriptReference(attribute.ResourcePath, assembly));
                }
            }
        }
    }
}
