/*
 * Drives the library's example site in a headless chromium for browser tests. The browser starts
 * on first use of Driver, with a fresh profile folder under the temp path for each fixture
 * instance, and quits on Dispose before the base fixture is disposed. Open and PostBack navigate
 * or click and then wait until the ASP.NET AJAX client runtime reports it is initialized. WaitFor
 * polls a condition every 100 milliseconds for up to 15 seconds and throws TimeoutException after
 * that.
 */
using System;
using System.IO;
using System.Threading;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;

namespace Tests
{
    /// <summary>
    /// The library's example site, with a headless chromium to drive it.
    /// </summary>
    public class ExampleSite : SiteFixture
    {
        private ChromeDriver _driver;
        /// <summary>
        /// The "N" format gives 32 hex digits with no dashes, a folder name no other instance
        /// shares.
        /// </summary>
        private readonly string _profile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public ExampleSite() : base("Example") { }

        public IWebDriver Driver
        {
            get
            {
                // Tests that never read Driver never start a browser.
                if (_driver == null)
                {
                    var options = new ChromeOptions { BinaryLocation = "/usr/bin/chromium" };
                    options.AddArguments("--headless", "--no-sandbox", "--disable-gpu", "--no-first-run", "--disable-background-networking",
                        "--disable-component-update", "--disable-sync", "--window-size=1200,900", "--user-data-dir=" + _profile);
                    var service = ChromeDriverService.CreateDefaultService("/usr/bin", "chromedriver");
                    service.HideCommandPromptWindow = true;
                    _driver = new ChromeDriver(service, options);
                }
                return _driver;
            }
        }

        /// <summary>
        /// Opens a page of the example and waits until its client components are up.
        /// </summary>
        public IWebDriver Open(string path)
        {
            Driver.Navigate().GoToUrl(Url + path);
            WaitForClientComponents();
            return Driver;
        }

        /// <summary>
        /// Clicks a button that posts the page back and waits for the new page.
        /// </summary>
        public void PostBack(string buttonId)
        {
            // The form is captured before the click so the wait below can tell the old page from
            // the new one.
            IWebElement form = Driver.FindElement(By.TagName("form"));
            Driver.FindElement(By.Id(buttonId)).Click();
            WaitFor(() =>
            {
                // The "&& false" keeps the lambda false while the old form is still in the
                // document; only after the page is replaced does reading it throw
                // StaleElementReferenceException, which is what ends the wait.
                try { return form.Displayed && false; }
                catch (StaleElementReferenceException) { return true; }
            });
            WaitForClientComponents();
        }

        private void WaitForClientComponents()
        {
            // Sys is checked first because the script runs before the runtime is loaded on a fresh
            // page.
            WaitFor(() => (bool)((IJavaScriptExecutor)Driver).ExecuteScript("return typeof Sys !== 'undefined' && Sys.Application.get_isInitialized();"));
        }

        public static void WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(15);
            // The condition is checked before the deadline is, so one that is already true never
            // sleeps; exceptions it throws are not caught here.
            while (!condition())
            {
                if (DateTime.Now > end)
                {
                    throw new TimeoutException("the page did not get there in time");
                }
                Thread.Sleep(100);
            }
        }

        public override void Dispose()
        {
            // Quit is only called when a browser was started.
            if (_driver != null)
            {
                _driver.Quit();
            }
            base.Dispose();
        }
    }
}
