/*
 * Holds one IllustrationSummarizer for the life of the window and turns menu and button clicks
 * into calls on it. File menu jobs run synchronously on the UI thread through RunFileJob, while
 * fetching summaries and saving images run on a background thread through RunNetworkJob.
 * Summarizer events and the end of a network job reach the controls only through BeginInvoke.
 * SetRunning disables the menu and both fetch buttons while a network job runs, so no other job
 * can change the shared summarizer until it ends. RefreshView rebuilds the whole display from the
 * summarizer after every job.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace PixivScouter
{
    /// <summary>
    /// Shows one IllustrationSummarizer and starts its jobs; the two network jobs run on a worker
    /// thread so that the window stays live and Cancel reaches them.
    /// </summary>
    public partial class MainForm : Form
    {
        private const string
            XML_FILTER = "XMLファイル (*.xml)|*.xml|すべてのファイル (*.*)|*.*",
            CSV_FILTER = "CSVファイル (*.csv)|*.csv|すべてのファイル (*.*)|*.*",
            HTML_FILTER = "HTMLファイル (*.html;*.htm)|*.html;*.htm|すべてのファイル (*.*)|*.*";

        /// <summary>
        /// Shared by every job and read by RefreshView; apart from the status text it is the only
        /// state the window shows.
        /// </summary>
        private readonly IllustrationSummarizer m_summarizer = new IllustrationSummarizer();

        public MainForm()
        {
            InitializeComponent();
            // Subscribed once here; the handlers may run on whichever thread raises the events, so
            // each one posts its update to the UI thread.
            m_summarizer.ProfileImageLoaded += m_summarizer_ProfileImageLoaded;
            m_summarizer.PageProcessed += m_summarizer_PageProcessed;
            m_summarizer.ImageDownloaded += m_summarizer_ImageDownloaded;
            // Sets the idle scouter image and button states before any job has run.
            SetRunning(false);
            RefreshView();
        }

        /// <summary>
        /// 集計結果を画面に反映します。
        /// </summary>
        private void RefreshView()
        {
            profilePictureBox.Image = m_summarizer.ProfileImage;
            var globals = m_summarizer.GlobalVariables;
            favoredCountLabel.Text = "フォロワー数：" + globals[IllustrationSummarizer.FAVORED_COUNT_KEY];
            friendCountLabel.Text = "マイピク数：" + globals[IllustrationSummarizer.FRIEND_COUNT_KEY];
            timestampLabel.Text = "取得日時：" + globals[IllustrationSummarizer.TIMESTAMP_KEY];

            // Rows are cleared and rebuilt on each call, so the list always mirrors Summaries in
            // its order; BeginUpdate holds off redrawing while rows are added.
            summaryListView.BeginUpdate();
            summaryListView.Items.Clear();
            foreach (var summary in m_summarizer.Summaries)
            {
                // A CSV row shorter than its header lacks the last keys; those cells stay empty.
                var values = new string[IllustrationSummarizer.SUMMARY_KEYS.Length];
                for (int i = 0; i < values.Length; i++)
                {
                    // Cells follow SUMMARY_KEYS by position, so the first cell, which becomes the
                    // ListViewItem's Text, is the ID value that getImagesButton_Click reads back.
                    summary.TryGetValue(IllustrationSummarizer.SUMMARY_KEYS[i], out values[i]);
                }
                summaryListView.Items.Add(new ListViewItem(values));
            }
            summaryListView.EndUpdate();
        }

        /// <summary>
        /// While running, only Cancel stays enabled; disabling the whole menu strip also blocks the
        /// File jobs, which would otherwise change the summarizer in the middle of a fetch.
        /// </summary>
        private void SetRunning(bool running)
        {
            scouterPictureBox.Image = running ? Properties.Resources.ScouterImage2 : Properties.Resources.ScouterImage1;
            menuStrip.Enabled = !running;
            getSummariesButton.Enabled = !running;
            getImagesButton.Enabled = !running;
            cancelButton.Enabled = running;
        }

        /// <summary>
        /// ファイルの処理を実行し、失敗したらメッセージを表示します。
        /// </summary>
        private void RunFileJob(Action job)
        {
            try
            {
                job();
            }
            catch (Exception ex)
            {
                // Only the message is shown; the refresh below still runs, so whatever the
                // summarizer holds after a partial failure is displayed.
                MessageBoxUtil.ShowErrorDialog(ex.Message);
            }
            RefreshView();
        }

        /// <summary>
        /// ファイル ダイアログで選ばれたファイルについて処理を実行します。
        /// </summary>
        private void RunFileJob(FileDialog dialog, Action<FileDialog> job)
        {
            // The dialog is disposed only after the job has read FileName or FileNames from it. If
            // the user cancels, no job runs and the view is not refreshed.
            using (dialog)
            {
                if (dialog.ShowDialog(this) == DialogResult.OK) RunFileJob(delegate { job(dialog); });
            }
        }

        /// <summary>
        /// 通信する処理を別スレッドで実行します。終わったら、失敗やキャンセルでも画面を更新します。
        /// </summary>
        private void RunNetworkJob(Action job)
        {
            SetRunning(true);
            // Clears the previous job's message; the progress handlers fill it in as events
            // arrive.
            statusLabel.Text = "";
            var thread = new Thread(delegate()
            {
                string error = null;
                try
                {
                    job();
                }
                catch (Exception ex)
                {
                    // Only the message string is carried back to the UI thread, where it is shown
                    // after the view is refreshed.
                    error = ex.Message;
                }
                // Posted to the UI thread so the controls are reset there, whether the job
                // finished, threw or returned early after Cancel.
                BeginInvoke((MethodInvoker)delegate
                {
                    SetRunning(false);
                    RefreshView();
                    if (error != null) MessageBoxUtil.ShowErrorDialog(error);
                });
            });
            // A background thread does not keep the process alive, so closing the window during a
            // fetch does not wait for the job.
            thread.IsBackground = true;
            thread.Start();
        }

        private void m_summarizer_ProfileImageLoaded(IllustrationSummarizer sender)
        {
            BeginInvoke((MethodInvoker)delegate { profilePictureBox.Image = sender.ProfileImage; });
        }

        private void m_summarizer_PageProcessed(IllustrationSummarizer sender, int page)
        {
            BeginInvoke((MethodInvoker)delegate { statusLabel.Text = String.Format("{0}ページ目を取得しました", page); });
        }

        private void m_summarizer_ImageDownloaded(IllustrationSummarizer sender, ImageDownloadedEventArgs e)
        {
            BeginInvoke((MethodInvoker)delegate
            {
                // Example: Count 3, AllCount 10 and Id 1001 show as (3/10) ID: 1001.
                statusLabel.Text = String.Format("画像を保存しました ({0}/{1}) ID: {2}", e.Count, e.AllCount, e.Id);
            });
        }

        private void getSummariesButton_Click(object sender, EventArgs e)
        {
            // The text boxes and check box are read here on the UI thread, because the worker
            // thread must not touch the controls.
            string userName = idTextBox.Text, password = passwordTextBox.Text;
            m_summarizer.GetTagsAndCaption = getTagsAndCaptionCheckBox.Checked;
            RunNetworkJob(delegate { m_summarizer.GetSummaries(userName, password); });
        }

        private void getImagesButton_Click(object sender, EventArgs e)
        {
            using (var dialog = new FolderBrowserDialog())
            {
                if (dialog.ShowDialog(this) != DialogResult.OK) return;
                string destDir = dialog.SelectedPath, userName = idTextBox.Text, password = passwordTextBox.Text;
                var idList = new List<string>();
                // Only the selected rows are sent, and each row's Text is its ID cell.
                foreach (ListViewItem item in summaryListView.SelectedItems)
                {
                    idList.Add(item.Text);
                }
                RunNetworkJob(delegate { m_summarizer.GetImages(destDir, idList, userName, password); });
            }
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Runs on the UI thread while the worker is busy; the buttons are reset by the
            // worker's final BeginInvoke once the job returns.
            m_summarizer.Cancel();
        }

        private void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Goes through RunFileJob so that the cleared state is shown and any exception is
            // reported.
            RunFileJob(m_summarizer.Clear);
        }

        private void openXMLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RunFileJob(new OpenFileDialog { Filter = XML_FILTER }, delegate(FileDialog dialog) { m_summarizer.LoadXML(dialog.FileName); });
        }

        private void saveXMLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RunFileJob(new SaveFileDialog { Filter = XML_FILTER }, delegate(FileDialog dialog) { m_summarizer.SaveXML(dialog.FileName); });
        }

        private void importCSVToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RunFileJob(new OpenFileDialog { Filter = CSV_FILTER }, delegate(FileDialog dialog) { m_summarizer.ImportCSV(dialog.FileName); });
        }

        private void exportCSVToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RunFileJob(new SaveFileDialog { Filter = CSV_FILTER }, delegate(FileDialog dialog) { m_summarizer.ExportCSV(dialog.FileName); });
        }

        private void importHTMLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Multiselect lets several saved pages be imported at once, and all of the chosen
            // paths go in one call.
            RunFileJob(new OpenFileDialog { Filter = HTML_FILTER, Multiselect = true }, delegate(FileDialog dialog) { m_summarizer.ImportHTML(dialog.FileNames); });
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBoxUtil.ShowAboutDialog();
        }
    }
}
