namespace CALLAREL.Web.UI.WebControls {
    using System;
    using System.ComponentModel;
    using System.Security.Permissions;
    using System.Web;
    using System.Web.UI;

    /// <summary>
    /// Class definition for HierListItem.  This class acts as a item holder for a HierList control, providing
    /// its value, url, tooltip and other settings.  This class also contains a collection of child HierListItem
    /// classes to allow HierList to be nested.
    /// </summary>
    [AspNetHostingPermission(SecurityAction.Demand, Level=AspNetHostingPermissionLevel.Minimal)]
    [AspNetHostingPermission(SecurityAction.InheritanceDemand, Level=AspNetHostingPermissionLevel.Minimal)]
    [
        PersistChildren(false),
        ParseChildren(true, "Items")
    ]
    public class HierListItem : IStateManager {
        private HierList _root = null;
        private HierListItemCollection _items = null;
        private StateBag _viewState = null;
        private object _dataItem = null;

        /// <summary>The view state container for this control.</summary>
        protected StateBag ViewState {
            get { 
                if(_viewState == null) {
                    // Keys are case-sensitive, so "text" and "Text" are separate entries, and
                    // "DataPath" and "DataBound" must be spelled exactly as written.
                    _viewState = new StateBag(false); //do not ignore case

                    //if we are already tracking view state, make sure to track this one
                    if(_isTrackingViewState)
                        ((IStateManager) _viewState).TrackViewState();
                }

                return _viewState;
            }
        }

        //force this viewstate to be saved by setting each item as dirty
        internal void SetDirty() {
            if(_viewState != null) {
                // Marks only keys already in the bag. With no bag this does nothing, and keys
                // never set stay absent.
                System.Collections.ICollection keys = _viewState.Keys;
                foreach(string key in keys) {
                    _viewState.SetItemDirty(key, true);
                }
            }
        }

        //we need to track view state changes
        private bool _isTrackingViewState = false;

        //public state for this control
        private bool _visible = true;
        private bool _enabled = true;
        private bool _selectable = true;
        private bool _selected = false;
        private string _id = "";
        private string _text = "";
        private string _value = "";
        private string _toolTip = "";
        private string _url = "";
        private string _target = "";
        private int _depth = 0;

        /// <summary>Class constructor that creates a HierListItem.</summary>
        public HierListItem() {}

        internal void Render(HtmlTextWriter writer) {
            if(Visible) {
                // Attributes added after this call go on the next tag opened, the A or Span, not
                // on the Li.
                writer.RenderBeginTag(HtmlTextWriterTag.Li);

                writer.AddAttribute(HtmlTextWriterAttribute.Id, ID);
                writer.AddAttribute(HtmlTextWriterAttribute.Title, ToolTip);

                // The "javascript:" prefix is used only for the postback link. A plain Url is
                // written as given.
                string href = "javascript:";
                if(Selectable && Enabled) {
                    if(String.IsNullOrEmpty(Url)) {
                        // The root control gets Value as the postback event argument. ControlRoot
                        // and its Page must be set before rendering.
                        href += ControlRoot.Page.ClientScript.GetPostBackEventReference(ControlRoot, Value);
                        // Encoding is turned off because the postback script contains quotes that
                        // must reach the browser unchanged.
                        writer.AddAttribute(HtmlTextWriterAttribute.Href, href, false);
                    }
                    else {
                        // The Url is HTML-encoded here, unlike the postback script above.
                        writer.AddAttribute(HtmlTextWriterAttribute.Href, Url);

                        if(!String.IsNullOrEmpty(Target)) {
                            writer.AddAttribute(HtmlTextWriterAttribute.Target, Target);
                        }
                    }
                }
                else {
                    href += "{}";
                }

                // A disabled item still renders, but as a span marked disabled with no link.
                if(!Enabled) {
                    writer.AddAttribute(HtmlTextWriterAttribute.Disabled, "disabled");
                };

                // Runs after href, target and disabled are added, so subclass attributes land on
                // the same A or Span tag.
                RenderAdditionalAttributes(writer);

                if(Enabled) {
                    writer.RenderBeginTag(HtmlTextWriterTag.A);
                }
                else {
                    writer.RenderBeginTag(HtmlTextWriterTag.Span);
                }

                RenderPreText(writer);
                // Text is HTML-encoded, so markup in Text shows as literal characters.
                writer.WriteEncodedText(Text);
                RenderPostText(writer);
                // Closes the A or Span opened above.
                writer.RenderEndTag();
            }
        }

        //Any additional attributes can be used by the inheriting class
        /// <summary>Stub function, called when additional attributes are being rendered.</summary>
        protected virtual void RenderAdditionalAttributes(HtmlTextWriter writer) {}

        //called before and after the text is rendered
        /// <summary>Stub function, called before text is rendered.</summary>
        protected virtual void RenderPreText(HtmlTextWriter writer) {}
        /// <summary>Stub function, called after text is rendered.</summary>
        protected virtual void RenderPostText(HtmlTextWriter writer) {}

        //IsTrackingViewState property always returns the cached local variable.
        /// <summary>This function returns true if the class is tracking view state changes.</summary>
        protected virtual bool IsTrackingViewState {
            get { return _isTrackingViewState; }
        }

        //LoadViewState resets all of the viewstates back to their saved values.
        /// <summary>This function resets the control state back to its previous value.</summary>
        protected virtual void LoadViewState(object savedState) {
            // A null state means nothing was saved, and every field keeps its current value.
            if(savedState != null) {
                ((IStateManager) ViewState).LoadViewState(savedState);

                // Each field is overwritten only when its key is present. An absent key means the
                // value was never stored, so the field keeps its value.
                object text = ViewState["text"];
                if(text != null)
                    Text = (string) text;

                object val = ViewState["value"];
                if(val != null)
                    Value = (string) val;

                object types = ViewState["url"];
                if(types != null) Url = (string) types;

                object target = ViewState["target"];
                if(target != null) Target = (string) target;

                object tooltip = ViewState["tooltip"];
                if(tooltip != null) ToolTip = (string) tooltip;

                object enabled = ViewState["enabled"];
                if(enabled != null) Enabled = (bool) enabled;

                object visible = ViewState["visible"];
                if(visible != null) Visible = (bool) visible;

                object selected = ViewState["selected"];
                if(selected != null) Selected = (bool) selected;

                // Pushes this item's Value to the root's SelectedValue. This needs ControlRoot to
                // be set before state is loaded.
                if(Selected) ControlRoot.SelectedValue = Value;

                //load all of the children too
                object items = ViewState["items"];
                if(items != null) {
                    // The collection may have been created before the root was known, so the root
                    // is reassigned before children load and can reach it.
                    Items.ControlRoot = _root;
                    ((IStateManager) Items).LoadViewState(items);
                }
            }
        }

        /// <summary>This function returns the current control viewstate.</summary>
        protected virtual object SaveViewState() {
            //only save those control attributes that are not set to the defaults.  This allows us to limit
            //the amount of data sent over the wire to only that data that has changed.
            string text = Text;
            // Writes a key only when the value differs from what is stored, or from the default
            // when nothing is stored. For example, Text "" with no "text" key writes nothing. The
            // setters never store null, so Equals is safe.
            if(!text.Equals((ViewState["text"] == null) ? "" : (string) ViewState["text"]))
                ViewState["text"] = text;

            string val = Value;
            if(!val.Equals((ViewState["value"] == null) ? "" : (string) ViewState["value"]))
                ViewState["value"] = val;

            string types = Url;
            if(!types.Equals((ViewState["url"] == null) ? "" : (string) ViewState["url"]))
                ViewState["url"] = types;

            string target = Target;
            if(!target.Equals((ViewState["target"] == null) ? "" : (string) ViewState["target"]))
                ViewState["target"] = target;

            string tooltip = ToolTip;
            if(!tooltip.Equals((ViewState["tooltip"] == null) ? "" : (string) ViewState["tooltip"]))
                ViewState["tooltip"] = tooltip;

            bool enabled = Enabled;
            // Boolean keys follow the same rule, with true as the default when absent.
            if(!enabled.Equals((ViewState["enabled"] == null) ? true : (bool) ViewState["enabled"]))
                ViewState["enabled"] = enabled;

            bool visible = Visible;
            if(!visible.Equals((ViewState["visible"] == null) ? true : (bool) ViewState["visible"]))
                ViewState["visible"] = visible;

            bool selected = Selected;
            // Selected is compared against false, its default and the value TrackViewState leaves
            // out.
            if(!selected.Equals((ViewState["selected"] == null) ? false : (bool) ViewState["selected"]))
                ViewState["selected"] = selected;

            //save the child view state
            object items = ((IStateManager) Items).SaveViewState();
            if(Items.Count > 0 || items != null) {
                // Child state is stored under "items" when there are children, or when children
                // were cleared or removed after tracking, so the empty list is restored too.
                ViewState["items"] = items;
            }

            //return the entire view state
            if(_viewState != null) {
                return ((IStateManager) _viewState).SaveViewState();
            }
            else {
                return null;
            }
        }

        /// <summary>This function resumes tracking changes to view state.</summary>
        protected virtual void TrackViewState() {
            //we need to track each attribute
            if(Text.Length > 0) ViewState["text"] = _text;
            if(! String.IsNullOrEmpty(Value)) ViewState["value"] = _value;
            if(Url.Length > 0) ViewState["url"] = _url;
            if(Target.Length > 0) ViewState["target"] = _target;
            if(ToolTip.Length > 0) ViewState["tooltip"] = _toolTip;
            if(!Enabled) ViewState["enabled"] = Enabled;
            if(!Visible) ViewState["visible"] = Visible;
            if(Selected) ViewState["selected"] = Selected;

            //let any child items start tracking their viewstate too
            ((IStateManager) Items).TrackViewState();

            //cache the IsTrackingViewState value
            _isTrackingViewState = true;

            //if we have a viewstate container, make sure to track it
            if(_viewState != null) {
                ((IStateManager) _viewState).TrackViewState();
            }
        }

        bool IStateManager.IsTrackingViewState {
            get { return IsTrackingViewState; }
        }
        void IStateManager.LoadViewState(object savedState) {
            LoadViewState(savedState);
        }
	    object IStateManager.SaveViewState() {
            return SaveViewState();
        }
        void IStateManager.TrackViewState() {
            TrackViewState();
        }

        //Child Items Collection
        /// <summary>The collection of child HierListItem classes.</summary>
        [
            DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
            Bindable(false),
            Category("Misc"),
            Description("The collection of list items."),
            NotifyParentProperty(true),
            PersistenceMode(PersistenceMode.EncodedInnerDefaultProperty)
        ]
        public HierListItemCollection Items {
            get {
                if(_items == null) {
                    // The new collection takes the root as it is now. A later change to
                    // ControlRoot does not reach it, which is why LoadViewState sets it again.
                    _items = new HierListItemCollection();
                    _items.ControlRoot = ControlRoot;

                    // A collection created after tracking has begun must track at once, like the
                    // view state bag.
                    if(_isTrackingViewState) {
                        ((IStateManager) _items).TrackViewState();
                    }
                }

                return _items;
            }
        }

        /// <summary>Text displayed in the item.</summary>
        [
            Bindable(true),
            Category("Appearance"),
            DefaultValue(""),
            Themeable(false),
            Description("The text to display on the button.")
        ] 
        public string Text {
            get { return _text; }
            // Null becomes "", so Text is never null. Render, SaveViewState and TrackViewState
            // rely on this.
            set {  _text = (value != null) ? value : ""; }
        }

        //Whether the item is enabled
        /// <summary>Whether item is enabled.</summary>
        [
            Bindable(true),
            Category("Behavior"),
            DefaultValue(true),
            Themeable(true),
            Description("Whether the item is enabled.")
        ]
        public bool Enabled {
            get { return _enabled; }
            set { _enabled = value; }
        }

        //Whether the item can be selected
        /// <summary>Whether item can be selected.</summary>
        [
            Bindable(true),
            Category("Behavior"),
            DefaultValue(true),
            Themeable(true),
            Description("Whether the item can be selected.")
        ]
        public bool Selectable {
            get { return _selectable; }
            set { _selectable = value; }
        }

        /// <summary>The visibility of the menu option.</summary>
        [
            Bindable(true),
            Category("Behavior"),
            DefaultValue(true),
            Themeable(true),
            Description("The visibility of the button image.")
        ] 
        public bool Visible {
            get { return _visible; }
            set { _visible = value; }
        }

        //Whether the item is currently selected
        /// <summary>Whether item is currently selected.</summary>
        [
            Bindable(true),
            Category("Behavior"),
            DefaultValue(false),
            Themeable(true),
            Description("Whether the item is currently selected.")
        ]
        public bool Selected {
            get { return _selected; }
            set { _selected = value; }
        }

        /// <summary>The tooltip displayed when the mouse hovers over the item.</summary>
        [
            Bindable(true),
            Category("Behavior"),
            DefaultValue(""),
            Themeable(false),
            Description("The tooltip message to display.")
        ] 
        public string ToolTip {
            get { return _toolTip; }
            set { _toolTip = (value != null) ? value : ""; }
        }

        //The url of the menu item
        /// <summary>The url of the menu item.</summary>
        [
            Bindable(true),
            Category("Behavior"),
            DefaultValue(""),
            Themeable(false),
            Description("The URL of the menu option.")
        ] 
        public string Url {
            get { return _url; }
            set {  _url = (value != null) ? value : ""; }
        }

        //The target frame of the menu item
        /// <summary>The URL target.</summary>
        [
            Bindable(true),
            Category("Behavior"),
            DefaultValue(""),
            Themeable(false),
            Description("The URL target.")
        ] 
        public string Target {
            get { return _target; }
            set {  _target = (value != null) ? value : ""; }
        }

        //The ID of the menu item
        /// <summary>The ID of the item.</summary>
        [
            Bindable(false),
            Browsable(false),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ] 
        internal string ID {
            get { return _id; }
            set { _id = (value != null) ? value : ""; }
        }

        //The depth of this menu item in the parent HierList
        /// <summary>The level (depth) of this menu item in the parent HierList.</summary>
        [
            Bindable(false),
            Browsable(false),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ] 
        internal int Depth {
            get { return _depth; }
            set { _depth = value; }
        }

        //The root control of this HierList item
        /// <summary>The root HierList control of which this HierListItem is a part of.</summary>
        [
            Bindable(false),
            Browsable(false),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        internal HierList ControlRoot {
            get { return _root; }
            set { _root = value; }
        }


        /// <summary>The value of the list item.</summary>
        [
            Bindable(false),
            Category("Misc"),
            DefaultValue(""),
            Themeable(false),
            Description("The value of the list item.")
        ] 
        public string Value {
            get { return _value; }
            set { _value = (value != null) ? value : ""; }
        }

        /// <summary>The data item this item is bound to, while its ItemDataBound event runs.</summary>
        [
            Bindable(false),
            Browsable(false),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public object DataItem {
            get { return _dataItem; }
        }

        //called internally during databinding, captures the data item
        internal void SetDataItem(object dataItem) {
            _dataItem = dataItem;
        }

        //called internally during databinding, captures the datapath of this item in the XML
        internal void SetDataPath(string dataPath) {
            // Stored in view state, so it is saved only if set after tracking has started or
            // marked dirty by SetDirty.
            ViewState["DataPath"] = dataPath;
        }

        //called internally, while databinding, we need to mark each hierlistitem child that databinding is complete
        internal void SetDataBound(bool dataBound) {
            // Stored under "DataBound". As with DataPath, it is saved only once it is marked
            // dirty.
            ViewState["DataBound"] = dataBound;
        }
    }
}
