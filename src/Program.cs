/*
 * Sets Japanese captions for the MessageBoxUtil dialogs, then runs MainForm on an STA thread as
 * the application's only message loop.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Imaging;
using HtmlAgilityPack;


namespace PixivScouter
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            MessageBoxUtil.AboutTitle = "バージョン情報";
            MessageBoxUtil.ConfirmTitle = "確認";
            MessageBoxUtil.QuestionTitle = "質問";
            MessageBoxUtil.InformationTitle = "情報";
            MessageBoxUtil.ErrorTitle = "エラー";

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
