/*
 * Browser tests of the example page that share one ExampleSite, and so one chromium, across all
 * tests of the class through the xUnit class fixture. Each test opens Default.aspx anew, then
 * checks dialogs opened by full and partial postbacks, by client buttons, by an iframe and by a
 * script service, the dialog extender's panel, the HierList's rendered markup and postbacks, and
 * the menu's hover timing. The helpers look elements up by id; FindElement throws
 * NoSuchElementException when one is missing, which fails the test.
 */
using System.Diagnostics;
using System.Text.RegularExpressions;
using OpenQA.Selenium;
using OpenQA.Selenium.Interactions;
using Xunit;

namespace Tests
{
    public class ExampleSiteTests : IClassFixture<ExampleSite>
    {
        private readonly ExampleSite _site;

        public ExampleSiteTests(ExampleSite site)
        {
            _site = site;
        }

        private bool Shown(string id)
        {
            // Displayed is false for an element that exists but is hidden, so a missing element
            // fails differently from a closed dialog.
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

            // ShowDialogButton_Click calls Dialog1.Show with a title and content, so both must
            // appear after the new page loads.
            _site.PostBack("ShowDialogButton");
            Assert.True(Shown("Dialog1"));
            Assert.Equal("Shown after a postback", Text("Dialog1_caption"));
            Assert.Equal("Dialog1.Show(title, content) opened this dialog.", Text("Dialog1_content"));

            Click("Dialog1_ok");
            Assert.False(Shown("Dialog1"));
            // The wait relies on the page's own script setting window.dialogOk when OK is pressed.
            ExampleSite.WaitFor(() => true.Equals(((IJavaScriptExecutor)_site.Driver).ExecuteScript("return window.dialogOk;")));

            // A further full postback checks that the dialog shown on an earlier request does not
            // open again.
            _site.PostBack("PostBackButton");
            Assert.False(Shown("Dialog1"));
        }

        [Fact]
        public void DialogShownInAnAsyncPostbackTakesTheNewTitle()
        {
            _site.Open("Default.aspx");
            // A plain click, not PostBack, because the button posts back inside the UpdatePanel
            // and the page is not replaced; so the test waits for the dialog to appear.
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
            // Element lookups inside the iframe need the driver switched into it; switching back
            // afterwards leaves the shared driver on the main document for later tests.
            _site.Driver.SwitchTo().Frame(_site.Driver.FindElement(By.Id("IFrameDialog1_frame")));
            ExampleSite.WaitFor(() => _site.Driver.FindElements(By.Id("frameText")).Count == 1);
            _site.Driver.SwitchTo().DefaultContent();
        }

        [Fact]
        public void FlexibleDialogShowsTheServiceAnswer()
        {
            _site.Open("Default.aspx");
            Click("OpenFlexibleDialog");
            // ContentService answers with the context key and the "visitor" value that Page_Load
            // puts into the pass-through data on every request, so the text shows both reached the
            // service.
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

        [Fact]
        public void HierListRendersTheXmlAndRaisesItemClickedFromViewState()
        {
            // The \s* parts allow whitespace between the rendered tags, and [^>]* allows any link
            // attributes, so only the nesting of groups and items is fixed.
            const string nested = @">Fruit</a><ul>\s*<li><a [^>]*>Apple</a></li><li><a [^>]*>Pear</a></li>\s*</ul></li>"
                + @"<li><a [^>]*>Vegetables</a><ul>\s*<li><a [^>]*>Carrot</a></li><li><a [^>]*>Leek</a></li>\s*</ul></li>";
            string page = _site.Get("Default.aspx");
            Assert.Matches(nested, page);

            // MenuList_ItemClicked puts the chosen item's text into Dialog1's content, so the
            // posted-back page must show it, and the second match checks that the tree is still
            // rendered.
            page = _site.PostBack("Default.aspx", page, "Apple");
            Assert.Matches("id=\"Dialog1_content\"[^>]*>\\s*Apple\\s*<", page);
            Assert.Matches(nested, page);

            page = _site.PostBack("Default.aspx", page, "Leek");
            Assert.Matches("id=\"Dialog1_content\"[^>]*>\\s*Leek\\s*<", page);
        }

        [Fact]
        public void MenuOpensOnPointingAndHidesAfterTheDelay()
        {
            var driver = _site.Open("Default.aspx");
            // The nested list of the first top-level item, which is hidden until the pointer is
            // over its link.
            IWebElement fruits = driver.FindElement(By.XPath("//ul[@id='MenuList']/li[1]/ul"));
            Assert.False(fruits.Displayed);

            new Actions(driver).MoveToElement(driver.FindElement(By.LinkText("Fruit"))).Perform();
            Assert.True(fruits.Displayed);
            IWebElement apple = fruits.FindElement(By.XPath("li[1]"));
            new Actions(driver).MoveToElement(apple).Perform();
            // Pointing at an item adds menu-item-hover next to menu-item.
            Assert.Equal("menu-item menu-item-hover", apple.GetAttribute("class"));

            var left = Stopwatch.StartNew();
            new Actions(driver).MoveToElement(driver.FindElement(By.TagName("h2"))).Perform();
            // Right after the pointer leaves, the submenu is still shown; the wait then expects it
            // hidden between 1 and 5 seconds later.
            Assert.True(fruits.Displayed);
            ExampleSite.WaitFor(() => !fruits.Displayed);
            Assert.InRange(left.ElapsedMilliseconds, 1000, 5000);
        }
    }
}
