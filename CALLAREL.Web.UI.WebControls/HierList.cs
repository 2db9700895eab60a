/*
 * Renders a tree of HierListItem objects as nested HTML ul or ol lists and raises events when an
 * item posts back. Items come from markup, from a hierarchical data source, or from XML given as a
 * document, reader, stream or path, which is loaded into an XPathDocument. PerformDataBinding
 * walks the source recursively, maps each node to an item through DataBindings, stops below
 * MaximumDepth, and then gives every item an ID in CreateChildControls. The item tree is saved to
 * and restored from view state, and events let handlers supply or take over that state. A postback
 * argument selects the item whose value matches it.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Security.Permissions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using System.Xml.XPath;


namespace CALLAREL.Web.UI.WebControls
{
    #region Class Declaration
    // ParseChildren with Items as the default property puts items declared in the control's inner
    // markup into Items, which makes them children of the root item.
    [
    AspNetHostingPermission(SecurityAction.InheritanceDemand, Level=AspNetHostingPermissionLevel.Minimal),
    AspNetHostingPermission(SecurityAction.Demand, Level=AspNetHostingPermissionLevel.Minimal),
    DefaultProperty("Items"),
    DefaultEvent("ItemClicked"),
    ToolboxData("<{0}:HierList runat=\"server\"> </{0}:HierList>"),
    ParseChildren(true, "Items")
    ]
    #endregion

    public class HierList : HierarchicalDataBoundControl, IPostBackEventHandler
    {
        #region Constants
        /// <summary>
        /// Text given to an item when no binding supplies text, or when a binding's field and fixed
        /// text are both empty in the hierarchical path.
        /// </summary>
        private const string _defaultNodeText = "Node";
        #endregion

        #region Members
        /// <summary>
        /// Created lazily by DataBindings so that a page without bindings never allocates it.
        /// </summary>
        private HierListItemBindingCollection _bindings = null;
        /// <summary>
        /// The invisible parent of all top-level items. An XML bind replaces it with the item for
        /// the first element, which changes what Items returns.
        /// </summary>
        private HierListItem _rootItem = null;
        /// <summary>
        /// Set by SetSelectedItem when a value matches, and passed to ItemClicked handlers.
        /// </summary>
        private HierListItem _selectedItem = null;
        /// <summary>
        /// URL of the site map's current node, kept only while a SiteMapDataSource bind runs, so
        /// the matching item can be marked Selected.
        /// </summary>
        private string _currentSiteMapNodeUrl;
        /// <summary>
        /// True once PerformDataBinding has finished. The MaximumDepth setter rebinds only when
        /// this is set.
        /// </summary>
        private bool _dataBound;
        /// <summary>
        /// True until the first item of an XML bind has been made the root. PerformDataBinding
        /// resets it so that each bind replaces the root again.
        /// </summary>
        private bool _isRootNode = true;
        /// <summary>
        /// Set for DataSourceID binds whose source is not a SiteMapDataSource. In that case the
        /// first bound item becomes the root, as in the XPathDocument path.
        /// </summary>
        private bool _isDataSourceXml = false;
        /// <summary>
        /// The XML that an XML bind walks. It is filled by the DataSource setter for every XML-like
        /// input type.
        /// </summary>
        private XPathDocument _xpathDoc;
        /// <summary>
        /// The value that was assigned to DataSource, returned by the getter, so callers see what
        /// they set rather than the parsed document.
        /// </summary>
        private object _xmlDataSource;
        #endregion

        #region Events
        // Keys for Events
        private static readonly object _eventSubmitKey = new object ();
        /// <summary>
        /// Each event has its own static key object into the control's Events list, so handlers for
        /// different events never mix.
        /// </summary>
        private static readonly object _eventItemDataBoundtKey = new object ();
        private static readonly object _eventLoadingViewStateKey = new object ();
        private static readonly object _eventSavingViewStateKey = new object ();
        
        #region Event Handlers
        /// <summary>
        /// Occurs when a user clicks an item in the menu.
        /// </summary>
        [
        Category ("Action"),
        Description ("Raised when the user clicks a button.")
        ]
        public event HierItemClickedHandler ItemClicked
        {
            // Handlers are stored in the Events list under the key, not in a field.
            add { Events.AddHandler (_eventSubmitKey, value); }
            remove { Events.RemoveHandler (_eventSubmitKey, value); }
        }
        
        /// <summary>
        /// Raises the ItemClicked event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnItemClicked (HierItemEventArgs e)
        {
            // Handlers receive arguments built from _selectedItem, which RaisePostBackEvent sets
            // just before it calls this method.
            HierItemClickedHandler handler = (HierItemClickedHandler) this.Events [_eventSubmitKey];
            if (handler != null) {
                handler (this, new HierItemEventArgs (_selectedItem));
            }
        }
        
        /// <summary>
        /// Occurs when a node is data bound in the menu.
        /// </summary>
        [
        Category ("Action"),
        Description ("Raised when an item is data bound.")
        ]
        public event HierItemClickedHandler ItemDataBound
        {
            add { Events.AddHandler (_eventItemDataBoundtKey, value); }
            remove { Events.RemoveHandler (_eventItemDataBoundtKey, value); }
        }
        
        /// <summary>
        /// Raises the ItemDataBound event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnItemDataBound (HierItemEventArgs e)
        {
            // Called once for each item that either DataBindRecursive overload creates.
            HierItemClickedHandler handler = (HierItemClickedHandler) this.Events [_eventItemDataBoundtKey];
            if (handler != null) {
                handler (this, e);
            }
        }
        
        /// <summary>
        /// Occurs before view state is loaded.
        /// </summary>
        [
        Category ("Action"),
        Description ("Raised before view state is loaded. Attach to this event to save view state to another cache other than view state.")
        ]
        public event ViewStateEventHandler ViewStateLoading
        {
            add { Events.AddHandler (_eventLoadingViewStateKey, value); }
            remove { Events.RemoveHandler (_eventLoadingViewStateKey, value); }
        }
        
        /// <summary>
        /// Raises the ViewStateLoading event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual bool OnViewStateLoading (ViewStateEventArgs e)
        {
            // Returns true when at least one handler is attached, so callers can tell whether the
            // event was handled.
            ViewStateEventHandler handler = (ViewStateEventHandler) this.Events [_eventLoadingViewStateKey];
            if (handler != null) {
                handler (this, e);
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Occurs before view state is saved.
        /// </summary>
        [
        Category ("Action"),
        Description ("Raised before view state is saved. Attach to this event to load view state from another cache source. ")
        ]
        public event ViewStateEventHandler ViewStateSaving
        {
            add { Events.AddHandler (_eventSavingViewStateKey, value); }
            remove { Events.RemoveHandler (_eventSavingViewStateKey, value); }
        }
        
        /// <summary>
        /// Raises the ViewStateSaving event.
        /// </summary>
        /// <param name="e"></param>
        protected virtual bool OnViewStateSaving (ViewStateEventArgs e)
        {
            // A true return makes SaveViewState hand back a blank state, because the handlers are
            // taken to have stored the state themselves.
            ViewStateEventHandler handler = (ViewStateEventHandler) this.Events [_eventSavingViewStateKey];
            
            if (handler != null) {
                handler (this, e);
                return true;
            }
            
            return false;
        }
        #endregion
        #endregion

        #region Properties
        [
        Category ("Misc"),
        Description ("The collection of list items."),
        Bindable (false),
        DesignerSerializationVisibility (DesignerSerializationVisibility.Content),
        NotifyParentProperty (true),
        PersistenceMode (PersistenceMode.EncodedInnerDefaultProperty)
        ]
        public HierListItemCollection Items
        {
            // Reading Items creates the root item on first access, so the collection is never
            // null.
            get { return RootItem.Items; }
        }

        /// <summary>
        /// Lazy creation through CreateItemInternal sets ControlRoot on the root like on every
        /// other item.
        /// </summary>
        internal HierListItem RootItem
        {
            get
            {
                if (_rootItem == null) {
                    _rootItem = CreateItemInternal ();
                    
                    // A root created after tracking has started must begin tracking itself, or
                    // changes made to it would be left out of SaveViewState.
                    if (IsTrackingViewState) {
                        ((IStateManager) _rootItem).TrackViewState ();
                    }
                }
                return _rootItem;
            }
        }

        [
        Themeable (true),
        Category ("Behavior"),
        DefaultValue (- 1),
        Description ("The maximum number of levels to display.")
        ]
        public int MaximumDepth
        {
            // Stored in ViewState, so a value set in code survives postbacks.
            get
            {
                object value = ViewState["MaximumDepth"];
                // -1 means no limit when nothing has been stored.
                return value != null ? (int) value : -1;
            }
            set
            {
                if (value < -1) {
                    // -1, the default, can be assigned again to remove the limit; zero is accepted
                    // and binds only the root level.
                    throw new ArgumentOutOfRangeException ("value", "Maximum depth must be greater than zero or -1 to disable.");
                }
                
                // The value is stored first, so the rebind below already uses the new limit.
                ViewState["MaximumDepth"] = value;

                // Before the first bind, the new limit simply applies when binding happens.
                if(false == _dataBound)
                    return;
                
                // Cleared so that PerformDataBinding rebuilds the tree with the new limit. The
                // rebind sets it again.
                _dataBound = false;
                PerformDataBinding ();
            }
        }

        [
        Category ("Behavior"),
        PersistenceMode (PersistenceMode.Attribute),
        Bindable (true),
        DefaultValue (HierListType.Unordered),
        Description ("The type of list to rendered (numbered or bulleted outline."),
        DesignerSerializationVisibility (DesignerSerializationVisibility.Content),
        NotifyParentProperty (true)
        ]
        public HierListType ListType
        {
            // Read by RenderBeginTag and by RenderControlHierarchy, so the outer list and every
            // nested list use the same tag.
            get
            {
                object value = ViewState["ListType"];
                return value != null ? (HierListType) value : HierListType.Unordered;
            }
            set { ViewState["ListType"] = value; }
        }
        
        [
        Category ("Data"),
        MergableProperty (false),
        Description ("The data binding mappings between data source and item properties."),
        DefaultValue ((string) null),
        PersistenceMode (PersistenceMode.InnerProperty)
        ]
        public HierListItemBindingCollection DataBindings
        {
            get
            {
                if (_bindings == null) {
                    // The collection receives this control as its owner.
                    _bindings = new HierListItemBindingCollection (this);
                    // As with RootItem, a collection created after tracking starts has to track
                    // itself.
                    if (IsTrackingViewState) {
                        ((IStateManager) _bindings).TrackViewState ();
                    }
                }
                return _bindings;
            }
        }

        [
        Browsable (false),
        DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)
        ]
        public HierListItem SelectedItem
        {
            // Not stored in view state, so after a postback it is null until SelectedValue or a
            // click sets it.
            get { return _selectedItem; }
            set { _selectedItem = value; }
        }

        [
        Browsable (false),
        DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)
        ]
        public string SelectedValue
        {
            get
            {
                // Returns an empty string rather than null when nothing is selected.
                if (_selectedItem == null) return "";
                else return _selectedItem.Value;
            }
            set
            {
                // Cleared first because SetSelectedItem selects only while _selectedItem is null.
                _selectedItem = null;
                // The search starts at the root item itself, so a root whose value matches is
                // selected before its children.
                SetSelectedItem (RootItem, value);
            }
        }

        public override object DataSource
        {
            get
            {
                // Returns the value as it was assigned, not the XPathDocument built from it.
                return (_xmlDataSource != null) ? _xmlDataSource : base.DataSource;
            }
            set
            {
                // Each XML-like branch below both builds _xpathDoc, which routes
                // PerformDataBinding to the XPath walk, and remembers the original value.
                if (value is XPathDocument) {
                    _xpathDoc = (XPathDocument) value;
                    _xmlDataSource = value;
                } else if (value is XmlDocument) {
                    // The document is written to memory and read back, because XPathDocument has
                    // no constructor that takes an XmlDocument.
                    MemoryStream stream = new MemoryStream ();
                    ((XmlDocument) value).Save (stream);
                    // Rewinds the stream after Save so that the XPathDocument reads from the first
                    // byte.
                    stream.Position = 0;
                    _xpathDoc = new XPathDocument (stream);
                    _xmlDataSource = value;
                } else if (value is string) {
                    // The string is passed to XmlReader.Create as a URI or file path, not parsed
                    // as XML text. The using block disposes the reader once the document is
                    // loaded.
                    using (XmlReader reader = XmlReader.Create ((string) value, CreateReaderSettings ()))
                        _xpathDoc = new XPathDocument (reader);
                    _xmlDataSource = value;
                } else if (value is Stream) {
                    // Streams and text readers are wrapped with the same reader settings as paths.
                    // An XmlReader passed in directly keeps its own settings.
                    _xpathDoc = new XPathDocument (XmlReader.Create ((Stream) value, CreateReaderSettings ()));
                    _xmlDataSource = value;
                } else if (value is TextReader) {
                    _xpathDoc = new XPathDocument (XmlReader.Create ((TextReader) value, CreateReaderSettings ()));
                    _xmlDataSource = value;
                } else if (value is XmlReader) {
                    _xpathDoc = new XPathDocument ((XmlReader) value);
                    _xmlDataSource = value;
                } else {
                    // Any other value goes to the base hierarchical data source handling.
                    base.DataSource = value;
                }
            }
        }
        #endregion

        #region Constructor
        public HierList() : base () {}
        #endregion

        #region Methods
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad (e);

            // Binds from XML only on the first request. On postbacks the items come back through
            // LoadViewState instead.
            if (_xmlDataSource != null && _xpathDoc != null && this.Page.IsPostBack == false)
                PerformDataBinding ();
        }
        public override void RenderBeginTag (HtmlTextWriter writer)
        {
            // Attributes are added before the tag is opened, so they land on the outer ul or ol.
            AddAttributesToRender (writer);
            if (ListType == HierListType.Unordered) {
                writer.RenderBeginTag (HtmlTextWriterTag.Ul);
            }
            else {
                writer.RenderBeginTag (HtmlTextWriterTag.Ol);
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // Runs the overridable hook before the base render writes the begin tag, contents and
            // end tag.
            PrepareControlsForRender ();
            base.Render (writer);
        }

        protected virtual void PrepareControlsForRender()
        {}

        protected override void RenderContents (HtmlTextWriter writer)
        {
            PrepareControlsForRender ();
            // Renders the items under the root. The root item itself is never rendered.
            RenderControlHierarchy (writer, Items);
        }

        protected virtual void RenderControlHierarchy (HtmlTextWriter writer, HierListItemCollection items)
        {
            // For each item, its own Render is called, then a nested list for its children, then
            // one end tag. The nested list therefore sits inside whatever tag the item's Render
            // left open.
            for(int i = 0; i < items.Count; i++) {
                items [i].Render (writer);
                if (items [i].Items.Count > 0) {
                    if (ListType == HierListType.Unordered) {
                        writer.RenderBeginTag (HtmlTextWriterTag.Ul);
                    }
                    else {
                        writer.RenderBeginTag (HtmlTextWriterTag.Ol);
                    }
                    
                    RenderControlHierarchy (writer, items [i].Items);
                    
                    // Closes the nested ul or ol before the item's own tag is closed below.
                    writer.RenderEndTag ();
                }
                writer.RenderEndTag();
            }
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls ();
            // enumerate our items and turn them into real controls
            int level = -1;
            // Starts at -1 because CreateControlHierarchy adds one on entry, which puts the
            // top-level items at level 0.
            CreateControlHierarchy (RootItem, Items, ref level);
        }

        protected virtual void CreateControlHierarchy (HierListItem parent, HierListItemCollection items, ref int level)
        {
            // level is passed by reference and is only ever incremented, once for each call. IDs
            // are therefore unique per call, not per tree depth.
            level += 1;
            for (int i = 0; i < items.Count; i++) {
                HierListItem item = items [i] as HierListItem;
                // Sets ControlRoot again for items declared in markup, which were not created
                // through CreateItemInternal.
                item.ControlRoot = this;
                // For a control with UniqueID list, the first top-level item gets the ID list_0_0
                // and the second gets list_0_1.
                item.ID = string.Format ("{0}_{1}_{2}", UniqueID, level, i);
                
                if (item.Items.Count > 0) CreateControlHierarchy (item, item.Items, ref level);
            }
        }        

        protected override void PerformDataBinding()
        {
            base.PerformDataBinding ();
            // Every bind starts again from the first XML element, which replaces the root and
            // with it the items of an earlier bind.
            _isRootNode = true;
            
            // The root may already exist when binding begins, so it starts tracking here and
            // changes made during the bind are saved.
            if (IsTrackingViewState) {
                ((IStateManager) RootItem).TrackViewState ();
            }
            // XML given to DataSource takes priority over a DataSourceID or a non-XML data source.
            if (_xpathDoc != null) {
                OnDataBinding (EventArgs.Empty);
                XPathNavigator nav = _xpathDoc.CreateNavigator ();
                // Selecting element children of the document node gives the single document
                // element. That element becomes the new root, and its children become Items.
                XPathNodeIterator iterator = nav.SelectChildren (XPathNodeType.Element);
                DataBindRecursive (RootItem, iterator);
                OnDataBound (EventArgs.Empty);
            }
            else {
                // An empty view path asks the source for its top level.
                HierarchicalDataSourceView treeView = GetData ("");
                // Without a DataSourceID or a DataSource there is nothing to bind, and items
                // declared in markup are kept.
                if (IsBoundUsingDataSourceID || DataSource != null) {
                    if (treeView == null) {
                        throw new InvalidOperationException ("Data source cannot be null.");
                    }
                    IHierarchicalEnumerable en = treeView.Select ();
                    // Items from an earlier bind or from markup are removed before the new items
                    // are added.
                    RootItem.Items.Clear ();
                    if (en != null) {
                        if (IsBoundUsingDataSourceID) {
                            SiteMapDataSource siteMapSource = GetDataSource () as SiteMapDataSource;
                            if (siteMapSource != null) {
                                SiteMapNode node = siteMapSource.Provider.CurrentNode;
                                // A site map with no current node leaves the URL null, and then no
                                // item is selected by URL.
                                if (node != null) _currentSiteMapNodeUrl = node.Url;
                            }
                            else {
                                _isDataSourceXml = true;
                            }
                        }
                        try {
                            DataBindRecursive (RootItem, en);
                        }
                        finally {
                            // Cleared even if binding throws, so a later bind never matches
                            // against a stale URL.
                            _currentSiteMapNodeUrl = null;
                        }
                    }
                } 
            }
            // IDs are reassigned after every bind, because the item tree has just been rebuilt.
            CreateChildControls ();
            _dataBound = true;
        }

        /// <summary>
        /// Binds one level of a hierarchical data source under node and recurses into the children
        /// of each entry. Values come from the binding that GetBinding returns for the entry's type
        /// and depth, or from INavigateUIData when there is no such binding.
        /// </summary>
        private void DataBindRecursive(HierListItem node, IHierarchicalEnumerable enumerable)
        {
            // depth is one more than the parent's Depth. With MaximumDepth 2, a call whose parent
            // has Depth 2 computes depth 3 and adds nothing, which ends the recursion.
            int depth = node.Depth + 1;
            if (depth <= MaximumDepth || MaximumDepth == -1) {
                foreach (object obj in enumerable) {
                    string itemText = _defaultNodeText;
                    string itemValue = null;
                    string navigateUrl = "";
                    string target = "";
                    string toolTip = "";
                    string objType = "";
                    bool? enabled = null;
                    bool? selectable = null;
                    
                    IHierarchyData hierarchyData = enumerable.GetHierarchyData (obj);
                    objType = hierarchyData.Type;
                    // Bindings are looked up by the data item's type name and this depth, so
                    // different levels or node types can map different fields.
                    HierListItemBinding binding = DataBindings.GetBinding (objType, depth);
                    if (binding != null) {
                        // Properties are read once per data item and shared by all the field
                        // lookups below.
                        PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(obj);
                        // true is passed only for the text field, so only text is formatted with
                        // FormatString.
                        itemText = GetBindingValue (obj, binding, properties, binding.TextField, true);
                        // The field's value is formatted in GetBindingValue; only the fixed text
                        // that stands in for it is formatted here.
                        if (string.IsNullOrEmpty (itemText)) {
                            itemText = binding.Text;
                            if (string.IsNullOrEmpty (binding.FormatString) == false) itemText = string.Format (binding.FormatString, itemText);
                        }
                        itemValue = GetBindingValue (obj, binding, properties, binding.ValueField, false);
                        // Each field falls back to the binding's fixed value when the data field
                        // is missing, empty or null.
                        if (string.IsNullOrEmpty (itemValue)) itemValue = binding.Value;
                        target = GetBindingValue (obj, binding, properties, binding.TargetField, false);
                        if (string.IsNullOrEmpty (target)) target = binding.Target;
                        navigateUrl = GetBindingValue (obj, binding, properties, binding.NavigateUrlField, false);
                        if (string.IsNullOrEmpty (navigateUrl)) navigateUrl = binding.NavigateUrl;
                        toolTip = GetBindingValue (obj, binding, properties, binding.ToolTipField, false);
                        if (string.IsNullOrEmpty (toolTip)) toolTip = binding.ToolTip;
                        // The bool overload throws when a named field does not exist and returns
                        // null when the value cannot be parsed, which leads to the fixed value.
                        enabled = GetBindingValue (obj, binding, properties, binding.EnabledField);
                        if (enabled == null) enabled = binding.Enabled;
                        selectable = GetBindingValue (obj, binding, properties, binding.SelectableField);
                        if (selectable == null) selectable = binding.Selectable;
                    }
                    else if (obj is INavigateUIData) {
                        INavigateUIData menuData = (INavigateUIData) obj;
                        itemText = menuData.Name;
                        itemValue = menuData.Value;
                        // Items stay selectable: one with a URL renders as a link to it, one
                        // without posts back.
                        navigateUrl = menuData.NavigateUrl;
                        toolTip = menuData.Description;
                    }
                    
                    HierListItem child = CreateItemInternal ();
                    
                    child.Text = itemText;
                    child.Value = itemValue;
                    child.Url = navigateUrl;
                    child.Target = target;
                    child.ToolTip = toolTip;
                    // Unset Enabled and Selectable default to true.
                    child.Enabled = enabled ?? true;
                    child.Selectable = selectable ?? true;
                    // The data path identifies the item and is also compared with the current
                    // site-map URL below.
                    child.SetDataPath (hierarchyData.Path);
                    child.Depth = depth;
                    child.SetDataBound (true);
                    
                    // Only DataSourceID binds from a source other than a site map replace the root
                    // with their first item. Every other item is added under its parent.
                    if (_isRootNode && _isDataSourceXml) {
                        _rootItem = child;
                        ( (IStateManager) child).TrackViewState ();
                        _isRootNode = false;
                    }
                    else {
                        node.Items.Add (child);
                    }
                
                    // An ordinal, case-insensitive comparison, so /Home.aspx matches /home.aspx.
                    if (string.Equals(hierarchyData.Path, _currentSiteMapNodeUrl, StringComparison.OrdinalIgnoreCase))
                    {
                        child.Selected = true;
                    }
                    
                    child.SetDataItem (hierarchyData.Item);
                    
                    // Handlers see each item, with its data item, after it is attached to its
                    // parent but before its children are bound.
                    OnItemDataBound (new HierItemEventArgs (child));
                    // The data item is cleared after the event, so items do not keep a reference
                    // to their source data.
                    child.SetDataItem (null);
                    
                    // Children are bound under the new item at depth plus one, within the same
                    // MaximumDepth limit.
                    if (hierarchyData.HasChildren) {
                        IHierarchicalEnumerable ien = hierarchyData.GetChildren();
                        if (ien != null) {
                            DataBindRecursive (child, ien);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Binds the XML elements that iterator yields under node and recurses into their element
        /// children. Attributes are named by the TextField, ValueField and other field properties
        /// of each binding.
        /// </summary>
        private void DataBindRecursive (HierListItem node, XPathNodeIterator iterator)
        {
            int depth = node.Depth + 1;
            if (depth <= MaximumDepth || MaximumDepth == -1) {
                // MoveNext must be called before Current is read. The loop ends when no element is
                // left.
                while (iterator.MoveNext ()) {
                    string itemText = _defaultNodeText;
                    string itemValue = null;
                    string navigateUrl = "";
                    string target = "";
                    string toolTip = "";
                    bool? enabled = null;
                    bool? selectable = null;
                    
                    // Every binding whose DataMember matches the element name, ignoring case, is
                    // applied in order, so a later match overwrites the fields an earlier one set.
                    foreach (HierListItemBinding binding in DataBindings) {
                        if (binding.DataMember.Equals (iterator.Current.Name, StringComparison.InvariantCultureIgnoreCase)) {
                            if (string.IsNullOrEmpty (binding.TextField) == false) {
                                // GetAttribute with an empty namespace returns an empty string
                                // when the attribute is missing, and binding.Text is then used
                                // instead.
                                itemText = iterator.Current.GetAttribute (binding.TextField, "");
                                if (string.IsNullOrEmpty (itemText)) itemText = binding.Text;
                                // Unlike the hierarchical path, FormatString is applied here to
                                // the attribute value as well as to the fixed text, using the
                                // current culture.
                                if (string.IsNullOrEmpty (binding.FormatString) == false) itemText = string.Format (binding.FormatString, itemText);
                            }
                            if (string.IsNullOrEmpty(binding.ValueField) == false) {
                                itemValue = iterator.Current.GetAttribute (binding.ValueField, "");
                                if (string.IsNullOrEmpty (itemValue)) itemValue = binding.Value;
                            }
                            if (string.IsNullOrEmpty (binding.NavigateUrlField) == false) {
                                navigateUrl = iterator.Current.GetAttribute (binding.NavigateUrlField, "");
                                if (string.IsNullOrEmpty (navigateUrl)) navigateUrl = binding.NavigateUrl;
                            }
                            if (string.IsNullOrEmpty (binding.TargetField) == false) {
                                target = iterator.Current.GetAttribute (binding.TargetField, "");
                                if (string.IsNullOrEmpty (target)) target = binding.Target;
                            }
                            if (string.IsNullOrEmpty (binding.ToolTipField) == false) {
                                toolTip = iterator.Current.GetAttribute (binding.ToolTipField, "");
                                if (string.IsNullOrEmpty (toolTip)) toolTip = binding.ToolTip;
                            }
                            if (string.IsNullOrEmpty (binding.EnabledField) == false) {
                                bool temp;
                                // A missing attribute or text other than true or false (case
                                // ignored) falls back to the binding's Enabled, or true when that
                                // is unset.
                                if (!bool.TryParse(iterator.Current.GetAttribute(binding.EnabledField, ""), out temp))
                                    enabled = binding.Enabled ?? true;
                                else enabled = temp;
                            }
                            if (string.IsNullOrEmpty(binding.SelectableField) == false) {
                                bool temp;
                                if (!bool.TryParse(iterator.Current.GetAttribute(binding.SelectableField, ""), out temp))
                                    selectable = binding.Selectable ?? true;
                                else selectable = temp;
                            }
                        }
                    }
                    
                    HierListItem child = null;
                    // itemText starts as the default text, so an item is skipped only when a
                    // binding has set both text and value to null.
                    if (itemText != null || itemValue != null) {
                        child = CreateItemInternal ();
                        
                        child.Text = itemText;
                        child.Value = itemValue;
                        child.Url = navigateUrl;
                        child.Target = target;
                        // An empty tooltip is not assigned, so the item keeps its own default.
                        if (toolTip.Length > 0) child.ToolTip = toolTip;
                        child.Enabled = enabled ?? true;
                        child.Selectable = selectable ?? true;
                        child.SetDataBound (true);
                        child.Depth = depth;
                        
                        // The first created item of each bind becomes the root and starts tracking
                        // view state. Its element children are then bound under it.
                        if (_isRootNode) {
                            _rootItem = child;
                            ((IStateManager) child).TrackViewState ();
                            _isRootNode = false;
                        }
                        else {
                            node.Items.Add (child);
                        }
                    }
                    // Recurses with child as the new parent, so nested elements become nested
                    // items.
                    if (iterator.Current.HasChildren) {
                        XPathNodeIterator itemIterator = iterator.Current.SelectChildren (XPathNodeType.Element);
                        DataBindRecursive (child, itemIterator);
                    }
                }
            }
        }

        /// <summary>
        /// Reads one named property of a data item as a string. An empty field name, a missing
        /// property or a null value all give an empty string, which the caller replaces with the
        /// binding's fixed value.
        /// </summary>
        private string GetBindingValue (object data, HierListItemBinding binding, PropertyDescriptorCollection properties, string fieldName, bool localize)
        {
            string result = "";
            if (fieldName.Length > 0) {
                // The lookup ignores case, so a field named title matches a property named Title.
                PropertyDescriptor prop = properties.Find (fieldName, true);
                if (prop != null) {
                    object propValue = prop.GetValue (data);
                    if (propValue != null) {
                        // Only the text field passes localize as true, so only it is formatted
                        // with FormatString in the current culture, once.
                        if (localize && binding.FormatString.Length > 0) {
                            result = String.Format (CultureInfo.CurrentCulture, binding.FormatString, propValue);
                        }
                        else {
                            result = propValue.ToString ();
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Reads one named property of a data item as a nullable bool. Actual bools are returned as
        /// they are, other values are parsed from their string form, and null means the caller
        /// should use the binding's fixed setting.
        /// </summary>
        private bool? GetBindingValue (object data, HierListItemBinding binding, PropertyDescriptorCollection properties, string fieldName)
        {
            if (fieldName.Length > 0) {
                PropertyDescriptor prop = properties.Find (fieldName, true);
                if (prop == null) {
                    // Unlike the string overload, a field name that matches no property throws
                    // instead of falling back.
                    throw new InvalidOperationException (string.Format ("Invalid data binding for {0}.", fieldName));
                }
                else {
                    object propValue = prop.GetValue (data);
                    if (propValue != null && propValue is bool) {
                        return (bool)propValue;
                    }
                    else if (propValue != null) {
                        bool temp;
                        // For example, the string False parses to false, while 0 or yes do not
                        // parse and give null.
                        if(bool.TryParse(propValue.ToString(), out temp))
                            return temp;
                    }
                }
            }
            return null;
        }
        
        /// <summary>
        /// Creates a new HierListItem instance.
        /// </summary>
        /// <returns></returns>
        internal HierListItem CreateItemInternal ()
        {
            // Items are created only through the virtual CreateItem, so subclasses can supply
            // their own item type, and each item gets ControlRoot pointing back at this control.
            HierListItem item = CreateItem ();
            item.ControlRoot = this;
            return item;
        }
        
        /// <summary>
        /// Performs recursive node selection based on node value
        /// </summary>
        /// <param name="node"></param>
        /// <param name="value"></param>
        private void SetSelectedItem (HierListItem node, string value)
        {
            // The first item whose value matches, ignoring case, is selected and its subtree is
            // not searched; other items visited, later matches too, are deselected.
            if (_selectedItem == null && node.Value.Equals (value, StringComparison.CurrentCultureIgnoreCase)) {
                // Matching compares the item's Value with the argument using the current culture
                // and ignoring case.
                node.Selected = true;
                _selectedItem = node;
            }
            else {
                node.Selected = false;
                // A matched item's children are not searched, so any items in them keep their
                // earlier Selected state.
                foreach (HierListItem item in node.Items) {
                    SetSelectedItem (item, value);
                }
            }
        }

        private static XmlReaderSettings CreateReaderSettings ()
        {
            // DOCTYPE declarations are skipped rather than rejected, and with no resolver nothing
            // outside the XML itself is fetched.
            XmlReaderSettings settings = new XmlReaderSettings ();
            settings.DtdProcessing = DtdProcessing.Ignore;
            settings.XmlResolver = null;
            return settings;
        }
        #endregion

        #region Methods - Protected
        /// <summary>
        /// Override to return a subclass of HierListItem. CreateItemInternal then sets ControlRoot
        /// on it.
        /// </summary>
        protected virtual HierListItem CreateItem()
        {
            return new HierListItem();
        }
        
        protected override object SaveViewState()
        {
            // Slot 0 holds the base control state and slot 1 the item tree, which is saved when
            // items exist or were cleared or removed after tracking.
            object [] state = new object[2];
            // The base state holds ViewState values such as MaximumDepth and ListType.
            state[0] = base.SaveViewState ();
            state[1] = ((IStateManager) Items).SaveViewState ();
            
            // Handlers receive the full state array through e, so they can store it elsewhere.
            ViewStateEventArgs e = new ViewStateEventArgs (state);
            if (OnViewStateSaving (e)) {
                // event is handled, return blank state
                object [] blank = new object [2];
                // Both slots are null, and LoadViewState then expects a ViewStateLoading handler
                // to supply the real state.
                return blank;
            }
            
            // Returns null when both slots are empty, so nothing is written for this control.
            for (int i = 0; i < 2; i++)
            {
                if (state[i] != null) return state;
            }
            return null;
        }
        protected override void LoadViewState(object savedState)
        {
            // A handler can set StateInfo to the state it stored during ViewStateSaving. That
            // state then replaces whatever the page passed in.
            ViewStateEventArgs e = new ViewStateEventArgs (null);
            OnViewStateLoading (e);
            if (e.StateInfo != null) {
                savedState = e.StateInfo;
            }
            object baseState = null;
            object [] state = null;
            
            if (savedState != null) {
                // Expects the two-slot array that SaveViewState builds, whether it came from the
                // page or from a handler.
                state = (object []) savedState;
                baseState = state[0];
            }
            // The base is always called, with null when there is no state.
            base.LoadViewState(baseState);
            if (state == null) return;
            // Items are restored from slot 1. Reading Items creates the root first if it does not
            // exist.
            if (state[1] != null) ((IStateManager) Items).LoadViewState (state[1]);
        }
        protected override void TrackViewState()
        {
            base.TrackViewState ();
            // A root that does not exist yet starts tracking later, when the RootItem getter
            // creates it.
            if (_rootItem != null) ((IStateManager) Items).TrackViewState ();
        }
        
        #endregion

        #region IPostBackEventHandler implementation
        /// <summary>
        /// The event argument is the clicked item's value. It is matched through SetSelectedItem
        /// from the root.
        /// </summary>
        public void RaisePostBackEvent(string eventArgument)
        {
            // Cleared so that SetSelectedItem can select again. When nothing matches, handlers
            // receive a null item.
            _selectedItem = null;
            SetSelectedItem (RootItem, eventArgument);
            OnItemClicked (new HierItemEventArgs (_selectedItem));
        }
        #endregion
    }
}
