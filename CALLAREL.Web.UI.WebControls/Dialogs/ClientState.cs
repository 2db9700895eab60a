/*
 * Holds one settable Show flag, which stays false until something assigns it.
 */
using System.Runtime.Serialization.Json;
using System.Web;
using System.Web.Script.Serialization;

namespace CALLAREL.Web.UI.WebControls.Dialogs
{
    public class ClientState
    {
        #region Properties
        public bool Show { get; set; } = false;
        #endregion Properties
    }
}
