using System.Collections.Generic;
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
            Assert.Equal("{\"Show\":true}", json);
            Assert.True(AjaxHelper.DeserializeFromJson<ClientState>(json).Show);
        }

        [Fact]
        public void JsonHelperRoundTripsTextThatIsThenEscapedForScript()
        {
            var data = new Dictionary<string, string> { { "name", "O'Brien café" } };
            var copy = JsonHelper.Deserialize<Dictionary<string, string>>(JsonHelper.Serialize(data));
            Assert.Equal("O'Brien café", copy["name"]);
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
            Assert.Equal("{\"show\": false}", dialog.Save());

            dialog.Load("{\"show\": true, \"count\": 3, \"mark\": \"x\", \"name\": \"abc\"}");
            Assert.Equal(true, dialog.State["show"]);
            Assert.Equal(3, dialog.State["count"]);
            Assert.Equal('x', dialog.State["mark"]);
            Assert.Equal("abc", dialog.State["name"]);
            Assert.Equal("{\"show\": true, \"count\": 3, \"mark\": \"x\", \"name\": \"abc\"}", dialog.Save());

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

            strip.RaisePostBackEvent("1");

            Assert.True(strip.Items[0].Selected);
            Assert.False(strip.Items[1].Selected);
        }
    }
}
