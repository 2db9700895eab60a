using System;
using System.Web;
using System.Web.UI;
using AjaxControlToolkit;
using System.Runtime.Serialization.Json;
using System.Text;
using System.IO;

namespace CALLAREL.Web.UI.WebControls.Dialogs
{
    /// <summary>
    /// Contains AJAX utility methods
    /// </summary>
    public static class AjaxHelper
    {
        /// <summary>
        /// Provides thread safety when working with reflection
        /// </summary>
        private static readonly object ReflectionLock = new object();

        /// <summary>
        /// Determines whether AJAX library is installed on the client
        /// </summary>
        /// <value>
        /// 	<c>true</c> if AJAX library (System.Web.Extensions) is installed; otherwise, <c>false</c>.
        /// </value>
        public static bool IsAjaxInstalled
        {
            get
            {
                // try to find AJAX type
                Type ajaxType;
                lock (ReflectionLock)
                {
                    ajaxType = Type.GetType("System.Web.UI.ScriptManager, System.Web.Extensions, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31BF3856AD364E35", false);
                }
                return ajaxType != null;
            }
        }

        /// <summary>
        /// Gets the combined script manager of the page.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <returns>The <c>ToolkitScriptManager</c> instance</returns>
        public static ToolkitScriptManager GetScriptManager(Page page)
        {
            // This is a direct cast, so a page whose script manager is a plain ScriptManager
            // rather than a ToolkitScriptManager throws InvalidCastException; a page with no
            // script manager yields null.
            return (ToolkitScriptManager)ScriptManager.GetCurrent(page);
        }

        /// <summary>
        /// Determines whether the page is being updated in async postback.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <returns>
        /// 	<c>true</c> if the specified page is in async postback; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsInAsyncPostBack(Page page)
        {
            var scriptManager = GetScriptManager(page);
            // A page without a script manager is treated as a full postback.
            return scriptManager != null && scriptManager.IsInAsyncPostBack;
        }

        /// <summary>
        /// Determines whether control is being rendered as a part of asynchronous postback
        /// </summary>
        /// <param name="control">The control.</param>
        /// <returns>
        /// 	<c>true</c> if control is being rendered as a part of async postback; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsControlInPartialRendering(Control control)
        {
            // The walk starts at the parent, so an UpdatePanel passed in itself is not checked;
            // any enclosing panel that is partially rendering is enough.
            var parent = control.Parent;
            while (parent != null)
            {
                if (parent is UpdatePanel && ((UpdatePanel)parent).IsInPartialRendering)
                {
                    return true;
                }
                parent = parent.Parent;
            }
            return false;
        }

        /// <summary>
        /// Adds a script reference to the combined script manager of the page.
        /// </summary>
        /// <param name="page">The page.</param>
        /// <param name="scriptRef">The script reference.</param>
        public static void AddScriptReference(Page page, ScriptReference scriptRef)
        {
            // The reference is silently dropped when the page has no script manager.
            var scriptManager = (ToolkitScriptManager)ScriptManager.GetCurrent(page);
            if (scriptManager != null)
            {
                scriptManager.Scripts.Add(scriptRef);
            }
        }

        public static string EscapeQuotes(string text)
        {
            // Only single quotes are escaped, for use inside a single-quoted script literal;
            // backslashes already in the text are left as they are, and null text throws.
            return text.Replace("'", "\\'");
        }

        /// <summary>
        /// Serializes instance to json
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="instance"></param>
        /// <returns></returns>
        public static string SerializeToJson<T>(T instance)
        {
            // Instantiate serializer
            DataContractJsonSerializer json = new DataContractJsonSerializer(typeof(T));
            string jsonValue = "";

            // Create memory stream from instance
            using (MemoryStream stream = new System.IO.MemoryStream())
            {
                json.WriteObject(stream, instance);
                // The serializer writes UTF-8, so the bytes are decoded as UTF-8 here.
                jsonValue = Encoding.UTF8.GetString(stream.ToArray());
            }

            return jsonValue;
        }

        /// <summary>
        /// Deserializes from  json to instance
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="json"></param>
        /// <returns></returns>
        public static T DeserializeFromJson<T>(string json)
        {
            T instance = Activator.CreateInstance<T>();
            // The text is encoded as UTF-16 before reading, which the JSON reader accepts by
            // detecting the encoding; the instance created above is replaced by the deserialized
            // one, so T needs a public parameterless constructor.
            using (MemoryStream stream = new System.IO.MemoryStream(Encoding.Unicode.GetBytes(json)))
            {
                DataContractJsonSerializer jsonInstance = new DataContractJsonSerializer(typeof(T));
                instance = (T)jsonInstance.ReadObject(stream);
            }
            return instance;
        }
    }
}
