/*
 * Tests the TabStripWebControlTest site through one shared TabStripSite fixture, so the server
 * starts once for all tests in the class. They check that tab links post back and change the
 * selected tab and visible section, and that the plain option pages link to one another.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    public class TabStripSite : SiteFixture
    {
        public TabStripSite() : base("TabStripWebControlTest") { }
    }

    public class TabStripSiteTests : IClassFixture<TabStripSite>
    {
        private readonly TabStripSite _site;

        public TabStripSiteTests(TabStripSite site)
        {
            _site = site;
        }

        /// <summary>
        /// Counts tab anchors by their class, whether selected or not. For example, four tabs with
        /// one of them selected gives 4.
        /// </summary>
        private static int TabCount(string page)
        {
            return Regex.Matches(page, "class=\"tab( selected)?\"").Count;
        }

        [Fact]
        public void ApiDrivenTabsSurvivePostbacks()
        {
            const string path = "ApiDrivenSample/ApiDrivenSample1.aspx";
            string page = _site.Get(path);
            Assert.Equal(4, TabCount(page));

            // Each PostBack is built from the page returned by the previous request, so the hidden
            // fields carry forward the tabs created earlier.
            page = _site.PostBack(path, page, "Option 3");
            Assert.Contains("Selected Tab: Option 3", page);
            Assert.Equal(4, TabCount(page));
            Assert.Contains("color:Red", page);

            page = _site.PostBack(path, page, "Option 2");
            Assert.Contains("Selected Tab: Option 2", page);
        }

        [Theory]
        [InlineData("PostBackSample/PostBackSample1.aspx")]
        [InlineData("MasterPageSample/MasterPageSample1.aspx")]
        public void ClickedTabShowsOnlyItsSection(string path)
        {
            string page = _site.Get(path);
            Assert.Contains("The first section", page);

            page = _site.PostBack(path, page, "Second");
            Assert.Contains("The second section", page);
            Assert.DoesNotContain("The first section", page);
            Assert.DoesNotContain("The third section", page);
            Assert.Contains("class=\"tab selected\">Second<", page);
            Assert.Contains("class=\"tab\">First<", page);
        }

        [Fact]
        public void OptionPagesLinkToEachOtherAndBackToTheIndex()
        {
            // Each of the three option pages must link to all three, itself included, with the
            // plain tab class, and back to ../Default.aspx.
            for (int n = 1; n <= 3; n++)
            {
                string page = _site.Get("SearchEngineFriendlySample/Option" + n + ".aspx");
                Assert.Contains("option " + n + ".", page);
                for (int m = 1; m <= 3; m++)
                {
                    Assert.Contains("<a href=\"Option" + m + ".aspx\" class=\"tab\">Option " + m + "</a>", page);
                }
                Assert.Contains("href=\"../Default.aspx\"", page);
            }
            Assert.Contains("TabStrip samples", _site.Get("Default.aspx"));
        }
    }
}
