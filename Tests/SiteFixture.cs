using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace Tests
{
    /// <summary>
    /// Serves one site folder of the project with the project's start script on a free loopback
    /// port, and stops it at the end.
    /// </summary>
    public abstract class SiteFixture : IDisposable
    {
        private readonly Process _server;

        protected SiteFixture(string siteFolder)
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binaries' folder to the nearest one holding start.sh. If
            // there is none, GetDirectoryName ends at null and Path.Combine throws.
            while (!File.Exists(Path.Combine(root, "start.sh")))
            {
                root = Path.GetDirectoryName(root);
            }
            // Port 0 makes the OS pick a free port. The listener is stopped again so that the
            // script can bind that port itself.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            _server = Process.Start(new ProcessStartInfo("bash", "start.sh " + siteFolder + " " + port)
            {
                WorkingDirectory = root,
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            string line;
            while ((line = _server.StandardOutput.ReadLine()) != null && !line.StartsWith("http://"))
            {
            }
            if (line == null)
            {
                throw new InvalidOperationException("the site did not start");
            }
            Url = line;
        }

        public string Url { get; private set; }

        public virtual void Dispose()
        {
            // Sends SIGTERM through kill rather than Process.Kill, then waits up to 30 seconds for
            // bash to exit.
            Process.Start("kill", "-TERM " + _server.Id).WaitForExit();
            _server.WaitForExit(30000);
        }

        public string Get(string path)
        {
            using (var client = new WebClient { Encoding = Encoding.UTF8 })
            {
                return client.DownloadString(Url + path);
            }
        }

        /// <summary>
        /// Posts the page's form back the way the browser's postback link does: the page's hidden
        /// fields, with __EVENTTARGET and __EVENTARGUMENT taken from the link whose text is given.
        /// </summary>
        public string PostBack(string path, string page, string linkText)
        {
            // The link must have exactly this text between > and <, so text wrapped in more markup
            // does not match. A missing link leaves an empty group, which the __doPostBack check
            // then rejects.
            Match link = Regex.Match(page, "href=\"([^\"]*)\"[^>]*>" + Regex.Escape(linkText) + "<");
            Match call = Regex.Match(HttpUtility.HtmlDecode(link.Groups[1].Value), @"__doPostBack\('([^']*)','([^']*)'\)");
            if (!call.Success)
            {
                throw new InvalidOperationException("no postback link " + linkText);
            }
            var form = new NameValueCollection();
            // Only hidden inputs written with type, then name, then value, in that order, are
            // collected.
            foreach (Match field in Regex.Matches(page, "<input type=\"hidden\" name=\"([^\"]*)\"[^>]*value=\"([^\"]*)\""))
            {
                form[field.Groups[1].Value] = HttpUtility.HtmlDecode(field.Groups[2].Value);
            }
            form["__EVENTTARGET"] = call.Groups[1].Value;
            form["__EVENTARGUMENT"] = call.Groups[2].Value;
            using (var client = new WebClient { Encoding = Encoding.UTF8 })
            {
                return Encoding.UTF8.GetString(client.UploadValues(Url + path, form));
            }
        }
    }
}
