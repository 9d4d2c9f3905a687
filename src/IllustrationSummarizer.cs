/*
 * Collects statistics on the works of one pixiv account into GlobalVariables, which holds
 * account-wide values, and Summaries, which holds one string dictionary per work, and moves that
 * data to and from XML and CSV. GetSummaries logs in, loads the profile image and follower counts,
 * then walks the listing pages through AddSummaries until a page adds nothing. ImportHTML feeds
 * saved pages through the same parser offline. GetImages logs in again and saves each requested
 * work's image files to a folder. Cancel sets a flag that is checked after each page or work, and
 * Clear resets all state before each load.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Text.RegularExpressions;
using System.Text;
using System.Xml;
using Microsoft.VisualBasic.FileIO;
using HtmlAgilityPack;


namespace PixivScouter
{
    /// <summary>
    /// Each method runs synchronously on the caller's thread and blocks on every request and on the
    /// fixed Thread.Sleep pauses between requests.
    /// </summary>
    public class IllustrationSummarizer
    {
        /// <summary>
        /// These strings are dictionary keys, XML element names and CSV row or column names all at
        /// once, so renaming one changes the file format that SaveXML and ExportCSV write and that
        /// LoadXML and ImportCSV read back.
        /// </summary>
        public const string
            FAVORED_COUNT_KEY = "favoredCount",
            FRIEND_COUNT_KEY = "friendCount",
            TIMESTAMP_KEY = "timestamp",
            ID_KEY = "id",
            TITLE_KEY = "title",
            COMMENT_COUNT_KEY = "commentCount",
            VIEW_COUNT_KEY = "viewCount",
            EVALUATION_COUNT_KEY = "evaluationCount",
            POINT_KEY = "point",
            BOOKMARK_COUNT_KEY = "bookmarkCount",
            TAGS_KEY = "tags",
            CAPTION_KEY = "caption",
            SUMMARY_KEY = "summary";

        /// <summary>
        /// SUMMARY_KEYS fixes the field order of XML elements and CSV columns. SaveXML and
        /// ExportCSV index every one of these keys, so a summary that lacks a key makes them throw
        /// KeyNotFoundException.
        /// </summary>
        public static readonly string[]
            GLOBAL_KEYS = { FAVORED_COUNT_KEY, FRIEND_COUNT_KEY, TIMESTAMP_KEY },
            SUMMARY_KEYS = { ID_KEY, TITLE_KEY, COMMENT_COUNT_KEY, VIEW_COUNT_KEY, EVALUATION_COUNT_KEY, POINT_KEY, BOOKMARK_COUNT_KEY, TAGS_KEY, CAPTION_KEY };

        public delegate void ProfileImageLoadedEventHandler(IllustrationSummarizer sender);
        public delegate void PageProcessedEventHandler(IllustrationSummarizer sender, int page);
        public delegate void ImageDownloadedEventHandler(IllustrationSummarizer sender, ImageDownloadedEventArgs e);
        /// <summary>
        /// Raised by GetSummaries right after ProfileImage has been replaced by the downloaded
        /// image.
        /// </summary>
        public event ProfileImageLoadedEventHandler ProfileImageLoaded;
        /// <summary>
        /// Raised with the 1-based page number, only for listing pages that added at least one
        /// work.
        /// </summary>
        public event PageProcessedEventHandler PageProcessed;
        /// <summary>
        /// Raised once per work, after all of that work's files are saved and before the cancel
        /// flag is checked.
        /// </summary>
        public event ImageDownloadedEventHandler ImageDownloaded;

        /// <summary>
        /// When true, each work costs one extra request to its own page. ImportHTML passes no
        /// cookie container, so it never fetches tags or captions.
        /// </summary>
        public bool GetTagsAndCaption { get; set; }
        public Dictionary<string, string> GlobalVariables { get; private set; }
        /// <summary>
        /// Sorted by numeric id, highest first, after GetSummaries and ImportHTML. LoadXML and
        /// ImportCSV keep the order found in the file.
        /// </summary>
        public List<Dictionary<string, string>> Summaries { get; private set; }
        /// <summary>
        /// Clear sets this to the bundled default image, so it is never left empty between runs.
        /// </summary>
        public Image ProfileImage { get; private set; }

        /// <summary>
        /// Takes the digits of a list item's id attribute, e.g. "li_4567" gives "4567".
        /// </summary>
        private static readonly Regex s_idRegex = new Regex(@"li_([0-9]+)");
        /// <summary>
        /// Filled by the static constructor. AddSummaries applies every pattern to every span of a
        /// work, so a new entry here adds a new extracted field.
        /// </summary>
        private static readonly Dictionary<string, Regex> s_regexMap = new Dictionary<string, Regex>();
        private static readonly Regex s_favoredRegex = new Regex(@"あなたを登録\(([0-9]+)\)");
        /// <summary>
        /// Takes the first run of digits with its thousands separators, which are dropped on use.
        /// </summary>
        private static readonly Regex s_bookmarkRegex = new Regex(@"[0-9][0-9,]*");

        /// <summary>
        /// Each pattern captures the digits that follow a fixed label in the Japanese listing text,
        /// which is why GetResponseHTML asks for Japanese pages.
        /// </summary>
        static IllustrationSummarizer()
        {
            s_regexMap[COMMENT_COUNT_KEY] = new Regex(@"コメント：([0-9]+)");
            s_regexMap[VIEW_COUNT_KEY] = new Regex(@"閲覧数：([0-9]+)");
            s_regexMap[EVALUATION_COUNT_KEY] = new Regex(@"評価回数：([0-9]+)");
            s_regexMap[POINT_KEY] = new Regex(@"総合点：([0-9]+)");
        }
        
        /// <summary>
        /// The collections must exist before Clear runs, because Clear empties and refills them.
        /// </summary>
        public IllustrationSummarizer()
        {
            GlobalVariables = new Dictionary<string, string>();
            Summaries = new List<Dictionary<string, string>>();
            Clear();
        }

        /// <summary>
        /// Only sets a flag. The page or work in progress still finishes, and the running loop then
        /// throws.
        /// </summary>
        public void Cancel()
        {
            m_cancelFlag = true;
        }

        /// <summary>
        /// An id that fails to parse counts as 0, so ids "12", "300", "abc" sort as 300, 12, abc.
        /// Swapping the operands of CompareTo gives the descending order.
        /// </summary>
        private void SortSummaries()
        {
            Summaries.Sort(delegate(Dictionary<string, string> x, Dictionary<string, string> y)
            {
                int xid, yid;
                int.TryParse(x[ID_KEY], out xid);
                int.TryParse(y[ID_KEY], out yid);
                return yid.CompareTo(xid);
            });
        }

        /// <summary>
        /// A missing element makes SelectSingleNode return null and InnerText throw, which leaves
        /// only the part loaded before the failure, since Clear already ran.
        /// </summary>
        public void LoadXML(string path)
        {
            Clear();

            var doc = new XmlDocument();
            doc.Load(path);
            var root = doc.DocumentElement;
            foreach (string key in GLOBAL_KEYS)
            {
                GlobalVariables[key] = root.SelectSingleNode(key).InnerText;
            }
            foreach (XmlNode summaryNode in root.SelectNodes(SUMMARY_KEY))
            {
                var summary = new Dictionary<string, string>();
                foreach (string key in SUMMARY_KEYS)
                {
                    summary[key] = summaryNode.SelectSingleNode(key).InnerText;
                }
                Summaries.Add(summary);
            }
        }
        /// <summary>
        /// Writes the same layout that LoadXML reads, with the globals first and then one summary
        /// element per work, its children in SUMMARY_KEYS order.
        /// </summary>
        public void SaveXML(string path)
        {
            var doc = new XmlDocument();
            doc.AppendChild(doc.CreateElement("illustrationSummaries"));
            var root = doc.DocumentElement;
            foreach (string key in GLOBAL_KEYS)
            {
                root.AppendChild(doc.CreateElement(key)).InnerText = GlobalVariables[key];
            }
            foreach (var summary in Summaries)
            {
                var summaryNode = root.AppendChild(doc.CreateElement(SUMMARY_KEY));
                foreach (string key in SUMMARY_KEYS)
                {
                    summaryNode.AppendChild(doc.CreateElement(key)).InnerText = summary[key];
                }
            }
            doc.Save(path);
        }

        /// <summary>
        /// Reads the layout ExportCSV writes: key,value rows, a "----" row, a header row, then one
        /// row per work. Each value is stored under the header name in the same column, so a row
        /// longer than the header throws IndexOutOfRangeException.
        /// </summary>
        public void ImportCSV(string path)
        {
            Clear();
            
            using (var parser = new TextFieldParser(path, Encoding.Default))
            {
                parser.TextFieldType = FieldType.Delimited;
                parser.SetDelimiters(",");

                string[] fields;
                // ReadFields returns null at end of data, so a file without the "----" row fails
                // here with NullReferenceException.
                while ((fields = parser.ReadFields())[0] != "----")
                {
                    GlobalVariables[fields[0]] = fields[1];
                }
                string[] header = parser.ReadFields();
                while (!parser.EndOfData)
                {
                    string[] values = parser.ReadFields();
                    var summary = new Dictionary<string, string>();
                    for (int i = 0; i < values.Length; i++)
                    {
                        summary[header[i]] = values[i];
                    }
                    Summaries.Add(summary);
                }

                parser.Close();
            }
        }
        /// <summary>
        /// Uses the same Encoding.Default as ImportCSV, so a file reads back correctly on the
        /// system that wrote it.
        /// </summary>
        public void ExportCSV(string path)
        {
            using (var writer = new StreamWriter(path, false, Encoding.Default))
            {
                foreach (string key in GLOBAL_KEYS)
                {
                    // Values are wrapped in quotes and inner quotes are doubled, so a title or
                    // caption may hold quotes and commas.
                    writer.Write("\"{0}\",\"{1}\"", key, GlobalVariables[key].Replace("\"", "\"\""));
                    writer.WriteLine();
                }
                // Written without quotes. ImportCSV only compares the first parsed field with
                // "----", which would match either way.
                writer.WriteLine("----");
                // The header row lets ImportCSV map each column back to its key by position.
                for (int i = 0; i < SUMMARY_KEYS.Length; i++)
                {
                    if (i > 0) writer.Write(",");
                    writer.Write("\"{0}\"", SUMMARY_KEYS[i]);
                }
                writer.WriteLine();
                foreach (var summary in Summaries)
                {
                    for (int i = 0; i < SUMMARY_KEYS.Length; i++)
                    {
                        if (i > 0) writer.Write(",");
                        writer.Write("\"{0}\"", summary[SUMMARY_KEYS[i]].Replace("\"", "\"\""));
                    }
                    writer.WriteLine();
                }
                writer.Close();
            }
        }

        /// <summary>
        /// Each global key is refilled with "", so SaveXML and ExportCSV can index it even before
        /// any fetch. Extra keys read by ImportCSV are dropped, and resetting the flag keeps an
        /// earlier Cancel from stopping the next load.
        /// </summary>
        public void Clear()
        {
            GlobalVariables.Clear();
            foreach (string key in GLOBAL_KEYS)
            {
                GlobalVariables[key] = "";
            }
            Summaries.Clear();
            ProfileImage = Properties.Resources.DefaultProfileImage;
            m_cancelFlag = false;
        }

        /// <summary>
        /// The whole body is parsed before the stream is closed. For a POST, the body must already
        /// be written, because GetResponse sends the request.
        /// </summary>
        private static HtmlDocument GetResponseHTML(WebRequest request)
        {
            request.Headers.Add("Accept-Language:ja");
            var response = request.GetResponse();
            try
            {
                using (var reader = new StreamReader(response.GetResponseStream()))
                {
                    var document = new HtmlDocument();
                    document.Load(reader);
                    return document;
                }
            }
            finally
            {
                // Closing in finally releases the connection even when parsing throws.
                response.GetResponseStream().Close();
            }
        }

        /// <summary>
        /// With a null cookieContainer, tags and captions are left empty and nothing is fetched,
        /// which is how offline HTML import works.
        /// </summary>
        private void AddSummaries(HtmlDocument pageHTML, CookieContainer cookieContainer)
        {
            // SelectNodes returns null when nothing matches, so a page with no work list adds
            // nothing through an empty collection.
            foreach (var liNode in pageHTML.DocumentNode.SelectNodes(".//div[@class=\"display_works linkStyleWorks\"]/ul/li") ?? new HtmlNodeCollection(null))
            {
                // id属性にIDが記述してあるliだけ
                var idAttr = liNode.Attributes[ID_KEY];
                // Only list items whose id carries a work number become summaries. GetSummaries
                // relies on this when it counts added works to find the last page.
                if (idAttr != null && s_idRegex.IsMatch(idAttr.Value))
                {
                    var summary = new Dictionary<string, string>();
                    summary[ID_KEY] = s_idRegex.Match(idAttr.Value).Groups[1].Value;
                    // The title is the text of the element that wraps the thumbnail. An item
                    // without an img throws here and aborts the whole page.
                    summary[TITLE_KEY] = liNode.SelectSingleNode(".//img").ParentNode.InnerText;

                    // Presetting "" ensures all four count keys exist even when a label is missing
                    // from the item.
                    foreach (string key in s_regexMap.Keys)
                    {
                        summary[key] = "";
                    }

                    foreach (var spanNode in liNode.SelectNodes(".//span"))
                    {
                        // Each span is tested against every pattern, and a later matching span
                        // overwrites an earlier value.
                        foreach (string key in s_regexMap.Keys)
                        {
                            var match = s_regexMap[key].Match(spanNode.InnerText);
                            if (match.Success)
                            {
                                summary[key] = match.Groups[1].Value;
                            }
                        }
                    }

                    if (GetTagsAndCaption && cookieContainer != null)
                    {
                        string url = "http://www.pixiv.net/member_illust.php?mode=medium&illust_id=" + summary[ID_KEY];
                        var idPageHTML = GetHtmlDocument(url, cookieContainer, null);

                        try
                        {
                            // A missing caption element makes SelectSingleNode return null, the
                            // resulting exception is caught, and the caption becomes "".
                            summary[CAPTION_KEY] = idPageHTML.DocumentNode.SelectSingleNode("//p[@class=\"works_caption\"]").InnerText;
                        }
                        catch
                        {
                            summary[CAPTION_KEY] = "";
                        }

                        try
                        {
                            var sb = new StringBuilder();
                            // Tags are trimmed and joined with single spaces, e.g. " foo " and
                            // "bar" give "foo bar". With no tag links, SelectNodes returns null,
                            // and the catch stores "".
                            foreach (var node in idPageHTML.DocumentNode.SelectNodes("id(\"tags\")//a"))
                            {
                                if (sb.Length > 0) sb.Append(" ");
                                sb.Append(node.InnerText.Trim());
                            }
                            summary[TAGS_KEY] = sb.ToString();
                        }
                        catch
                        {
                            summary[TAGS_KEY] = "";
                        }
                    }
                    else
                    {
                        summary[CAPTION_KEY] = "";
                        summary[TAGS_KEY] = "";
                    }

                    try
                    {
                        // Text "1,234" gives "1234". A missing link throws and yields "0", but
                        // text without digits makes the match fail, so Groups[0].Value is "" and
                        // that is stored.
                        summary[BOOKMARK_COUNT_KEY] = s_bookmarkRegex
                            .Match(liNode.SelectSingleNode(".//a[@class=\"bookmark-count ui-tooltip\"]").InnerText)
                            .Groups[0].Value.Replace(",", "");
                    }
                    catch
                    {
                        summary[BOOKMARK_COUNT_KEY] = "0";
                    }

                    Summaries.Add(summary);
                }
            }
        }

        /// <summary>
        /// Timestamp is the import time, and the follower and friend counts stay "" because saved
        /// listing pages are not read for them.
        /// </summary>
        public void ImportHTML(IEnumerable<string> htmlFiles)
        {
            Clear();

            foreach (string file in htmlFiles)
            {
                using (var reader = new StreamReader(file))
                {
                    var document = new HtmlDocument();
                    document.Load(reader);
                    AddSummaries(document, null);
                    reader.Close();
                }
            }

            GlobalVariables[TIMESTAMP_KEY] = DateTime.Now.ToString();
            SortSummaries();
        }

        public void GetSummaries(string userName, string password)
        {
            Clear();

            // ログイン
            CookieContainer cookieContainer;
            HtmlDocument pageHTML;
            // The page returned after login is reused for the profile image and the two counts.
            Login(userName, password, out cookieContainer, out pageHTML);

            // プロフィール画像のURLを取り出してプロフィール画像取得
            ProfileImage = null;
            // A missing profile image element throws here, which ends the run before any listing
            // page is read.
            ProfileImage = GetImage(
                pageHTML.DocumentNode.SelectSingleNode(".//div[@class=\"profile_area\"]//img").Attributes["src"].Value,
                cookieContainer, "http://www.pixiv.net/mypage.php");
            if (ProfileImageLoaded != null) ProfileImageLoaded(this);

            // フォロワー数とマイピク数
            try { GlobalVariables[FAVORED_COUNT_KEY] = pageHTML.DocumentNode.SelectSingleNode("id(\"following-container\")//p[@class=\"followers\"]//span[@class=\"count\"]").InnerText; }
            catch { }
            // As on the line above, a missing element throws and is ignored, so the value keeps
            // the "" set by Clear.
            try { GlobalVariables[FRIEND_COUNT_KEY] = pageHTML.DocumentNode.SelectSingleNode("id(\"mypixiv-container\")//div[@class=\"count\"]").InnerText; }
            catch { }

            Thread.Sleep(200);

            // サマリ取得
            int page = 1;
            // Works are requested newest first from page 1 onward. With three full pages, page 4
            // adds nothing, so PageProcessed fires for pages 1–3 and the loop breaks.
            while (true)
            {
                pageHTML = GetHtmlDocument(String.Format("http://www.pixiv.net/member_illust.php?order=date_d&p={0}", page), cookieContainer, null);

                int before = Summaries.Count;
                AddSummaries(pageHTML, cookieContainer);
                if (before == Summaries.Count)
                {
                    break;
                }
                if (PageProcessed != null) PageProcessed(this, page);

                Thread.Sleep(200);
                
                if (m_cancelFlag)
                {
                    // Cancelling leaves the summaries already gathered in place, but they stay
                    // unsorted and without a timestamp.
                    throw new Exception("キャンセルされました");
                }

                ++page;
            }

            GlobalVariables[TIMESTAMP_KEY] = DateTime.Now.ToString();

            SortSummaries();
        }

        /// <summary>
        /// Does not call Clear, so loaded summaries stay intact. For each id it goes from the work
        /// page to the large-image page and saves matching images there. Files are named after the
        /// last URL segment and overwrite same-named files in destDir.
        /// </summary>
        public void GetImages(string destDir, IList<string> idList, string userName, string password)
        {
            // A cancel left over from an earlier job must not stop this one.
            m_cancelFlag = false;

            // ログイン
            CookieContainer cookieContainer;
            HtmlDocument pageHTML;
            Login(userName, password, out cookieContainer, out pageHTML);

            int currentCount = 0;
            foreach (string id in idList)
            {
                // イラストID別ページ
                string idPageURL = "http://www.pixiv.net/member_illust.php?mode=medium&illust_id=" + id;
                pageHTML = GetHtmlDocument(idPageURL, cookieContainer, null);

                // 大きい画像のページ
                string sizePageURL = "http://www.pixiv.net/" + pageHTML.DocumentNode.SelectSingleNode("//div[@class=\"works_display\"]/a").Attributes["href"].Value;
                // The href is relative, so it is appended to the site root, and the work page is
                // sent as Referer.
                pageHTML = GetHtmlDocument(sizePageURL, cookieContainer, idPageURL);

                // 画像
                foreach (HtmlNode node in pageHTML.DocumentNode.SelectNodes("//img"))
                {
                    string src = node.Attributes["src"].Value;
                    // Keeps only images whose URL contains the work id, which skips icons and
                    // other page images.
                    if (src.Contains(id))
                    {
                        var image = GetImage(src, cookieContainer, sizePageURL);
                        image.Save(Path.Combine(destDir, Path.GetFileName(src)));
                        image.Dispose();
                        // Waits one second after each saved file to space out image requests.
                        Thread.Sleep(1000);
                    }
                }

                // 外部ファイルかFlash?
                var regex = new Regex("http://img[0-9]+.pixiv.net/img/" + userName + "/" + id + "_p[0-9]+\\.[a-zA-Z]+");
                // Looks in script text for image URLs whose path holds the login name and work id
                // followed by "_p" and a page number.
                foreach (HtmlNode node in pageHTML.DocumentNode.SelectNodes("//script"))
                {
                    foreach (Match match in regex.Matches(node.InnerText))
                    {
                        var image = GetImage(match.Value, cookieContainer, sizePageURL);
                        image.Save(Path.Combine(destDir, Path.GetFileName(match.Value)));
                        image.Dispose();
                        Thread.Sleep(1000);
                    }
                }

                ++currentCount;
                if (ImageDownloaded != null) ImageDownloaded(this, new ImageDownloadedEventArgs(currentCount, idList.Count, id, idList));

                // Checked after the event, so a handler that calls Cancel stops the run once this
                // work is done.
                if (m_cancelFlag)
                {
                    throw new Exception("キャンセルされました");
                }
            }
        }

        /// <summary>
        /// Both requests share one cookie container, so the session cookie set here is sent with
        /// every later request of the run.
        /// </summary>
        private void Login(string userName, string password, out CookieContainer cookieContainer, out HtmlDocument pageHTML)
        {
            // クッキーコンテナを作って認証
            cookieContainer = new CookieContainer();

            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create("https://www.pixiv.net/index.php");
            request.CookieContainer = cookieContainer;
            // This first response is discarded; only the cookies it sets are kept.
            request.GetResponse().GetResponseStream().Close();

            Thread.Sleep(200);

            request = (HttpWebRequest)HttpWebRequest.Create("https://www.pixiv.net/index.php");
            request.CookieContainer = cookieContainer;
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            // UrlEncode keeps "&" or "=" inside a name or password from splitting the form fields.
            string postData = String.Format("mode=login&pixiv_id={0}&pass={1}", WebUtility.UrlEncode(userName), WebUtility.UrlEncode(password));
            byte[] postBytes = Encoding.UTF8.GetBytes(postData);
            // HttpWebRequest needs ContentLength before the request stream is written.
            request.ContentLength = postBytes.Length;
            request.GetRequestStream().Write(postBytes, 0, postBytes.Length);
            pageHTML = GetResponseHTML(request);

            Thread.Sleep(200);
        }
        /// <summary>
        /// Referer is set to the page that shows the image.
        /// </summary>
        private Image GetImage(string url, CookieContainer cookieContainer, string referer)
        {
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.CookieContainer = cookieContainer;
            request.Referer = referer;
            var response = request.GetResponse();
            try
            {
                // GDI+ images need their source stream to stay open while in use, yet the stream
                // is closed right after this, even if decoding throws.
                return Image.FromStream(response.GetResponseStream());
            }
            finally
            {
                response.GetResponseStream().Close();
            }
        }
        /// <summary>
        /// A null referer sends the request without a Referer header.
        /// </summary>
        private HtmlDocument GetHtmlDocument(string url, CookieContainer cookieContainer, string referer)
        {
            var request = (HttpWebRequest)HttpWebRequest.Create(url);
            request.CookieContainer = cookieContainer;
            request.Method = "GET";
            request.Referer = referer;
            return GetResponseHTML(request);
        }

        /// <summary>
        /// Set by Cancel, and cleared by Clear and at the start of GetImages.
        /// </summary>
        private bool m_cancelFlag;
    }

    public class ImageDownloadedEventArgs : EventArgs
    {
        /// <summary>
        /// Number of works finished so far, counting this one, e.g. 3 of AllCount 10.
        /// </summary>
        public int Count { get; private set; }
        public int AllCount { get; private set; }
        public string Id { get; private set; }
        /// <summary>
        /// The same list object that GetImages received, not a copy.
        /// </summary>
        public IList<string> IdList { get; private set; }

        public ImageDownloadedEventArgs(int count, int allCount, string id, IList<string> idList)
            : base()
        {
            Count = count;
            AllCount = allCount;
            Id = id;
            IdList = idList;
        }
    }
}
