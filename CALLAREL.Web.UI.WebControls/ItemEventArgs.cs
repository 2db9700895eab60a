using System.Web.UI.WebControls;

namespace CALLAREL.Web.UI.WebControls {
    /// <summary>
    /// Handles event information for HierList item events
    /// </summary>
    public class ItemEventArgs : CommandEventArgs {

        /// <summary>
        /// Set only by the constructor, because the setter of SourceItem is private.
        /// </summary>
        private HierListItem _sourceItem;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="sourceItem">The item that triggered this event</param>
        public ItemEventArgs(HierListItem sourceItem)
            : base("", sourceItem.Value) {
            // The base constructor has already read sourceItem.Value, so a null item throws
            // NullReferenceException before this line; SourceItem is never null once constructed.
            this.SourceItem = sourceItem;
        }

        /// <summary>
        /// The HierListItem which triggered this event
        /// </summary>
        public HierListItem SourceItem {
            get {
                return _sourceItem;
            }
            private set {
                _sourceItem = value;
            }
        }

        /// <summary>
        /// Starts false so handlers continue unless one sets it; any handler may set it back, since
        /// the setter is public.
        /// </summary>
        private bool _cancel = false;

        /// <summary>
        /// Whether or not the event handler should stop processing
        /// </summary>
        public bool Cancel {
            get {
                return _cancel;
            }
            set {
                _cancel = value;
            }
        }

    }

    /// <summary>
    /// Represents the method that will handle HierList events
    /// </summary>
    public delegate void ItemClickedHandler(object sender, ItemEventArgs e);

}
