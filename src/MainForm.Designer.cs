namespace PixivScouter
{
    partial class MainForm
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openXMLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveXMLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.importCSVToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportCSVToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importHTMLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.profilePictureBox = new System.Windows.Forms.PictureBox();
            this.idLabel = new System.Windows.Forms.Label();
            this.idTextBox = new System.Windows.Forms.TextBox();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.passwordTextBox = new System.Windows.Forms.TextBox();
            this.getTagsAndCaptionCheckBox = new System.Windows.Forms.CheckBox();
            this.getSummariesButton = new System.Windows.Forms.Button();
            this.getImagesButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.scouterPictureBox = new System.Windows.Forms.PictureBox();
            this.favoredCountLabel = new System.Windows.Forms.Label();
            this.friendCountLabel = new System.Windows.Forms.Label();
            this.timestampLabel = new System.Windows.Forms.Label();
            this.summaryListView = new System.Windows.Forms.ListView();
            this.idColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.titleColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.commentCountColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.viewCountColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.evaluationCountColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.pointColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.bookmarkCountColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.tagsColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.captionColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.menuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.profilePictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.scouterPictureBox)).BeginInit();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(784, 24);
            this.menuStrip.TabIndex = 0;
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.openXMLToolStripMenuItem,
            this.saveXMLToolStripMenuItem,
            this.toolStripSeparator1,
            this.importCSVToolStripMenuItem,
            this.exportCSVToolStripMenuItem,
            this.importHTMLToolStripMenuItem,
            this.toolStripSeparator2,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Text = "ファイル(&F)";
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Text = "新規作成(&N)";
            this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            // 
            // openXMLToolStripMenuItem
            // 
            this.openXMLToolStripMenuItem.Name = "openXMLToolStripMenuItem";
            this.openXMLToolStripMenuItem.Text = "XMLファイルを開く(&O)...";
            this.openXMLToolStripMenuItem.Click += new System.EventHandler(this.openXMLToolStripMenuItem_Click);
            // 
            // saveXMLToolStripMenuItem
            // 
            this.saveXMLToolStripMenuItem.Name = "saveXMLToolStripMenuItem";
            this.saveXMLToolStripMenuItem.Text = "XMLファイルに保存(&S)...";
            this.saveXMLToolStripMenuItem.Click += new System.EventHandler(this.saveXMLToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // importCSVToolStripMenuItem
            // 
            this.importCSVToolStripMenuItem.Name = "importCSVToolStripMenuItem";
            this.importCSVToolStripMenuItem.Text = "CSVファイルをインポート(&I)...";
            this.importCSVToolStripMenuItem.Click += new System.EventHandler(this.importCSVToolStripMenuItem_Click);
            // 
            // exportCSVToolStripMenuItem
            // 
            this.exportCSVToolStripMenuItem.Name = "exportCSVToolStripMenuItem";
            this.exportCSVToolStripMenuItem.Text = "CSVファイルにエクスポート(&E)...";
            this.exportCSVToolStripMenuItem.Click += new System.EventHandler(this.exportCSVToolStripMenuItem_Click);
            // 
            // importHTMLToolStripMenuItem
            // 
            this.importHTMLToolStripMenuItem.Name = "importHTMLToolStripMenuItem";
            this.importHTMLToolStripMenuItem.Text = "保存したHTMLファイルをインポート(&H)...";
            this.importHTMLToolStripMenuItem.Click += new System.EventHandler(this.importHTMLToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Text = "終了(&X)";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Text = "ヘルプ(&H)";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Text = "バージョン情報(&A)...";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // profilePictureBox
            // 
            this.profilePictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.profilePictureBox.Location = new System.Drawing.Point(12, 32);
            this.profilePictureBox.Name = "profilePictureBox";
            this.profilePictureBox.Size = new System.Drawing.Size(80, 80);
            this.profilePictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.profilePictureBox.TabIndex = 1;
            this.profilePictureBox.TabStop = false;
            // 
            // idLabel
            // 
            this.idLabel.AutoSize = true;
            this.idLabel.Location = new System.Drawing.Point(104, 35);
            this.idLabel.Name = "idLabel";
            this.idLabel.TabIndex = 2;
            this.idLabel.Text = "pixiv ID";
            // 
            // idTextBox
            // 
            this.idTextBox.Location = new System.Drawing.Point(184, 32);
            this.idTextBox.Name = "idTextBox";
            this.idTextBox.Size = new System.Drawing.Size(160, 19);
            this.idTextBox.TabIndex = 3;
            // 
            // passwordLabel
            // 
            this.passwordLabel.AutoSize = true;
            this.passwordLabel.Location = new System.Drawing.Point(104, 62);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.TabIndex = 4;
            this.passwordLabel.Text = "パスワード";
            // 
            // passwordTextBox
            // 
            this.passwordTextBox.Location = new System.Drawing.Point(184, 59);
            this.passwordTextBox.Name = "passwordTextBox";
            this.passwordTextBox.Size = new System.Drawing.Size(160, 19);
            this.passwordTextBox.TabIndex = 5;
            this.passwordTextBox.UseSystemPasswordChar = true;
            // 
            // getTagsAndCaptionCheckBox
            // 
            this.getTagsAndCaptionCheckBox.AutoSize = true;
            this.getTagsAndCaptionCheckBox.Location = new System.Drawing.Point(106, 88);
            this.getTagsAndCaptionCheckBox.Name = "getTagsAndCaptionCheckBox";
            this.getTagsAndCaptionCheckBox.TabIndex = 6;
            this.getTagsAndCaptionCheckBox.Text = "タグとキャプションも取得する";
            this.getTagsAndCaptionCheckBox.UseVisualStyleBackColor = true;
            // 
            // getSummariesButton
            // 
            this.getSummariesButton.Location = new System.Drawing.Point(360, 30);
            this.getSummariesButton.Name = "getSummariesButton";
            this.getSummariesButton.Size = new System.Drawing.Size(100, 23);
            this.getSummariesButton.TabIndex = 7;
            this.getSummariesButton.Text = "取得";
            this.getSummariesButton.UseVisualStyleBackColor = true;
            this.getSummariesButton.Click += new System.EventHandler(this.getSummariesButton_Click);
            // 
            // getImagesButton
            // 
            this.getImagesButton.Location = new System.Drawing.Point(360, 57);
            this.getImagesButton.Name = "getImagesButton";
            this.getImagesButton.Size = new System.Drawing.Size(100, 23);
            this.getImagesButton.TabIndex = 8;
            this.getImagesButton.Text = "画像を保存";
            this.getImagesButton.UseVisualStyleBackColor = true;
            this.getImagesButton.Click += new System.EventHandler(this.getImagesButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Enabled = false;
            this.cancelButton.Location = new System.Drawing.Point(360, 84);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(100, 23);
            this.cancelButton.TabIndex = 9;
            this.cancelButton.Text = "キャンセル";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // scouterPictureBox
            // 
            this.scouterPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.scouterPictureBox.Location = new System.Drawing.Point(476, 32);
            this.scouterPictureBox.Name = "scouterPictureBox";
            this.scouterPictureBox.Size = new System.Drawing.Size(80, 80);
            this.scouterPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.scouterPictureBox.TabIndex = 10;
            this.scouterPictureBox.TabStop = false;
            // 
            // favoredCountLabel
            // 
            this.favoredCountLabel.AutoSize = true;
            this.favoredCountLabel.Location = new System.Drawing.Point(572, 35);
            this.favoredCountLabel.Name = "favoredCountLabel";
            this.favoredCountLabel.TabIndex = 11;
            // 
            // friendCountLabel
            // 
            this.friendCountLabel.AutoSize = true;
            this.friendCountLabel.Location = new System.Drawing.Point(572, 62);
            this.friendCountLabel.Name = "friendCountLabel";
            this.friendCountLabel.TabIndex = 12;
            // 
            // timestampLabel
            // 
            this.timestampLabel.AutoSize = true;
            this.timestampLabel.Location = new System.Drawing.Point(572, 89);
            this.timestampLabel.Name = "timestampLabel";
            this.timestampLabel.TabIndex = 13;
            // 
            // summaryListView
            // 
            this.summaryListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.summaryListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.idColumnHeader,
            this.titleColumnHeader,
            this.commentCountColumnHeader,
            this.viewCountColumnHeader,
            this.evaluationCountColumnHeader,
            this.pointColumnHeader,
            this.bookmarkCountColumnHeader,
            this.tagsColumnHeader,
            this.captionColumnHeader});
            this.summaryListView.FullRowSelect = true;
            this.summaryListView.GridLines = true;
            this.summaryListView.HideSelection = false;
            this.summaryListView.Location = new System.Drawing.Point(12, 124);
            this.summaryListView.Name = "summaryListView";
            this.summaryListView.Size = new System.Drawing.Size(760, 404);
            this.summaryListView.TabIndex = 14;
            this.summaryListView.UseCompatibleStateImageBehavior = false;
            this.summaryListView.View = System.Windows.Forms.View.Details;
            // 
            // idColumnHeader
            // 
            this.idColumnHeader.Text = "ID";
            this.idColumnHeader.Width = 70;
            // 
            // titleColumnHeader
            // 
            this.titleColumnHeader.Text = "タイトル";
            this.titleColumnHeader.Width = 140;
            // 
            // commentCountColumnHeader
            // 
            this.commentCountColumnHeader.Text = "コメント";
            this.commentCountColumnHeader.Width = 60;
            // 
            // viewCountColumnHeader
            // 
            this.viewCountColumnHeader.Text = "閲覧数";
            this.viewCountColumnHeader.Width = 60;
            // 
            // evaluationCountColumnHeader
            // 
            this.evaluationCountColumnHeader.Text = "評価回数";
            this.evaluationCountColumnHeader.Width = 60;
            // 
            // pointColumnHeader
            // 
            this.pointColumnHeader.Text = "総合点";
            this.pointColumnHeader.Width = 60;
            // 
            // bookmarkCountColumnHeader
            // 
            this.bookmarkCountColumnHeader.Text = "ブックマーク";
            this.bookmarkCountColumnHeader.Width = 80;
            // 
            // tagsColumnHeader
            // 
            this.tagsColumnHeader.Text = "タグ";
            this.tagsColumnHeader.Width = 120;
            // 
            // captionColumnHeader
            // 
            this.captionColumnHeader.Text = "キャプション";
            this.captionColumnHeader.Width = 120;
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 539);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(784, 22);
            this.statusStrip.TabIndex = 15;
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.summaryListView);
            this.Controls.Add(this.timestampLabel);
            this.Controls.Add(this.friendCountLabel);
            this.Controls.Add(this.favoredCountLabel);
            this.Controls.Add(this.scouterPictureBox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.getImagesButton);
            this.Controls.Add(this.getSummariesButton);
            this.Controls.Add(this.getTagsAndCaptionCheckBox);
            this.Controls.Add(this.passwordTextBox);
            this.Controls.Add(this.passwordLabel);
            this.Controls.Add(this.idTextBox);
            this.Controls.Add(this.idLabel);
            this.Controls.Add(this.profilePictureBox);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;
            this.Name = "MainForm";
            this.Text = "PixivScouter";
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.profilePictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.scouterPictureBox)).EndInit();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openXMLToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveXMLToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem importCSVToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportCSVToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem importHTMLToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.PictureBox profilePictureBox;
        private System.Windows.Forms.Label idLabel;
        private System.Windows.Forms.TextBox idTextBox;
        private System.Windows.Forms.Label passwordLabel;
        private System.Windows.Forms.TextBox passwordTextBox;
        private System.Windows.Forms.CheckBox getTagsAndCaptionCheckBox;
        private System.Windows.Forms.Button getSummariesButton;
        private System.Windows.Forms.Button getImagesButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.PictureBox scouterPictureBox;
        private System.Windows.Forms.Label favoredCountLabel;
        private System.Windows.Forms.Label friendCountLabel;
        private System.Windows.Forms.Label timestampLabel;
        private System.Windows.Forms.ListView summaryListView;
        private System.Windows.Forms.ColumnHeader idColumnHeader;
        private System.Windows.Forms.ColumnHeader titleColumnHeader;
        private System.Windows.Forms.ColumnHeader commentCountColumnHeader;
        private System.Windows.Forms.ColumnHeader viewCountColumnHeader;
        private System.Windows.Forms.ColumnHeader evaluationCountColumnHeader;
        private System.Windows.Forms.ColumnHeader pointColumnHeader;
        private System.Windows.Forms.ColumnHeader bookmarkCountColumnHeader;
        private System.Windows.Forms.ColumnHeader tagsColumnHeader;
        private System.Windows.Forms.ColumnHeader captionColumnHeader;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel statusLabel;
    }
}
