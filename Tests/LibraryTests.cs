/*
 * Unit tests that run without a browser or a request against the library's types: the JSON
 * helpers, a Dialog's client state and Show overloads, TabStrip's click handling, HierList data
 * binding from an XmlDocument, an XmlDataSource and a SiteMapDataSource, and HierList view state
 * carried across a simulated postback. Small nested subclasses make protected members such as the
 * client state methods, RenderChildren and the view state methods callable from the tests. Each
 * test builds its own controls, so no state is shared between tests.
 */
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using CALLAREL.Web.UI.WebControls;
using CALLAREL.Web.UI.WebControls.Dialogs;
using Xunit;

namespace Tests
{
    public class JsonTests
    {
        [Fact]
        public void AjaxHelperRoundTripsThroughJson()
        {
            string json = AjaxHelper.SerializeToJson(new ClientState { Show = true });
            // The serialized text is compared exactly, so property names keep their casing and a
            // bool is written as true, not "True".
            Assert.Equal("{\"Show\":true}", json);
            Assert.True(AjaxHelper.DeserializeFromJson<ClientState>(json).Show);
        }

        [Fact]
        public void JsonHelperRoundTripsTextThatIsThenEscapedForScript()
        {
            var data = new Dictionary<string, string> { { "name", "O'Brien café" } };
            var copy = JsonHelper.Deserialize<Dictionary<string, string>>(JsonHelper.Serialize(data));
            Assert.Equal("O'Brien café", copy["name"]);
            // The apostrophe and the accented letter survive the JSON round trip unchanged; only
            // EscapeQuotes puts a backslash before the single quote.
            Assert.Equal("O\\'Brien café", AjaxHelper.EscapeQuotes(copy["name"]));
        }
    }

    public class DialogClientStateTests
    {
        private class StateDialog : Dialog
        {
            public Dictionary<string, object> State { get { return ClientStateCollection; } }

            public void Load(string clientState) { LoadClientState(clientState); }

            public string Save() { return SaveClientState(); }
        }

        [Fact]
        public void ClientStateRoundTripsWithTheTypesItWasSavedWith()
        {
            var dialog = new StateDialog();
            // A new dialog's saved client state holds only "show" set to false, in this exact
            // spacing.
            Assert.Equal("{\"show\": false}", dialog.Save());

            // Each value comes back with its own type: a bool, an int, a one-character string as a
            // char and a longer string as a string, and saving gives back the same text.
            dialog.Load("{\"show\": true, \"count\": 3, \"mark\": \"x\", \"name\": \"abc\"}");
            Assert.Equal(true, dialog.State["show"]);
            Assert.Equal(3, dialog.State["count"]);
            Assert.Equal('x', dialog.State["mark"]);
            Assert.Equal("abc", dialog.State["name"]);
            Assert.Equal("{\"show\": true, \"count\": 3, \"mark\": \"x\", \"name\": \"abc\"}", dialog.Save());

            // After Show, loading a state with show false still leaves false in the collection, so
            // loaded client state wins over the earlier call.
            dialog.Show();
            dialog.Load("{\"show\": false}");
            Assert.Equal(false, dialog.State["show"]);
        }
    }

    public class TabStripTests
    {
        private static TabStrip CreateStrip()
        {
            var strip = new TabStrip();
            // Three tabs, "Option 1" to "Option 3", with the first selected.
            for (int i = 1; i < 4; i++)
            {
                strip.Items.Add(new TabItem("Option " + i));
            }
            strip.Items[0].Selected = true;
            return strip;
        }

        [Fact]
        public void ClickSelectsTheClickedTabAndReportsTheLastSelected()
        {
            var strip = CreateStrip();
            TabItemClickedEventArgs raised = null;
            strip.TabItemClicked += (sender, e) => raised = e;

            // The argument "2" is the index of the third tab, as RenderContents writes it.
            strip.RaisePostBackEvent("2");

            Assert.Same(strip.Items[2], raised.SelectedTabItem);
            Assert.Same(strip.Items[0], raised.LastSelectedTabItem);
            Assert.False(strip.Items[0].Selected);
            Assert.True(strip.Items[2].Selected);
        }

        [Fact]
        public void CancelKeepsTheOldSelection()
        {
            var strip = CreateStrip();
            strip.TabItemClicked += (sender, e) => e.Cancel = true;

            // The cancelling handler leaves the first tab selected and the clicked second one not.
            strip.RaisePostBackEvent("1");

            Assert.True(strip.Items[0].Selected);
            Assert.False(strip.Items[1].Selected);
        }
    }

    public class DialogShowTests
    {
        private class RenderedDialog : Dialog
        {
            public string Children()
            {
                var html = new StringWriter();
                // RenderChildren writes only the children, so the test sees the dialog's inner
                // markup without its outer element.
                RenderChildren(new HtmlTextWriter(html));
                return html.ToString();
            }
        }

        [Fact]
        public void IFrameDialogShowTakesTheCaptionAsTitleAndTheTextAsBody()
        {
            var dialog = new IFrameDialog();
            // The first argument is the body and the second the caption, as the asserts show; the
            // third is the frame's page.
            dialog.Show("Body text", "Caption text", "Frame.aspx?x=1");
            Assert.Equal("Caption text", dialog.Title);
            Assert.Equal("Body text", dialog.Content);
            // Read before its child controls are made, as a data binding may.
            Assert.Null(dialog.FrameCssClass);
        }

        [Fact]
        public void TitlebarCloseButtonIsLeftOutWhenSwitchedOff()
        {
            // The titlebar close button would have the id "Dialog1_close_top", so its absence from
            // the markup shows it was not rendered.
            var dialog = new RenderedDialog { ID = "Dialog1", ShowTitlebarCloseButton = false };
            Assert.DoesNotContain("Dialog1_close_top", dialog.Children());
        }

        [Fact]
        public void ShowWithContentRendersADialogThatTheFirstRequestHid()
        {
            // As OnPreRender leaves a dialog disabled in markup, and view state brings it back.
            var dialog = new Dialog { Enabled = false, Visible = false };
            // Show with content must make the dialog visible again even though it started disabled
            // and hidden.
            dialog.Show("Was disabled", "Opened on a postback");
            Assert.True(dialog.Visible);
        }
    }

    public class HierListBindingTests
    {
        /// <summary>
        /// Two items; the second has enabled set to false, which the bindings read through
        /// EnabledField.
        /// </summary>
        private const string Xml = "<menu><item text='On' value='on' enabled='true' /><item text='Off' value='off' enabled='false' /></menu>";

        /// <summary>
        /// A data source control is added to the page and referenced by ID; any other object is set
        /// as DataSource. The list binds once before it is returned.
        /// </summary>
        private static HierList Bind(object dataSource, HierListItemBinding binding, HierItemClickedHandler itemDataBound = null)
        {
            var page = new Page();
            var list = new HierList { ID = "List" };
            if (binding != null) list.DataBindings.Add(binding);
            // Adding a null handler leaves the event without subscribers.
            list.ItemDataBound += itemDataBound;
            page.Controls.Add(list);
            if (dataSource is Control)
            {
                page.Controls.Add((Control)dataSource);
                list.DataSourceID = ((Control)dataSource).ID;
            }
            else
            {
                list.DataSource = dataSource;
            }
            list.DataBind();
            return list;
        }

        private static XmlDataSource XmlSource()
        {
            return new XmlDataSource { ID = "Source", Data = Xml, EnableCaching = false };
        }

        [Fact]
        public void XmlDocumentAndXmlDataSourceTakeEnabledFromTheAttribute()
        {
            var document = new XmlDocument();
            document.LoadXml(Xml);
            // The same asserts run for a raw XmlDocument and for an XmlDataSource over the same
            // XML.
            foreach (object source in new object[] { document, XmlSource() })
            {
                var list = Bind(source, new HierListItemBinding { DataMember = "item", TextField = "text", ValueField = "value", EnabledField = "enabled" });
                Assert.Equal("Off", list.Items[1].Text);
                Assert.True(list.Items[0].Enabled);
                Assert.False(list.Items[1].Enabled);
            }
        }

        [Fact]
        public void DataSourceControlAppliesTheBindingsSelectable()
        {
            // Selectable false from the binding does not turn Enabled off.
            var list = Bind(XmlSource(), new HierListItemBinding { DataMember = "item", TextField = "text", Selectable = false });
            Assert.False(list.Items[0].Selectable);
            Assert.True(list.Items[0].Enabled);
        }

        [Fact]
        public void BindingAgainKeepsOneTreeAndMinusOneLiftsTheDepthLimit()
        {
            var document = new XmlDocument();
            document.LoadXml(Xml);
            foreach (object source in new object[] { document, XmlSource() })
            {
                var list = Bind(source, null);
                // Binding a second time must still leave two top-level items, so rebinding
                // replaces the tree instead of adding to it.
                list.DataBind();
                Assert.Equal(2, list.Items.Count);
                // -1 is accepted as no depth limit; -2 throws ArgumentOutOfRangeException naming
                // the "value" parameter.
                list.MaximumDepth = -1;
                Assert.Throws<System.ArgumentOutOfRangeException>("value", () => list.MaximumDepth = -2);
            }
        }

        [Fact]
        public void ItemDataBoundSeesTheDataItemAndTheTextIsFormattedOnce()
        {
            var dataItems = new List<object>();
            var list = Bind(XmlSource(), new HierListItemBinding { DataMember = "item", TextField = "text", FormatString = "Item: {0}" },
                (sender, e) => dataItems.Add(e.SourceItem.DataItem));
            // The format is applied once, giving "Item: On" and not "Item: Item: On".
            Assert.Equal("Item: On", list.Items[0].Text);
            // Three calls, matching the three elements of Xml, each with an XmlElement as its data
            // item.
            Assert.Equal(3, dataItems.Count);
            Assert.All(dataItems, item => Assert.IsAssignableFrom<XmlElement>(item));
        }

        private class PagesProvider : StaticSiteMapProvider
        {
            private SiteMapNode _root;

            public override SiteMapNode BuildSiteMap()
            {
                // The two nodes are built on the first call only and reused after that.
                if (_root == null)
                {
                    _root = new SiteMapNode(this, "home", "/Default.aspx", "Home");
                    AddNode(_root);
                    AddNode(new SiteMapNode(this, "one", "/One.aspx", "One"), _root);
                }
                return _root;
            }

            protected override SiteMapNode GetRootNodeCore() { return BuildSiteMap(); }

            // Outside a request there is no user to check.
            public override bool IsAccessibleToUser(HttpContext context, SiteMapNode node) { return true; }
        }

        [Fact]
        public void SiteMapPagesRenderAsLinksToTheirUrls()
        {
            // The site map source is reached through DataSourceID, and each node's Url becomes a
            // link's href.
            var list = Bind(new SiteMapDataSource { ID = "Source", Provider = new PagesProvider() }, null);
            var html = new StringWriter();
            list.RenderControl(new HtmlTextWriter(html));
            Assert.Contains("href=\"/Default.aspx\"", html.ToString());
            Assert.Contains("href=\"/One.aspx\"", html.ToString());
        }
    }

    public class HierListViewStateTests
    {
        private class StateList : HierList
        {
            /// <summary>
            /// These wrappers expose the protected view state methods so a test can play both
            /// requests.
            /// </summary>
            public void Track() { TrackViewState(); }

            public object Save() { return SaveViewState(); }

            public void Load(object state) { LoadViewState(state); }
        }

        /// <summary>
        /// A list with items declared in markup, tracking view state as after Init.
        /// </summary>
        private static StateList Declared()
        {
            var list = new StateList();
            var fruit = new HierListItem { Text = "Fruit", Value = "fruit" };
            fruit.Items.Add(new HierListItem { Text = "Apple", Value = "apple" });
            list.Items.Add(fruit);
            list.Items.Add(new HierListItem { Text = "Leek", Value = "leek" });
            // Tracking starts after the items are added, so they count as declared markup and are
            // not themselves part of saved state.
            list.Track();
            return list;
        }

        /// <summary>
        /// Changes a declared list after tracking, and loads what it saved into a list declared
        /// the same way, as the next request does.
        /// </summary>
        private static StateList PostedBack(System.Action<StateList> change)
        {
            var list = Declared();
            change(list);
            // A second list declared the same way loads the saved state, as a fresh page on the
            // next request would.
            var copy = Declared();
            copy.Load(list.Save());
            return copy;
        }

        [Fact]
        public void PostbackKeepsSelectionsAndClearsMadeAfterTracking()
        {
            // A selection, an added selected item, and the clearing of nested or top-level items
            // made after tracking all survive the simulated postback.
            Assert.Equal("leek", PostedBack(list => list.SelectedValue = "leek").SelectedValue);
            Assert.Equal("pear", PostedBack(list => list.Items.Add(new HierListItem { Text = "Pear", Value = "pear", Selected = true })).SelectedValue);
            Assert.Empty(PostedBack(list => list.Items[0].Items.Clear()).Items[0].Items);
            Assert.Empty(PostedBack(list => list.Items.Clear()).Items);
        }
    }
}
