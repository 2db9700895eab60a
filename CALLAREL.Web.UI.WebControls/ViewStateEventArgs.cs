/*
 * Event data that carries one view-state object, set by the constructor and readable or
 * replaceable through StateInfo.
 */
using System;

namespace CALLAREL.Web.UI.WebControls
{
    public class ViewStateEventArgs : EventArgs
    {
        public ViewStateEventArgs(Object stateInfo)
        {
            StateInfo = stateInfo;
        }

        private Object _stateInfo;

        public Object StateInfo
        {
            get { return _stateInfo; }
            set { _stateInfo = value; }
        }
    }
}
