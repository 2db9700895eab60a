// Stands in for the AjaxControlToolkit library, which no registry here serves.
using System.ComponentModel;
using System.Web.UI;

namespace AjaxControlToolkit
{
    /// <summary>
    /// Named by [RequiredScript] for the scripts every behaviour shares; the behaviours here need
    /// none beyond the framework's own.
    /// </summary>
    public static class CommonToolkitScripts
    {
    }

    /// <summary>
    /// Converts the path of a web service given in markup.
    /// </summary>
    public class ServicePathConverter : StringConverter
    {
    }

    /// <summary>
    /// The script manager that pages using these controls put on the page.
    /// </summary>
    public class ToolkitScriptManager : ScriptManager
    {
    }
}
