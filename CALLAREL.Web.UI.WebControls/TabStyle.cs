/*
 * A Style subclass for tabs that redeclares the inherited BorderStyle and BorderColor as private,
 * forwarding properties.
 */
using ComponentModel = System.ComponentModel;
using Design = System.Web.UI.Design;
using Drawing = System.Drawing;
using WebControls = System.Web.UI.WebControls;

namespace CALLAREL.Web.UI.WebControls
{
    public class TabStyle : System.Web.UI.WebControls.Style
    {
        public TabStyle()
        {

        }

        /// <summary>
        /// Being private, these shadow the base properties only inside this class, so outside
        /// callers still reach the inherited public ones.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        private new System.Web.UI.WebControls.BorderStyle BorderStyle { get { return base.BorderStyle; } set { base.BorderStyle = value; } }
        [System.ComponentModel.Browsable(false)]
        private new System.Drawing.Color BorderColor { get { return base.BorderColor; } set { base.BorderColor = value; } }
    }
}
