namespace MapBuildExporter
{
    partial class Form1
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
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
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.ファイルToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.地図読込基盤地図情報ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.建物読込基盤地図情報ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.空間情報フォルダToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.前回開いた地図を使うToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.DataSaveBbutton = new System.Windows.Forms.Button();
            this.saveFileDialog2 = new System.Windows.Forms.SaveFileDialog();
            this.Data2pixmSaveButton = new System.Windows.Forms.Button();
            this.DirData2pixmSaveButton = new System.Windows.Forms.Button();
            this.folderBrowserDialog3 = new System.Windows.Forms.FolderBrowserDialog();
            this.saveFileDialog3 = new System.Windows.Forms.SaveFileDialog();
            this.checkBox_picturesizeLimit = new System.Windows.Forms.CheckBox();
            this.label_picture_size = new System.Windows.Forms.Label();
            this.label_data_picture_pixcel = new System.Windows.Forms.Label();
            this.comboBox_pixcelLimit = new System.Windows.Forms.ComboBox();
            this.button_easyLoad = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.White;
            this.pictureBox1.Location = new System.Drawing.Point(12, 27);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(800, 600);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.MouseLeave += new System.EventHandler(this.pictureBox1_MouseLeave);
            this.pictureBox1.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.pictureBox1_PreviewKeyDown);
            this.pictureBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseMove);
            this.pictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox1_MouseDown);
            this.pictureBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox1_Paint);
            this.pictureBox1.MouseEnter += new System.EventHandler(this.pictureBox1_MouseEnter);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ファイルToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(982, 24);
            this.menuStrip1.TabIndex = 1;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // ファイルToolStripMenuItem
            // 
            this.ファイルToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.地図読込基盤地図情報ToolStripMenuItem,
            this.建物読込基盤地図情報ToolStripMenuItem,
            this.空間情報フォルダToolStripMenuItem,
            this.前回開いた地図を使うToolStripMenuItem});
            this.ファイルToolStripMenuItem.Name = "ファイルToolStripMenuItem";
            this.ファイルToolStripMenuItem.Size = new System.Drawing.Size(51, 20);
            this.ファイルToolStripMenuItem.Text = "ファイル";
            // 
            // 地図読込基盤地図情報ToolStripMenuItem
            // 
            this.地図読込基盤地図情報ToolStripMenuItem.Name = "地図読込基盤地図情報ToolStripMenuItem";
            this.地図読込基盤地図情報ToolStripMenuItem.Size = new System.Drawing.Size(202, 22);
            this.地図読込基盤地図情報ToolStripMenuItem.Text = "地図読込（基盤地図情報）";
            this.地図読込基盤地図情報ToolStripMenuItem.Click += new System.EventHandler(this.地図読込基盤地図情報ToolStripMenuItem_Click);
            // 
            // 建物読込基盤地図情報ToolStripMenuItem
            // 
            this.建物読込基盤地図情報ToolStripMenuItem.Name = "建物読込基盤地図情報ToolStripMenuItem";
            this.建物読込基盤地図情報ToolStripMenuItem.Size = new System.Drawing.Size(202, 22);
            this.建物読込基盤地図情報ToolStripMenuItem.Text = "建物読込（基盤地図情報）";
            this.建物読込基盤地図情報ToolStripMenuItem.Click += new System.EventHandler(this.建物読込基盤地図情報ToolStripMenuItem_Click);
            // 
            // 空間情報フォルダToolStripMenuItem
            // 
            this.空間情報フォルダToolStripMenuItem.Name = "空間情報フォルダToolStripMenuItem";
            this.空間情報フォルダToolStripMenuItem.Size = new System.Drawing.Size(202, 22);
            this.空間情報フォルダToolStripMenuItem.Text = "空間情報フォルダ読み込み";
            this.空間情報フォルダToolStripMenuItem.Click += new System.EventHandler(this.空間情報フォルダToolStripMenuItem_Click);
            // 
            // 前回開いた地図を使うToolStripMenuItem
            // 
            this.前回開いた地図を使うToolStripMenuItem.Enabled = false;
            this.前回開いた地図を使うToolStripMenuItem.Name = "前回開いた地図を使うToolStripMenuItem";
            this.前回開いた地図を使うToolStripMenuItem.Size = new System.Drawing.Size(202, 22);
            this.前回開いた地図を使うToolStripMenuItem.Text = "前回開いた地図を使う";
            this.前回開いた地図を使うToolStripMenuItem.Click += new System.EventHandler(this.前回開いた地図を使うToolStripMenuItem_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            this.openFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler(this.openFileDialog1_FileOk);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.FileOk += new System.ComponentModel.CancelEventHandler(this.saveFileDialog1_FileOk);
            // 
            // DataSaveBbutton
            // 
            this.DataSaveBbutton.Enabled = false;
            this.DataSaveBbutton.Location = new System.Drawing.Point(818, 27);
            this.DataSaveBbutton.Name = "DataSaveBbutton";
            this.DataSaveBbutton.Size = new System.Drawing.Size(157, 41);
            this.DataSaveBbutton.TabIndex = 2;
            this.DataSaveBbutton.Text = "建物データ保存";
            this.DataSaveBbutton.UseVisualStyleBackColor = true;
            this.DataSaveBbutton.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.DataSaveBbutton_PreviewKeyDown);
            this.DataSaveBbutton.Click += new System.EventHandler(this.DataSaveBbutton_Click);
            // 
            // saveFileDialog2
            // 
            this.saveFileDialog2.FileOk += new System.ComponentModel.CancelEventHandler(this.saveFileDialog2_FileOk);
            // 
            // Data2pixmSaveButton
            // 
            this.Data2pixmSaveButton.Enabled = false;
            this.Data2pixmSaveButton.Location = new System.Drawing.Point(818, 74);
            this.Data2pixmSaveButton.Name = "Data2pixmSaveButton";
            this.Data2pixmSaveButton.Size = new System.Drawing.Size(157, 41);
            this.Data2pixmSaveButton.TabIndex = 3;
            this.Data2pixmSaveButton.Text = "建物データ保存(2px/m)";
            this.Data2pixmSaveButton.UseVisualStyleBackColor = true;
            this.Data2pixmSaveButton.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.Data2pixmSaveButton_PreviewKeyDown);
            this.Data2pixmSaveButton.Click += new System.EventHandler(this.Data2pixmSaveButton_Click);
            // 
            // DirData2pixmSaveButton
            // 
            this.DirData2pixmSaveButton.Enabled = false;
            this.DirData2pixmSaveButton.Location = new System.Drawing.Point(818, 240);
            this.DirData2pixmSaveButton.Name = "DirData2pixmSaveButton";
            this.DirData2pixmSaveButton.Size = new System.Drawing.Size(157, 85);
            this.DirData2pixmSaveButton.TabIndex = 4;
            this.DirData2pixmSaveButton.Text = "データフォルダとして建物データ保存(2px/m)";
            this.DirData2pixmSaveButton.UseVisualStyleBackColor = true;
            this.DirData2pixmSaveButton.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.DirData2pixmSaveButton_PreviewKeyDown);
            this.DirData2pixmSaveButton.Click += new System.EventHandler(this.DirData2pixmSaveButton_Click);
            // 
            // checkBox_picturesizeLimit
            // 
            this.checkBox_picturesizeLimit.AutoSize = true;
            this.checkBox_picturesizeLimit.Enabled = false;
            this.checkBox_picturesizeLimit.Location = new System.Drawing.Point(831, 525);
            this.checkBox_picturesizeLimit.Name = "checkBox_picturesizeLimit";
            this.checkBox_picturesizeLimit.Size = new System.Drawing.Size(110, 16);
            this.checkBox_picturesizeLimit.TabIndex = 5;
            this.checkBox_picturesizeLimit.Text = "画像サイズを制限";
            this.checkBox_picturesizeLimit.UseVisualStyleBackColor = true;
            this.checkBox_picturesizeLimit.Visible = false;
            this.checkBox_picturesizeLimit.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.checkBox_picturesizeLimit_PreviewKeyDown);
            // 
            // label_picture_size
            // 
            this.label_picture_size.AutoSize = true;
            this.label_picture_size.Location = new System.Drawing.Point(829, 451);
            this.label_picture_size.Name = "label_picture_size";
            this.label_picture_size.Size = new System.Drawing.Size(137, 12);
            this.label_picture_size.TabIndex = 6;
            this.label_picture_size.Text = "背景画像サイズ（ピクセル）：";
            this.label_picture_size.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.label_picture_size_PreviewKeyDown);
            // 
            // label_data_picture_pixcel
            // 
            this.label_data_picture_pixcel.AutoSize = true;
            this.label_data_picture_pixcel.Font = new System.Drawing.Font("MS UI Gothic", 10F);
            this.label_data_picture_pixcel.Location = new System.Drawing.Point(827, 480);
            this.label_data_picture_pixcel.Name = "label_data_picture_pixcel";
            this.label_data_picture_pixcel.Size = new System.Drawing.Size(35, 14);
            this.label_data_picture_pixcel.TabIndex = 7;
            this.label_data_picture_pixcel.Text = "none";
            this.label_data_picture_pixcel.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.label_data_picture_pixcel_PreviewKeyDown);
            // 
            // comboBox_pixcelLimit
            // 
            this.comboBox_pixcelLimit.Enabled = false;
            this.comboBox_pixcelLimit.FormattingEnabled = true;
            this.comboBox_pixcelLimit.Location = new System.Drawing.Point(830, 547);
            this.comboBox_pixcelLimit.Name = "comboBox_pixcelLimit";
            this.comboBox_pixcelLimit.Size = new System.Drawing.Size(121, 20);
            this.comboBox_pixcelLimit.TabIndex = 8;
            this.comboBox_pixcelLimit.Visible = false;
            this.comboBox_pixcelLimit.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.comboBox_pixcelLimit_PreviewKeyDown);
            // 
            // button_easyLoad
            // 
            this.button_easyLoad.Enabled = false;
            this.button_easyLoad.Location = new System.Drawing.Point(831, 130);
            this.button_easyLoad.Name = "button_easyLoad";
            this.button_easyLoad.Size = new System.Drawing.Size(121, 95);
            this.button_easyLoad.TabIndex = 9;
            this.button_easyLoad.Text = "カンタン地図読み込み";
            this.button_easyLoad.UseVisualStyleBackColor = true;
            this.button_easyLoad.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.button_easyLoad_PreviewKeyDown);
            this.button_easyLoad.Click += new System.EventHandler(this.button_easyLoad_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(826, 588);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(138, 12);
            this.label1.TabIndex = 10;
            this.label1.Text = "マウス中ボタンドラッグで移動";
            this.label1.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.label1_PreviewKeyDown);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(826, 607);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(141, 12);
            this.label2.TabIndex = 11;
            this.label2.Text = "マウスホイール↑で画面拡大";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(982, 637);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button_easyLoad);
            this.Controls.Add(this.comboBox_pixcelLimit);
            this.Controls.Add(this.label_data_picture_pixcel);
            this.Controls.Add(this.label_picture_size);
            this.Controls.Add(this.checkBox_picturesizeLimit);
            this.Controls.Add(this.DirData2pixmSaveButton);
            this.Controls.Add(this.Data2pixmSaveButton);
            this.Controls.Add(this.DataSaveBbutton);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Form1";
            this.Text = "基盤地図情報から建物取得　V2.71";
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Form1_KeyPress);
            this.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.Form1_PreviewKeyDown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form1_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem ファイルToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 建物読込基盤地図情報ToolStripMenuItem;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.ToolStripMenuItem 地図読込基盤地図情報ToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.Button DataSaveBbutton;
        private System.Windows.Forms.SaveFileDialog saveFileDialog2;
        private System.Windows.Forms.Button Data2pixmSaveButton;
        private System.Windows.Forms.Button DirData2pixmSaveButton;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog3;
        private System.Windows.Forms.SaveFileDialog saveFileDialog3;
        private System.Windows.Forms.CheckBox checkBox_picturesizeLimit;
        private System.Windows.Forms.Label label_picture_size;
        private System.Windows.Forms.Label label_data_picture_pixcel;
        private System.Windows.Forms.ComboBox comboBox_pixcelLimit;
        private System.Windows.Forms.ToolStripMenuItem 空間情報フォルダToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 前回開いた地図を使うToolStripMenuItem;
        private System.Windows.Forms.Button button_easyLoad;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
    }
}
