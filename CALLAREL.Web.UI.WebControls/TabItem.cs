using System.ComponentModel;
using System.Web.UI;

namespace CALLAREL.Web.UI.WebControls
{
    /// <summary>
    /// One tab of a TabStrip. Its settings live in its own view state, which the TabItemCollection
    /// saves and restores.
    /// </summary>
    [ToolboxItem(false)]
    public class TabItem : IStateManager
    {
        private StateBag _viewState;

        public TabItem() { }

        public TabItem(string text)
        {
            Text = text;
        }

        #region Properties
        /// <summary>The view state container for this tab.</summary>
        protected StateBag ViewState
        {
            get
            {
                if (_viewState == null)
                {
                    _viewState = new StateBag(false);
                }
                return _viewState;
            }
        }

        [Category("Appearance")]
        [DefaultValue("")]
        [Bindable(true)]
        [NotifyParentProperty(true)]
        public virtual string Text
        {
            get
            {
                object obj = ViewState["Text"];
                return obj != null ? (string)obj : "";
            }
            set
            {
                ViewState["Text"] = value;
            }
        }

        /// <summary>
        /// Free text for the page's own use, such as telling tabs apart in a click handler.
        /// </summary>
        [Category("Misc")]
        [DefaultValue("")]
        [Bindable(true)]
        [NotifyParentProperty(true)]
        public virtual string Tag
        {
            get
            {
                object obj = ViewState["Tag"];
                return obj != null ? (string)obj : "";
            }
            set
            {
                ViewState["Tag"] = value;
            }
        }

        [Category("Behavior")]
        [DefaultValue(false)]
        [Bindable(true)]
        [NotifyParentProperty(true)]
        public virtual bool Selected
        {
            get
            {
                object obj = ViewState["Selected"];
                return obj != null && (bool)obj;
            }
            set
            {
                ViewState["Selected"] = value;
            }
        }

        /// <summary>
        /// A tab with a NavigateUrl is a plain link to it; any other tab posts back.
        /// </summary>
        [Category("Navigation")]
        [DefaultValue("")]
        [UrlProperty]
        [Bindable(true)]
        [NotifyParentProperty(true)]
        public virtual string NavigateUrl
        {
            get
            {
                object obj = ViewState["NavigateUrl"];
                return obj != null ? (string)obj : "";
            }
            set
            {
                ViewState["NavigateUrl"] = value;
            }
        }
        #endregion

        #region IStateManager Members
        bool IStateManager.IsTrackingViewState
        {
            get { return ((IStateManager)ViewState).IsTrackingViewState; }
        }

        void IStateManager.LoadViewState(object state)
        {
            ((IStateManager)ViewState).LoadViewState(state);
        }

        /// <summary>
        /// Every setting is saved, so the collection can rebuild the tab from this state alone.
        /// </summary>
        object IStateManager.SaveViewState()
        {
            ViewState.SetDirty(true);
            return ((IStateManager)ViewState).SaveViewState();
        }

        void IStateManager.TrackViewState()
        {
            ((IStateManager)ViewState).TrackViewState();
        }
        #endregion
    }
}
