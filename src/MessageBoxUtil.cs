using System;
using System.Text;
using System.Windows.Forms;

namespace PixivScouter
{
    /// <summary>
    /// MessageBoxのショートカットクラスです。
    /// </summary>
    public static class MessageBoxUtil
    {
        #region プロパティ

        /// <summary>
        /// インフォメーションダイアログ用のキャプションを取得または設定します。
        /// </summary>
        public static string InformationTitle { get; set; }

        /// <summary>
        /// エラーダイアログ用のキャプションを取得または設定します。
        /// </summary>
        public static string ErrorTitle { get; set; }

        /// <summary>
        /// 確認ダイアログ用のキャプションを取得または設定します。
        /// </summary>
        public static string ConfirmTitle { get; set; }

        /// <summary>
        /// 質問ダイアログ用のキャプションを取得または設定します。
        /// </summary>
        public static string QuestionTitle { get; set; }

        /// <summary>
        /// バージョン情報ダイアログ用のキャプションを取得または設定します。
        /// </summary>
        public static string AboutTitle { get; set; }

        /// <summary>
        /// バージョン情報の書式を取得または設定します。
        /// </summary>
        public static string VersionFormat { get; set; }

        #endregion

        /// <summary>
        /// These defaults apply until a caller assigns new values. AboutTitle starts empty.
        /// </summary>
        static MessageBoxUtil()
        {
            InformationTitle = "Information";
            ErrorTitle = "Error";
            ConfirmTitle = "Confirm";
            QuestionTitle = "Question";
            AboutTitle = "";
            VersionFormat = "{0} version {1}";
        }

        public static void ShowInformationDialog(string message)
        {
            MessageBox.Show(message, InformationTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static void ShowErrorDialog(string message)
        {
            MessageBox.Show(message, ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// The first button, OK, is the default.
        /// </summary>
        public static DialogResult ShowOKCancelDialog(string message)
        {
            return ShowOKCancelDialog(message, MessageBoxDefaultButton.Button1);
        }

        public static DialogResult ShowOKCancelDialog(string message, MessageBoxDefaultButton defaultButton)
        {
            return MessageBox.Show(message, ConfirmTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Question, defaultButton);
        }

        /// <summary>
        /// The first button, Yes, is the default.
        /// </summary>
        public static DialogResult ShowYesNoDialog(string message)
        {
            return ShowYesNoDialog(message, MessageBoxDefaultButton.Button1);
        }

        public static DialogResult ShowYesNoDialog(string message, MessageBoxDefaultButton defaultButton)
        {
            return MessageBox.Show(message, QuestionTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question, defaultButton);
        }

        /// <summary>
        /// バージョン情報ダイアログを表示します。
        /// </summary>
        public static void ShowAboutDialog()
        {
            // アセンブリから属性情報を取得。
            System.Reflection.Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
            // タイトル行を作成。
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat(VersionFormat,
                GetAttribute<System.Reflection.AssemblyProductAttribute>(asm).Product,
                GetAttribute<System.Reflection.AssemblyFileVersionAttribute>(asm).Version);
            sb.AppendLine();
            // コピーライトを追記。
            sb.AppendLine(GetAttribute<System.Reflection.AssemblyCopyrightAttribute>(asm).Copyright);
            // ダイアログを表示。
            MessageBox.Show(sb.ToString(), AboutTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Returns the first attribute of type T declared on the assembly itself, ignoring
        /// inherited attributes, or null when there is none.
        /// </summary>
        private static T GetAttribute<T>(System.Reflection.Assembly assembly) where T : System.Attribute
        {
            object[] attributes = assembly.GetCustomAttributes(typeof(T), false);
            if (attributes == null || attributes.Length == 0) return null;
            return attributes[0] as T;
        }
    }
}
