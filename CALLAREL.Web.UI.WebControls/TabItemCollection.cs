using System.Collections;
using System.Web.UI;

namespace CALLAREL.Web.UI.WebControls
{
    /// <summary>
    /// The tabs of a TabStrip. Its view state holds every tab, so tabs added in code on the first
    /// request come back on postbacks, and the tabs declared in markup come back with their
    /// Selected flags.
    /// </summary>
    public class TabItemCollection : CollectionBase, IStateManager
    {
        private bool _isTrackingViewState;

        public TabItem this[int index]
        {
            get { return (TabItem)List[index]; }
        }

        public int Add(TabItem item)
        {
            if (_isTrackingViewState)
            {
                ((IStateManager)item).TrackViewState();
            }
            return List.Add(item);
        }

        #region IStateManager Members
        bool IStateManager.IsTrackingViewState
        {
            get { return _isTrackingViewState; }
        }

        /// <summary>
        /// The saved tabs replace those declared in markup.
        /// </summary>
        void IStateManager.LoadViewState(object state)
        {
            if (state == null)
            {
                return;
            }
            Clear();
            foreach (object itemState in (object[])state)
            {
                TabItem item = new TabItem();
                Add(item);
                ((IStateManager)item).LoadViewState(itemState);
            }
        }

        object IStateManager.SaveViewState()
        {
            object[] state = new object[Count];
            for (int i = 0; i < Count; i++)
            {
                state[i] = ((IStateManager)this[i]).SaveViewState();
            }
            return state;
        }

        void IStateManager.TrackViewState()
        {
            _isTrackingViewState = true;
            foreach (TabItem item in this)
            {
                ((IStateManager)item).TrackViewState();
            }
        }
        #endregion
    }
}
