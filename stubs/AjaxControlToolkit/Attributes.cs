// Stands in for the AjaxControlToolkit library, which no registry here serves.
using System;

namespace AjaxControlToolkit
{
    /// <summary>
    /// Names the client type of a control and the embedded script that defines it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class ClientScriptResourceAttribute : Attribute
    {
        public ClientScriptResourceAttribute(string componentType, string resourcePath)
        {
            ComponentType = componentType;
            ResourcePath = resourcePath;
        }

        public string ComponentType { get; private set; }

        public string ResourcePath { get; private set; }

        /// <summary>
        /// Scripts of one class chain load in rising order.
        /// </summary>
        public int LoadOrder { get; set; }
    }

    /// <summary>
    /// Names a type whose scripts must load before those of the class carrying it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequiredScriptAttribute : Attribute
    {
        public RequiredScriptAttribute(Type extenderType) : this(extenderType, 0) { }

        public RequiredScriptAttribute(Type extenderType, int loadOrder)
        {
            ExtenderType = extenderType;
            LoadOrder = loadOrder;
        }

        public Type ExtenderType { get; private set; }

        public int LoadOrder { get; private set; }
    }

    /// <summary>
    /// Marks a property that is sent to the client component.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class ExtenderControlPropertyAttribute : Attribute
    {
        public ExtenderControlPropertyAttribute() : this(true, false) { }

        public ExtenderControlPropertyAttribute(bool isScriptProperty, bool useJsonSerialization)
        {
            IsScriptProperty = isScriptProperty;
            UseJsonSerialization = useJsonSerialization;
        }

        public bool IsScriptProperty { get; private set; }

        /// <summary>
        /// When true the value reaches the client as a JSON object.
        /// </summary>
        public bool UseJsonSerialization { get; private set; }
    }

    /// <summary>
    /// Marks a property that names a client handler for an event of the component.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class ExtenderControlEventAttribute : Attribute
    {
    }

    /// <summary>
    /// The name under which a property reaches the client.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class ClientPropertyNameAttribute : Attribute
    {
        public ClientPropertyNameAttribute(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; private set; }
    }
}
