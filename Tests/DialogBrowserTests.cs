using OpenQA.Selenium;
using Xunit;

namespace Tests
{
    public class DialogBrowserTests : IClassFixture<ExampleSite>
    {
        private readonly ExampleSite _site;

        public DialogBrowserTests(ExampleSite site)
        {
            _site = site;
        }

        private bool Shown(string id)
        {
            return _site.Driver.FindElement(By.Id(id)).Displayed;
        }

        private string Text(string id)
        {
            return _site.Driver.FindElement(By.Id(id)).Text;
        }

        private void Click(string id)
        {
            _site.Driver.FindElement(By.Id(id)).Click();
        }

        [Fact]
        public void DialogShownBeforeAFullPostbackOpensAndStaysClosedOnceOk()
        {
            _site.Open("Default.aspx");
            Assert.False(Shown("Dialog1"));

            _site.PostBack("ShowDialogButton");
            Assert.True(Shown("Dialog1"));
            Assert.Equal("Shown after a postback", Text("Dialog1_caption"));
            Assert.Equal("Dialog1.Show(title, content) opened this dialog.", Text("Dialog1_content"));

            Click("Dialog1_ok");
            Assert.False(Shown("Dialog1"));
            ExampleSite.WaitFor(() => true.Equals(((IJavaScriptExecutor)_site.Driver).ExecuteScript("return window.dialogOk;")));

            _site.PostBack("PostBackButton");
            Assert.False(Shown("Dialog1"));
        }

        [Fact]
        public void DialogShownInAnAsyncPostbackTakesTheNewTitle()
        {
            _site.Open("Default.aspx");
            Click("ShowTitleButton");
            ExampleSite.WaitFor(() => Shown("Dialog1"));
            Assert.Equal("Shown from an UpdatePanel", Text("Dialog1_caption"));
        }

        [Fact]
        public void TemplatedDialogOpensOnItsTargetWithItsTemplate()
        {
            _site.Open("Default.aspx");
            Assert.False(Shown("TemplatedDialog1"));
            Click("OpenTemplatedDialog");
            Assert.True(Shown("TemplatedDialog1"));
            Assert.True(Shown("NameBox"));
        }

        [Fact]
        public void IFrameDialogLoadsItsPage()
        {
            _site.Open("Default.aspx");
            Click("OpenFrameDialog");
            Assert.True(Shown("IFrameDialog1"));
            _site.Driver.SwitchTo().Frame(_site.Driver.FindElement(By.Id("IFrameDialog1_frame")));
            ExampleSite.WaitFor(() => _site.Driver.FindElements(By.Id("frameText")).Count == 1);
            _site.Driver.SwitchTo().DefaultContent();
        }

        [Fact]
        public void FlexibleDialogShowsTheServiceAnswer()
        {
            _site.Open("Default.aspx");
            Click("OpenFlexibleDialog");
            ExampleSite.WaitFor(() => Text("FlexibleDialog1_content") == "Content for greeting, sent for Ada.");
        }

        [Fact]
        public void DialogExtenderOpensAndCancelsItsPanel()
        {
            _site.Open("Default.aspx");
            Assert.False(Shown("Panel1"));
            Click("OpenPanelButton");
            Assert.True(Shown("Panel1"));
            Click("ClosePanelButton");
            Assert.False(Shown("Panel1"));
        }
    }
}
