using System.Collections.Generic;
using System.Web;
using System.Web.Script.Services;
using System.Web.Services;

namespace Example
{
    /// <summary>
    /// Gives the FlexibleDialog its body: the context key and the pass-through data it was sent.
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [ScriptService]
    public class ContentService : WebService
    {
        [WebMethod]
        public string GetContent(string contextKey, Dictionary<string, string> passThruData)
        {
            string visitor;
            passThruData.TryGetValue("visitor", out visitor);
            return HttpUtility.HtmlEncode("Content for " + contextKey + ", sent for " + visitor + ".");
        }
    }
}
