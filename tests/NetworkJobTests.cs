using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Web.Script.Serialization;
using Xunit;

namespace PixivScouter.Tests
{
    /// <summary>
    /// Starts the stand-in site of stubs/ and sends this test process's requests through it.
    /// </summary>
    public class SiteFixture : IDisposable
    {
        /// <summary>
        /// Account settings read from site.json. The tests read the login name, password and
        /// follower counts from here.
        /// </summary>
        public readonly Dictionary<string, object> Account;
        /// <summary>
        /// Works listed in site.json, in file order. Tests sort them by id themselves.
        /// </summary>
        public readonly List<Dictionary<string, object>> Works;
        /// <summary>
        /// A fresh folder under the temp directory, handed to the site script through --cert-dir
        /// and removed with its contents in Dispose.
        /// </summary>
        private readonly string m_certDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private readonly Process m_site;

        public SiteFixture()
        {
            // The stubs folder is found four parent levels above the test binaries' base
            // directory.
            string stubs = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs");
            // DeserializeObject turns JSON objects into Dictionary<string, object> and arrays into
            // object[], which is why the casts below are needed.
            var data = (Dictionary<string, object>)new JavaScriptSerializer().DeserializeObject(File.ReadAllText(Path.Combine(stubs, "site.json")));
            Account = (Dictionary<string, object>)data["account"];
            Works = ((object[])data["works"]).Cast<Dictionary<string, object>>().ToList();

            // Port 0 lets the system choose a free loopback port. The listener is stopped right
            // after reading it so the script can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Directory.CreateDirectory(m_certDir);
            m_site = Process.Start(new ProcessStartInfo("python3", String.Format("\"{0}\" --port {1} --cert-dir \"{2}\"",
                Path.Combine(stubs, "pixiv_site.py"), port, m_certDir)) { UseShellExecute = false, RedirectStandardOutput = true });
            // The site prints its first line once it listens.
            m_site.StandardOutput.ReadLine();

            // Every WebRequest in this process that does not set its own proxy now goes through
            // the site script on the chosen port, so the summarizer reaches the script without
            // knowing its address.
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", port);
            // The callback returns true for every certificate, so HTTPS requests answered through
            // the proxy are not rejected during validation.
            ServicePointManager.ServerCertificateValidationCallback = delegate { return true; };
        }

        public void Dispose()
        {
            // The script is ended before its certificate folder is deleted.
            m_site.Kill();
            Directory.Delete(m_certDir, true);
        }
    }

    /// <summary>
    /// The jobs that log in to the site, called on the summarizer as the main window calls them.
    /// </summary>
    public class NetworkJobTests : IClassFixture<SiteFixture>
    {
        private readonly SiteFixture m_site;
        /// <summary>
        /// Taken from the account section of site.json, so a correct login matches what the script
        /// expects.
        /// </summary>
        private readonly string m_userName, m_password;

        public NetworkJobTests(SiteFixture site)
        {
            m_site = site;
            m_userName = (string)site.Account["pixiv_id"];
            m_password = (string)site.Account["password"];
        }

        [Fact]
        public void GetSummariesFetchesEveryWorkWithTagsAndCaptions()
        {
            // With GetTagsAndCaption set, each summary also carries tags and caption, which the
            // loop below checks.
            var summarizer = new IllustrationSummarizer { GetTagsAndCaption = true };
            var pages = new List<int>();
            bool profileImageLoaded = false;
            summarizer.PageProcessed += delegate(IllustrationSummarizer sender, int page) { pages.Add(page); };
            summarizer.ProfileImageLoaded += delegate(IllustrationSummarizer sender) { profileImageLoaded = sender.ProfileImage != null; };

            summarizer.GetSummaries(m_userName, m_password);

            // Summaries are expected newest first, so the works are sorted by descending id and
            // compared index by index. Numbers are compared as strings because the summary values
            // are strings.
            var works = m_site.Works.OrderByDescending(work => (int)work["id"]).ToList();
            Assert.Equal(works.Count, summarizer.Summaries.Count);
            for (int i = 0; i < works.Count; i++)
            {
                var summary = summarizer.Summaries[i];
                Assert.Equal(works[i]["id"].ToString(), summary[IllustrationSummarizer.ID_KEY]);
                Assert.Equal(works[i]["title"], summary[IllustrationSummarizer.TITLE_KEY]);
                Assert.Equal(works[i]["comments"].ToString(), summary[IllustrationSummarizer.COMMENT_COUNT_KEY]);
                Assert.Equal(works[i]["views"].ToString(), summary[IllustrationSummarizer.VIEW_COUNT_KEY]);
                Assert.Equal(works[i]["ratings"].ToString(), summary[IllustrationSummarizer.EVALUATION_COUNT_KEY]);
                Assert.Equal(works[i]["points"].ToString(), summary[IllustrationSummarizer.POINT_KEY]);
                Assert.Equal(works[i]["bookmarks"].ToString(), summary[IllustrationSummarizer.BOOKMARK_COUNT_KEY]);
                // Tags are expected joined by single spaces. For example, tags ["a", "b"] become
                // "a b".
                Assert.Equal(String.Join(" ", (object[])works[i]["tags"]), summary[IllustrationSummarizer.TAGS_KEY]);
                Assert.Equal(works[i]["caption"], summary[IllustrationSummarizer.CAPTION_KEY]);
            }
            Assert.Equal(m_site.Account["followers"].ToString(), summarizer.GlobalVariables[IllustrationSummarizer.FAVORED_COUNT_KEY]);
            Assert.Equal(m_site.Account["mypixiv"].ToString(), summarizer.GlobalVariables[IllustrationSummarizer.FRIEND_COUNT_KEY]);
            // Only checks that a timestamp was set, not its value.
            Assert.NotEqual("", summarizer.GlobalVariables[IllustrationSummarizer.TIMESTAMP_KEY]);
            Assert.True(profileImageLoaded);
            // PageProcessed must fire once per listing page, in order, for three pages.
            Assert.Equal(new[] { 1, 2, 3 }, pages);
        }

        [Fact]
        public void GetSummariesWithAWrongPasswordThrows()
        {
            // Any exception type is accepted, since only the failure itself is checked.
            Assert.ThrowsAny<Exception>(() => new IllustrationSummarizer().GetSummaries(m_userName, "wrong" + m_password));
        }

        [Fact]
        public void CancelStopsGetSummariesAndKeepsTheFirstPage()
        {
            var summarizer = new IllustrationSummarizer();
            // Cancel is called on the first PageProcessed, so the job must stop after page one.
            summarizer.PageProcessed += delegate(IllustrationSummarizer sender, int page) { sender.Cancel(); };

            var exception = Assert.ThrowsAny<Exception>(() => summarizer.GetSummaries(m_userName, m_password));

            // The message must be the one the summarizer uses for cancellation.
            Assert.Equal("キャンセルされました", exception.Message);
            // The summaries from the first page, works 10005 and 10004, are kept after the cancel.
            Assert.Equal(new[] { "10005", "10004" }, summarizer.Summaries.Select(summary => summary[IllustrationSummarizer.ID_KEY]));
        }

        [Fact]
        public void GetImagesSavesEveryPageOfTheWorks()
        {
            string destDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(destDir);
            var summarizer = new IllustrationSummarizer();
            var reports = new List<string>();
            summarizer.ImageDownloaded += delegate(IllustrationSummarizer sender, ImageDownloadedEventArgs e)
            {
                // Each report reads count/total id. For example, the first of two downloads of
                // work 10003 gives "1/2 10003".
                reports.Add(String.Format("{0}/{1} {2}", e.Count, e.AllCount, e.Id));
            };
            // A cancel left over from an earlier job must not stop this one.
            summarizer.Cancel();

            summarizer.GetImages(destDir, new[] { "10003", "10002" }, m_userName, m_password);

            // Reports follow the order of the given ids, and their count is the number of ids, not
            // the number of files.
            Assert.Equal(new[] { "1/2 10003", "2/2 10002" }, reports);
            var files = Directory.GetFiles(destDir).OrderBy(file => file).ToList();
            // A work with several pages is saved as id_pN per page from p0. A single-page work is
            // saved as the plain id.
            Assert.Equal(new[] { "10002.png", "10003_p0.png", "10003_p1.png", "10003_p2.png" }, files.Select(Path.GetFileName));
            // Bytes 1 to 3 of a PNG signature spell "PNG" in ASCII, so each file must start as a
            // PNG.
            Assert.All(files, file => Assert.Equal("PNG", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(file), 1, 3)));
            Directory.Delete(destDir, true);
        }
    }
}
