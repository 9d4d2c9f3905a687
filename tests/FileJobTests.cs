/*
 * Exercises the summarizer's file jobs directly, making the same calls that the main window's File
 * menu makes. xUnit builds a new instance for each test, so every test gets its own temporary
 * directory from the constructor, and Dispose deletes that directory recursively afterwards. The
 * XML and CSV round trips compare global values and summaries with the originals. Two tests feed
 * malformed files and accept any exception, one imports hand-built HTML pages, and one checks
 * Clear.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace PixivScouter.Tests
{
    /// <summary>
    /// The File menu's jobs, called on the summarizer as the main window calls them.
    /// </summary>
    public class FileJobTests : IDisposable
    {
        /// <summary>
        /// A new GUID for each instance keeps separate tests and runs from sharing files.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        public FileJobTests()
        {
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        /// <summary>
        /// Builds two summaries plus all three global values. The values hold double quotes,
        /// commas, spaces, Japanese text and an empty caption, so the CSV round trip has to quote
        /// and escape them. Assert.Equal compares summaries in list order, so the 2002-before-1001
        /// order must come back unchanged.
        /// </summary>
        private static IllustrationSummarizer CreateSample()
        {
            var summarizer = new IllustrationSummarizer();
            summarizer.GlobalVariables[IllustrationSummarizer.FAVORED_COUNT_KEY] = "123";
            summarizer.GlobalVariables[IllustrationSummarizer.FRIEND_COUNT_KEY] = "7";
            summarizer.GlobalVariables[IllustrationSummarizer.TIMESTAMP_KEY] = "2026/12/13 10:00:00";
            string[][] rows =
            {
                new[] { "2002", "\"夕焼け\", 街", "5", "980", "40", "390", "12", "風景 オリジナル", "夕方に, \"急いで\" 描きました" },
                new[] { "1001", "猫", "1", "150", "9", "80", "0", "猫", "" },
            };
            foreach (var row in rows)
            {
                var summary = new Dictionary<string, string>();
                for (int i = 0; i < row.Length; i++)
                {
                    // Keys are assigned by position, so a row may have no more entries than
                    // SUMMARY_KEYS.
                    summary[IllustrationSummarizer.SUMMARY_KEYS[i]] = row[i];
                }
                summarizer.Summaries.Add(summary);
            }
            return summarizer;
        }

        [Fact]
        public void SaveXMLThenLoadXMLGivesSameData()
        {
            var saved = CreateSample();
            string path = Path.Combine(m_dir, "summaries.xml");
            saved.SaveXML(path);

            var loaded = new IllustrationSummarizer();
            loaded.LoadXML(path);

            // Compared by content: the global dictionary entry by entry, and the list of summary
            // dictionaries in order.
            Assert.Equal(saved.GlobalVariables, loaded.GlobalVariables);
            Assert.Equal(saved.Summaries, loaded.Summaries);
        }

        [Fact]
        public void LoadXMLWithoutAnElementThrows()
        {
            string path = Path.Combine(m_dir, "broken.xml");
            // The friendCount element is missing while the other two globals are present.
            File.WriteAllText(path, "<illustrationSummaries><favoredCount>1</favoredCount><timestamp>t</timestamp></illustrationSummaries>");

            Assert.ThrowsAny<Exception>(() => new IllustrationSummarizer().LoadXML(path));
        }

        [Fact]
        public void ExportCSVThenImportCSVGivesSameDataWithQuotesAndCommas()
        {
            var exported = CreateSample();
            string path = Path.Combine(m_dir, "summaries.csv");
            exported.ExportCSV(path);

            var imported = new IllustrationSummarizer();
            imported.ImportCSV(path);

            Assert.Equal(exported.GlobalVariables, imported.GlobalVariables);
            Assert.Equal(exported.Summaries, imported.Summaries);
        }

        [Fact]
        public void ImportCSVWithoutSeparatorRowThrows()
        {
            string path = Path.Combine(m_dir, "broken.csv");
            // Two global rows only, with no separator row or header after them.
            File.WriteAllText(path, "\"favoredCount\",\"1\"\r\n\"friendCount\",\"2\"\r\n");

            Assert.ThrowsAny<Exception>(() => new IllustrationSummarizer().ImportCSV(path));
        }

        private const string PAGE_FORMAT =
            "<html><body><div class=\"display_works linkStyleWorks\"><ul>{0}</ul></div></body></html>";
        /// <summary>
        /// One work item: {0} is the ID, used in the li id, the link and the thumbnail; {1} is the
        /// title; {2} to {5} are the comment, view, evaluation and point counts after their labels;
        /// {6} is an optional bookmark anchor.
        /// </summary>
        private const string WORK_FORMAT =
            "<li id=\"li_{0}\"><a href=\"member_illust.php?mode=medium&amp;illust_id={0}\"><img src=\"{0}_s.png\">{1}</a>" +
            "<ul><li><span>コメント：{2}</span></li><li><span>閲覧数：{3}</span></li>" +
            "<li><span>評価回数：{4}</span></li><li><span>総合点：{5}</span></li></ul>{6}</li>";
        private const string BOOKMARK_FORMAT = "<a class=\"bookmark-count ui-tooltip\" href=\"bookmark_detail.php\">{0}</a>";

        [Fact]
        public void ImportHTMLReadsEveryWorkOfSavedPagesNewestFirst()
        {
            string page1 = Path.Combine(m_dir, "page1.html"), page2 = Path.Combine(m_dir, "page2.html");
            // Page 1 holds 1001 and 3003 and page 2 holds 2002, so the expected order 3003, 2002,
            // 1001 is by descending ID across both files, not by file or by position in the page.
            File.WriteAllText(page1, String.Format(PAGE_FORMAT,
                String.Format(WORK_FORMAT, "1001", "猫", "1", "150", "9", "80", String.Format(BOOKMARK_FORMAT, "3")) +
                String.Format(WORK_FORMAT, "3003", "朝の海", "4", "321", "12", "110", "")));
            File.WriteAllText(page2, String.Format(PAGE_FORMAT,
                String.Format(WORK_FORMAT, "2002", "夕焼け", "5", "980", "40", "390", String.Format(BOOKMARK_FORMAT, "12"))));

            var summarizer = new IllustrationSummarizer();
            summarizer.GetTagsAndCaption = true;
            summarizer.ImportHTML(new[] { page1, page2 });

            // 3003 has no bookmark anchor and expects "0"; tags and caption are expected to be
            // empty even though GetTagsAndCaption is on.
            var expected = new[]
            {
                new[] { "3003", "朝の海", "4", "321", "12", "110", "0", "", "" },
                new[] { "2002", "夕焼け", "5", "980", "40", "390", "12", "", "" },
                new[] { "1001", "猫", "1", "150", "9", "80", "3", "", "" },
            };
            Assert.Equal(expected.Length, summarizer.Summaries.Count);
            for (int i = 0; i < expected.Length; i++)
            {
                for (int j = 0; j < IllustrationSummarizer.SUMMARY_KEYS.Length; j++)
                {
                    Assert.Equal(expected[i][j], summarizer.Summaries[i][IllustrationSummarizer.SUMMARY_KEYS[j]]);
                }
            }
            // The import sets a timestamp, and the test only checks that it is not empty.
            Assert.NotEqual("", summarizer.GlobalVariables[IllustrationSummarizer.TIMESTAMP_KEY]);
        }

        [Fact]
        public void ClearEmptiesDataAndKeepsAProfileImage()
        {
            var summarizer = CreateSample();
            summarizer.Clear();

            Assert.Empty(summarizer.Summaries);
            // Each global key must still be present, holding an empty string.
            foreach (string key in IllustrationSummarizer.GLOBAL_KEYS)
            {
                Assert.Equal("", summarizer.GlobalVariables[key]);
            }
            // ProfileImage stays non-null after Clear.
            Assert.NotNull(summarizer.ProfileImage);
        }
    }
}
