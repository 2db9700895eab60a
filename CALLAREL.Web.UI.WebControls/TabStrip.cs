/*
 * Renders a div holding one link per tab and turns a postback from a tab back into the
 * TabItemClicked event. A tab without a NavigateUrl links to a postback whose argument is its
 * index in Items; RaisePostBackEvent parses that index, reports the clicked and last selected
 * tabs, and unless a handler cancels, leaves only the clicked tab selected. Items and
 * TabTextHoverStyle are created on first read and start tracking view state if the control already
 * does. View state is a Triplet of the base state, the tab collection's state and the hover
 * style's state, saved and loaded in that order.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CALLAREL.Web.UI.WebControls
{
    /// <summary>
    /// A row of tabs. A tab with a NavigateUrl is a plain link; any other tab posts back and
    /// raises TabItemClicked.
    /// </summary>
    [DefaultProperty("Items")]
    [DefaultEvent("TabItemClicked")]
    [ParseChildren(true, "Items")]
    [PersistChildren(false)]
    [ToolboxData("<{0}:TabStrip runat=\"server\"></{0}:TabStrip>")]
    public class TabStrip : WebControl, IPostBackEventHandler
    {
        #region Fields
        /// <summary>
        /// Filled on first read of Items; a tab's position here is the postback argument, so the
        /// order must match between rendering and the postback.
        /// </summary>
        private TabItemCollection _items;
        /// <summary>
        /// Stays null until TabTextHoverStyle is read; while null, no style block is rendered and
        /// the third view state slot is null.
        /// </summary>
        private TabStyle _tabTextHoverStyle;
        #endregion

        #region Events
        public delegate void ItemClickedHandler(object sender, TabItemClickedEventArgs e);

        /// <summary>
        /// Raised when a tab posts back. Unless a handler sets Cancel, the clicked tab then
        /// becomes the only selected one.
        /// </summary>
        [Category("Action")]
        public event ItemClickedHandler TabItemClicked;

        /// <summary>
        /// With no subscribers nothing is raised, and RaisePostBackEvent goes on with the arguments
        /// as constructed.
        /// </summary>
        protected virtual void OnTabItemClicked(TabItemClickedEventArgs e)
        {
            if (TabItemClicked != null)
            {
                TabItemClicked(this, e);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// The outer div carries the control's client id, which the hover rule written in
        /// RenderContents uses as its selector.
        /// </summary>
        protected override HtmlTextWriterTag TagKey
        {
            get { return HtmlTextWriterTag.Div; }
        }

        [Category("Misc")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [PersistenceMode(PersistenceMode.InnerDefaultProperty)]
        [NotifyParentProperty(true)]
        public TabItemCollection Items
        {
            get
            {
                // A collection created after tracking began must track too, so tabs added to it
                // from now on track as well.
                if (_items == null)
                {
                    _items = new TabItemCollection();
                    if (IsTrackingViewState)
                    {
                        ((IStateManager)_items).TrackViewState();
                    }
                }
                return _items;
            }
        }

        /// <summary>
        /// Applied to a tab's text while the pointer is over it.
        /// </summary>
        [Category("Styles")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [NotifyParentProperty(true)]
        public TabStyle TabTextHoverStyle
        {
            get
            {
                if (_tabTextHoverStyle == null)
                {
                    _tabTextHoverStyle = new TabStyle();
                    // A style created after tracking began tracks at once, so settings made on it
                    // from now on reach view state.
                    if (IsTrackingViewState)
                    {
                        ((IStateManager)_tabTextHoverStyle).TrackViewState();
                    }
                }
                return _tabTextHoverStyle;
            }
        }
        #endregion

        #region Rendering
        protected override void RenderContents(HtmlTextWriter writer)
        {
            // With no hover settings, no style element is written at all.
            if (_tabTextHoverStyle != null && !_tabTextHoverStyle.IsEmpty)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Type, "text/css");
                writer.RenderBeginTag(HtmlTextWriterTag.Style);
                // The braces are doubled to write literal braces; for a ClientID of TabStrip1 and
                // a red text colour this writes a rule of the form "#TabStrip1 a:hover {
                // color:red; }".
                writer.Write("#{0} a:hover {{ {1} }}", ClientID, _tabTextHoverStyle.GetStyleAttributes(this).Value);
                writer.RenderEndTag();
            }

            // Reading Items creates the collection if needed; with no tabs, only the div and any
            // style block are rendered.
            for (int i = 0; i < Items.Count; i++)
            {
                TabItem item = Items[i];
                // For the third tab, the postback argument is "2", written in the invariant
                // culture so RaisePostBackEvent parses it the same way; a NavigateUrl such as
                // "~/x.aspx" is made relative to the page by ResolveClientUrl.
                string href = String.IsNullOrEmpty(item.NavigateUrl)
                    ? Page.ClientScript.GetPostBackClientHyperlink(this, i.ToString(CultureInfo.InvariantCulture))
                    : ResolveClientUrl(item.NavigateUrl);
                writer.AddAttribute(HtmlTextWriterAttribute.Href, href);
                // Each tab whose Selected is true gets "tab selected", so several tabs can carry
                // it if code sets them so.
                writer.AddAttribute(HtmlTextWriterAttribute.Class, item.Selected ? "tab selected" : "tab");
                writer.RenderBeginTag(HtmlTextWriterTag.A);
                writer.WriteEncodedText(item.Text);
                writer.RenderEndTag();
            }
        }
        #endregion

        #region View State
        /// <summary>
        /// Items is read here, so the collection exists and tracks from now on; the hover style
        /// only tracks here if it already exists, otherwise its getter starts tracking when it is
        /// created.
        /// </summary>
        protected override void TrackViewState()
        {
            base.TrackViewState();
            ((IStateManager)Items).TrackViewState();
            if (_tabTextHoverStyle != null)
            {
                ((IStateManager)_tabTextHoverStyle).TrackViewState();
            }
        }

        protected override object SaveViewState()
        {
            // The collection's state is always saved, creating an empty collection if none
            // existed; the third slot stays null when the hover style was never read.
            return new Triplet(base.SaveViewState(),
                ((IStateManager)Items).SaveViewState(),
                _tabTextHoverStyle != null ? ((IStateManager)_tabTextHoverStyle).SaveViewState() : null);
        }

        protected override void LoadViewState(object savedState)
        {
            Triplet state = savedState as Triplet;
            // Anything that is not a Triplet, such as null, goes to the base class whole.
            if (state == null)
            {
                base.LoadViewState(savedState);
                return;
            }
            // The collection's load clears the tabs declared in markup and rebuilds them from the
            // saved states, so an empty saved array leaves no tabs.
            base.LoadViewState(state.First);
            ((IStateManager)Items).LoadViewState(state.Second);
            // A null third slot leaves the hover style uncreated; otherwise the getter creates it
            // before loading.
            if (state.Third != null)
            {
                ((IStateManager)TabTextHoverStyle).LoadViewState(state.Third);
            }
        }
        #endregion

        #region IPostBackEventHandler Members
        /// <summary>
        /// The argument is the index of the clicked tab.
        /// </summary>
        public void RaisePostBackEvent(string eventArgument)
        {
            // int.Parse throws FormatException for a non-numeric argument, and the collection's
            // indexer throws ArgumentOutOfRangeException for an index outside 0 to Count minus
            // one.
            TabItem clicked = Items[int.Parse(eventArgument, CultureInfo.InvariantCulture)];
            TabItem lastSelected = null;
            // If several tabs are selected, the last one in order wins: with tabs 0 and 2
            // selected, lastSelected is tab 2; with none, it stays null.
            foreach (TabItem item in Items)
            {
                if (item.Selected)
                {
                    lastSelected = item;
                }
            }

            TabItemClickedEventArgs e = new TabItemClickedEventArgs(clicked, lastSelected);
            OnTabItemClicked(e);
            // A cancelling handler leaves every Selected flag as it was.
            if (e.Cancel)
            {
                return;
            }

            foreach (TabItem item in Items)
            {
                // Clicking the tab that is already selected still raises the event and leaves it
                // as the only selected tab.
                item.Selected = item == clicked;
            }
        }
        #endregion
    }
}
