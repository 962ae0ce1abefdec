/*
 * Shows one model's figures as a horizontal strip of thumbnail panels, a larger illustration of
 * the selected figure, and a grid of that figure's parts. FormRenew disposes the previous panels
 * and builds new ones through FigPanelAdd, which starts an asynchronous thumbnail download for
 * each one through imgRead. fig_Click works out which figure was chosen and shows its
 * illustration. It then POSTs JSON to a catalog service to fill the grid, and optionally POSTs the
 * part numbers to a price service to fill the stock and price columns row by row. figList and
 * partsList are created in Form3_Load, so FormRenew and fig_Click rely on the form having loaded
 * first.
 */
using Codeplex.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Windows.Forms;


namespace ypbrowser
{
    /// <summary>
    /// Form3 - Figs Examination Window
    /// </summary>
    public class Form3 : Form
    {
        /// <summary>
        /// Holds the context menu so that Dispose releases it with the form.
        /// </summary>
        private IContainer components = null;
        private Panel panel1;
        private Label label1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem copyToClipboard;
        private ToolStripMenuItem saveImage;
        private SaveFileDialog saveFileDialog1;
        private PictureBox detailIllust;
        private DataGridView dataGridView1;
        private PictureBox pictureBox1;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn Column8;
        private DataGridViewTextBoxColumn Column2;
        private DataGridViewTextBoxColumn Column3;
        private DataGridViewTextBoxColumn Column4;
        private DataGridViewTextBoxColumn Column5;
        private DataGridViewTextBoxColumn Column6;
        private DataGridViewTextBoxColumn Column7;

        readonly Form2 selectForm;
        readonly Form1 startupForm;

        // set contents
        accessSet aSet;

        // User
        UserContext userContext;

        // Fig List
        List<FigPanel> figList;

        // Fig Detail
        string figIllustName;

        // Works
        ModelDataCollection modelData;
        /// <summary>
        /// Kept parallel to the grid: entry i is the part shown in row i, and the price step writes
        /// its results back by that index.
        /// </summary>
        List<PartsDataCollection> partsList;

        /// <summary>
        /// Base address for price requests; fig_Click swaps its product_list segment for parts_cost
        /// instead of deriving the address from aSet.url.
        /// </summary>
        const string purl = "http://parts.yamaha-motor.co.jp/ypec_b2c/services/mobile/product_list/";
        /// <summary>
        /// Sent as the Referer header by PostDataPrice only; every other request uses aSet.referer.
        /// </summary>
        const string pref = "http://parts.yamaha-motor.co.jp/ypec_b2c/";


        public Form3(Form2 f2, Form1 f1)
        {
            selectForm = f2;
            startupForm = f1;

            // The form is built once here; its content is replaced later through FormRenew, not by
            // making a new instance.
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the fixed controls. label1 is a 10x10 marker that FigPanelAdd moves past the
        /// last panel so panel1's scroll range covers every panel. pictureBox1 sits off-screen and
        /// holds the resource image used as a fallback thumbnail. The grid columns are, by index, 0
        /// No, 1 part name, 2 part number, 3 quantity, 4 stock, 5 price, 6 applicability, 7
        /// remarks, and later code addresses them by those indices.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            DataGridViewCellStyle headerCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowHeaderCellStyle = new DataGridViewCellStyle();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Form3));
            this.panel1 = new Panel();
            this.label1 = new Label();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.copyToClipboard = new ToolStripMenuItem();
            this.saveImage = new ToolStripMenuItem();
            this.saveFileDialog1 = new SaveFileDialog();
            this.detailIllust = new PictureBox();
            this.dataGridView1 = new DataGridView();
            this.Column1 = new DataGridViewTextBoxColumn();
            this.Column8 = new DataGridViewTextBoxColumn();
            this.Column2 = new DataGridViewTextBoxColumn();
            this.Column3 = new DataGridViewTextBoxColumn();
            this.Column4 = new DataGridViewTextBoxColumn();
            this.Column5 = new DataGridViewTextBoxColumn();
            this.Column6 = new DataGridViewTextBoxColumn();
            this.Column7 = new DataGridViewTextBoxColumn();
            this.pictureBox1 = new PictureBox();
            this.panel1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            ((ISupportInitialize)(this.detailIllust)).BeginInit();
            ((ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.White;
            this.panel1.Controls.Add(this.label1);
            this.panel1.Location = new Point(10, 8);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(764, 245);
            this.panel1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Location = new Point(600, 102);
            this.label1.Name = "label1";
            this.label1.Size = new Size(10, 10);
            this.label1.TabIndex = 0;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
            this.copyToClipboard,
            this.saveImage});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new Size(203, 48);
            // 
            // copyToClipboard
            // 
            this.copyToClipboard.Name = "copyToClipboard";
            this.copyToClipboard.Size = new Size(202, 22);
            this.copyToClipboard.Text = "画像をクリップボードにコピー";
            this.copyToClipboard.Click += new EventHandler(this.copyToClipboard_Click);
            // 
            // saveImage
            // 
            this.saveImage.Name = "saveImage";
            this.saveImage.Size = new Size(202, 22);
            this.saveImage.Text = "画像を保存";
            this.saveImage.Click += new EventHandler(this.saveImage_Click);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.FileOk += new CancelEventHandler(this.saveFileDialog1_FileOk);
            // 
            // detailIllust
            // 
            this.detailIllust.ContextMenuStrip = this.contextMenuStrip1;
            this.detailIllust.Location = new Point(10, 259);
            this.detailIllust.Name = "detailIllust";
            this.detailIllust.Size = new Size(254, 295);
            this.detailIllust.SizeMode = PictureBoxSizeMode.Zoom;
            this.detailIllust.TabIndex = 5;
            this.detailIllust.TabStop = false;
            this.detailIllust.Click += new EventHandler(this.detailIllust_Click);
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            headerCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            headerCellStyle.BackColor = SystemColors.Control;
            headerCellStyle.Font = new Font("MS UI Gothic", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            headerCellStyle.ForeColor = SystemColors.WindowText;
            headerCellStyle.SelectionBackColor = SystemColors.Highlight;
            headerCellStyle.SelectionForeColor = SystemColors.HighlightText;
            headerCellStyle.WrapMode = DataGridViewTriState.True;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = headerCellStyle;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] {
            this.Column1,
            this.Column8,
            this.Column2,
            this.Column3,
            this.Column4,
            this.Column5,
            this.Column6,
            this.Column7});
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            defaultCellStyle.BackColor = SystemColors.Window;
            defaultCellStyle.Font = new Font("MS UI Gothic", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            defaultCellStyle.ForeColor = SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
            defaultCellStyle.WrapMode = DataGridViewTriState.False;
            this.dataGridView1.DefaultCellStyle = defaultCellStyle;
            this.dataGridView1.Location = new Point(270, 259);
            this.dataGridView1.Name = "dataGridView1";
            rowHeaderCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            rowHeaderCellStyle.BackColor = SystemColors.Control;
            rowHeaderCellStyle.Font = new Font("MS UI Gothic", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            rowHeaderCellStyle.ForeColor = SystemColors.WindowText;
            rowHeaderCellStyle.SelectionBackColor = SystemColors.Highlight;
            rowHeaderCellStyle.SelectionForeColor = SystemColors.HighlightText;
            rowHeaderCellStyle.WrapMode = DataGridViewTriState.True;
            this.dataGridView1.RowHeadersDefaultCellStyle = rowHeaderCellStyle;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowTemplate.Height = 21;
            this.dataGridView1.Size = new Size(504, 295);
            this.dataGridView1.TabIndex = 6;
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            this.Column1.HeaderText = "No";
            this.Column1.Name = "Column1";
            this.Column1.Width = 25;
            // 
            // Column8
            // 
            this.Column8.HeaderText = "部品名";
            this.Column8.Name = "Column8";
            this.Column8.Width = 150;
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            this.Column2.HeaderText = "部品番号";
            this.Column2.Name = "Column2";
            // 
            // Column3
            // 
            this.Column3.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            this.Column3.HeaderText = "個数";
            this.Column3.Name = "Column3";
            this.Column3.Width = 40;
            // 
            // Column4
            // 
            this.Column4.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            this.Column4.HeaderText = "在庫";
            this.Column4.Name = "Column4";
            this.Column4.Width = 40;
            // 
            // Column5
            // 
            this.Column5.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            this.Column5.HeaderText = "価格";
            this.Column5.Name = "Column5";
            this.Column5.Width = 60;
            // 
            // Column6
            // 
            this.Column6.HeaderText = "適用";
            this.Column6.Name = "Column6";
            this.Column6.Width = 75;
            // 
            // Column7
            // 
            this.Column7.HeaderText = "備考";
            this.Column7.Name = "Column7";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new Point(-10, -10);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(10, 10);
            this.pictureBox1.TabIndex = 7;
            this.pictureBox1.TabStop = false;
            // 
            // Form3
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(784, 561);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.detailIllust);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.MinimumSize = new Size(400, 500);
            this.Name = "Form3";
            this.Text = "Form3";
            this.FormClosing += new FormClosingEventHandler(this.Form3_FormClosing);
            this.Load += new EventHandler(this.Form3_Load);
            this.Resize += new EventHandler(this.Form3_Resize);
            this.panel1.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            ((ISupportInitialize)(this.detailIllust)).EndInit();
            ((ISupportInitialize)(this.dataGridView1)).EndInit();
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        // Do not close this Form!
        private void Form3_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancels the close and hides the form, so the instance and its loaded figures stay
            // alive for the next FormRenew.
            e.Cancel = true;
            this.Visible = false;
        }

        // Form - Load
        private void Form3_Load(object sender, EventArgs e)
        {
            // Created here rather than in the constructor, so they exist only once the form has
            // loaded.
            figList = new List<FigPanel>();
            partsList = new List<PartsDataCollection>();

            dataGridView1.ReadOnly = true;
            dataGridView1.CellBorderStyle = DataGridViewCellBorderStyle.None;
            dataGridView1.RowsDefaultCellStyle.BackColor = Color.White;
            dataGridView1.AlternatingRowsDefaultCellStyle.BackColor = Color.WhiteSmoke;
            dataGridView1.RowTemplate.Height = 22;
            dataGridView1.RowTemplate.MinimumHeight = 18;

            // The default cell style is right-aligned for numbers; the text columns (part name,
            // applicability, remarks) are switched to left alignment.
            dataGridView1.Columns[1].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridView1.Columns[6].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridView1.Columns[7].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        }

        // Form - Renew
        public void FormRenew( ModelDataCollection mdc, List<FigDataCollection> fl, UserContext uc, accessSet acs)
        {
            modelData = mdc;
            userContext = uc;
            aSet = acs;

            // Overrides langId before any request is built, so both the catalog and price requests
            // use language "01".
            if (aSet.forcedLang)
            {
                aSet.langId = "01";
            }

            this.Text = mdc.modelYear + " " + mdc.modelName + "\r\n";

            // Fig Controls Remove and Dispose
            foreach (FigPanel fig1 in figList)
            {
                // Each old panel is detached from its parent before disposal. The label's font is
                // disposed explicitly because FigPanelAdd created it.
                if (panel1.Controls.Contains(fig1.viewButtons))
                {
                    panel1.Controls.Remove(fig1.viewButtons);
                }
                if (fig1.Controls.Contains(fig1.figName))
                {
                    fig1.Controls.Remove(fig1.figName);
                }
                if (fig1.Controls.Contains(fig1.figPicture))
                {
                    fig1.Controls.Remove(fig1.figPicture);
                }
                panel1.Controls.Remove(fig1);
                fig1.figName.Font.Dispose();
                fig1.figName.Dispose();
                fig1.figPicture.Dispose();
                fig1.viewButtons.Dispose();
                fig1.Dispose();
            }
            figList.Clear();
            // Turning AutoScroll off and back on resets panel1's scroll offset, so new panels
            // placed at fixed Left values start from the left edge.
            panel1.AutoScroll = false;
            panel1.Refresh();
            panel1.AutoScroll = true;
            
            // Fig Panels Create
            foreach (FigDataCollection figData in fl)
            {
                // Panels are added in list order, so each figure's pos equals its index in fl and
                // in figList.
                FigPanelAdd(figData);
            }
            panel1.Refresh();            
        }

        // Fig Panel Add
        private void FigPanelAdd( FigDataCollection figData )
        {
            // FigPanel Add
            FigPanel figp = new FigPanel();
            // pos is set after Add, so it equals the panel's index in figList, which fig_Click
            // uses to look the panel up.
            figList.Add(figp);
            figp.figData = figData;
            figp.pos = figList.Count - 1;
            figp.Top = 7;
            // Panels sit on a 170-pixel pitch. The third panel (Count 3) gets Left 10+2*170=350
            // and ends at 510, and label1 moves to 2+3*170=512, just past it, which stretches the
            // scroll area.
            figp.Left = 10 + (figList.Count - 1) * 170;
            label1.Left = 2 + (figList.Count) * 170;
            figp.Width = 160;
            figp.Height = 217;
            figp.TabStop = false;
            figp.BackColor = System.Drawing.SystemColors.Control;
            panel1.Controls.Add(figp);

            // Fig ViewButton Add
            figp.viewButtons.AutoSize = false;
            // The button is 2 pixels larger than the panel on every side: Left 8+n*170 against
            // 10+n*170, width 164 against 160. It is added to panel1 after figp, so it lies behind
            // the panel and shows as a frame that can take focus.
            figp.viewButtons.Top = figp.Top - 2;
            figp.viewButtons.Left = 8 + (figList.Count - 1) * 170;
            figp.viewButtons.Width = figp.Width + 4;
            figp.viewButtons.Height = figp.Height + 4;
            figp.viewButtons.TabStop = true;
            figp.viewButtons.Text = figp.figData.figNo;
            panel1.Controls.Add(figp.viewButtons);

            // Fig Picture Add
            figp.figPicture.Top = 19;
            figp.figPicture.Left = 5;
            figp.figPicture.Width = 150;
            figp.figPicture.Height = 196;
            figp.figPicture.SizeMode = PictureBoxSizeMode.Zoom;

            // image read
            if (!imgRead(figp.figPicture, figp.figData.illustFileURL, figp.pos))
            {
                figp.figPicture.Image = pictureBox1.Image;
            }
            figp.Controls.Add(figp.figPicture);

            // Fig Name Label Add
            figp.figName.Top = 2;
            figp.figName.Left = 5;
            figp.figName.AutoSize = false;
            figp.figName.Width = 150;
            figp.figName.Text = figp.figData.figNo + " " + figp.figData.figName;
            // Starts at 10 pt and drops one point at a time until the label's preferred width fits
            // in 150 pixels. Each font that is replaced is disposed.
            Int16 fontSize = 10;
            figp.figName.Font = new Font(figp.figName.Font.FontFamily, fontSize);
            while ( figp.figName.Width < figp.figName.PreferredWidth )
            {
                fontSize--;
                Font f = figp.figName.Font;
                figp.figName.Font = new Font(figp.figName.Font.FontFamily, fontSize);
                f.Dispose();
            }
            figp.Controls.Add(figp.figName);

            // Event Attach
            figp.figName.Click += fig_Click;
            figp.Click += fig_Click;
            figp.figPicture.Click += fig_Click;
            figp.viewButtons.Click += fig_Click;
        }

        // Fig Image Read
        private bool imgRead( PictureBox pb, string url, int p )
        {
            // Returns true as soon as the download has started; the image itself is applied later
            // in DownloadDataCompleted, which runs on the UI thread after FigPanelAdd has attached
            // pb to its panel.
            WebClient wc = new WebClient();
           
            ServicePoint sp = ServicePointManager.FindServicePoint(new Uri(url));
            // Applies to the ServicePoint for the whole host, so every later request to the same
            // host also skips the Expect: 100-continue handshake.
            sp.Expect100Continue = false;
            wc.Headers.Add("Referer", aSet.referer);
            wc.Headers.Add("User-Agent", aSet.userAgent);

            try
            {
                wc.DownloadDataCompleted += ( s, e) =>
                {
                // A cancelled or failed download falls back to the placeholder image.
                if (e.Cancelled || e.Error != null)
                    {
                        pb.Image = pictureBox1.Image;
                        return;
                    }

                    bool imageRead = false;
                    byte[] imgData = e.Result;
                    // The data is accepted only if Content-Type begins with "image"
                    // (case-insensitive) and the first bytes match JPEG or PNG. Otherwise pb.Image
                    // is left as it was.
                    if (wc.ResponseHeaders["Content-Type"] != null && wc.ResponseHeaders["Content-Type"].Length >= 5 &&
                    wc.ResponseHeaders["Content-Type"].Substring(0, 5).ToLower() == "image")
                    {
                        // JPG（先頭バイトFF D8 FF）で識別
                        if (imgData.Length >= 4 && imgData[0] == 0xFF && imgData[1] == 0xD8 && imgData[2] == 0xFF)  imageRead = true;
                        // PNG（先頭4バイト89 50 4E 47）で識別
                        else if (imgData.Length >= 5 && imgData[0] == 0x89 && imgData[1] == 0x50 && imgData[2] == 0x4E && imgData[3] == 0x47) imageRead = true;
                    }

                    if (imageRead)
                    {
                        // 画像イメージのソースデータ部分を作る
                        System.Drawing.ImageConverter imgCvt = new ImageConverter();
                        Image img = (Image)imgCvt.ConvertFrom(imgData);
                        pb.Image = img;
                        // Only the first figure (pos 0) selects itself when its image arrives, so
                        // the detail pane and the grid fill in without a click.
                        if (p == 0)
                        {
                            fig_Click((FigPanel)pb.Parent, null);
                        }
                    }
                    return;
                };
            

                // ダウンロード開始
                wc.DownloadDataAsync(new Uri(url));
            }
            catch (Exception)
            {
                return false;
            }
            finally { wc.Dispose(); }

            return true;
        }

        // Fig Button or Label Click
        private void fig_Click(Object sender, EventArgs e)
        {
            // fig_Click runs synchronously, including up to six POST attempts, so the wait cursor
            // covers the whole call and is restored at the end.
            Cursor currentCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            // Stays 0 if the sender matches none of the cases below, which selects the first
            // figure.
            int pos = 0;
            
            // pos取得
            dataGridView1.Rows.Clear();
            partsList.Clear();
            foreach (FigPanel fig1 in figList)
            {
                fig1.BackColor = System.Drawing.SystemColors.Control;
            }
            
            //ボタンから呼ばれたとき
            if (sender is Button)
            {
                foreach (FigPanel fig1 in figList)
                {
                    // Compares references to find the panel that owns the clicked button.
                    if ((fig1.viewButtons) == (Button)sender)
                    {
                        pos = fig1.pos;
                        break;
                    }
                }
            }
            //パネルから呼ばれたとき
            else if (sender is FigPanel)
            {
                pos = ((FigPanel)sender).pos;
            }
            
            //イラストから呼ばれたとき
            else if (sender is PictureBox)
            {
                pos = ((FigPanel)((PictureBox)sender).Parent).pos;
            }
            //ラベルから呼ばれたとき
            else if (sender is Label)
            {
                pos = ((FigPanel)((Label)sender).Parent).pos;
            }

            figList[pos].viewButtons.Focus();
            figList[pos].BackColor = System.Drawing.Color.LightBlue;
            FigDetail( pos );

            // 部品リストの取得
            if (!(figList[pos].figData.catalogNo == null | figList[pos].figData.catalogNo == ""))
            {
                // The catalog endpoint comes from aSet.url with product_list replaced by
                // catalog_text.
                string url = aSet.url.Replace("product_list", "catalog_text");
                string greyModelSign;
                if (userContext.greyModelSign)
                {
                    greyModelSign = "true";
                }
                else
                {
                    greyModelSign = "false";
                }
                // The body is built by string concatenation. greyModelSign and vinNoSearch are
                // written as bare JSON booleans; every other value is a quoted string.
                string postStr = "{\"baseCode\":\"" + aSet.baseCode + "\"";
                postStr += ",\"langId\":\"" + aSet.langId + "\"";
                postStr += ",\"versionInfo\":\"1.0.0.a\"";
                postStr += ",\"cataPBaseCode\":\"\"";
                postStr += ",\"catalogLangId\":\"" + aSet.langId + "\"";
                postStr += ",\"catalogNo\":\"" + figList[pos].figData.catalogNo + "\"";
                postStr += ",\"colorType\":\"" + modelData.colorType + "\"";
                postStr += ",\"currencyCode\":\"" + userContext.currencyCode + "\"";
                postStr += ",\"domOvsId\":\"" + userContext.domOvsId + "\"";
                postStr += ",\"figBranchNo\":\"" + figList[pos].figData.figBranchNo + "\"";
                postStr += ",\"figNo\":\"" + figList[pos].figData.figNo + "\"";
                postStr += ",\"userGroupCode\":\"" + userContext.userGroupCode + "\"";
                postStr += ",\"illustNo\":\"" + figList[pos].figData.illustNo + "\"";
                postStr += ",\"modelBaseCode\":\"" + modelData.modelBaseCode + "\"";
                postStr += ",\"modelName\":\"" + modelData.modelName + "\"";
                postStr += ",\"modelTypeCode\":\"" + modelData.modelTypeCode + "\"";
                postStr += ",\"modelYear\":\"" + modelData.modelYear + "\"";
                postStr += ",\"productId\":\"10\"";
                postStr += ",\"productNo\":\"" + modelData.productNo + "\"";
                postStr += ",\"greyModelSign\":" + greyModelSign;
                postStr += ",\"vinNoSearch\":false";
                postStr += "}";
                byte[] postVal = Encoding.UTF8.GetBytes(postStr);

                byte[] resp;
                // If all three attempts fail, the grid is left empty and partsList stays empty.
                if (PostData(out resp, ref url, ref postVal))
                {
                    var ms = new MemoryStream(resp);
                    dynamic json = DynamicJson.Parse(ms);

                    //部品リストが存在するとき
                    if (json.IsObject && json.partsDataCollection != null)
                    {
                        foreach (dynamic row in json["partsDataCollection"])
                        {
                            // Each JSON row is converted to PartsDataCollection. Columns 4 and 5
                            // are left blank here for the price step to fill.
                            PartsDataCollection parts = (PartsDataCollection)row;
                            partsList.Add(parts);
                            // 部品Ｎｏ
                            // 部品一覧添付
                            dataGridView1.Rows.Add(parts.refNo,
                              parts.partName,
                              parts.partNo,
                              parts.quantity,
                              "", "", parts.appSerial, parts.remarks);
                        }
                    }
                }
            }
            // Runs only when aSet.priceList is set and the catalog step produced at least one
            // part.
            if (aSet.priceList && partsList.Count>0)
            {
                string url = purl.Replace("product_list", "parts_cost");
                // Unlike the catalog request, this uses a fixed baseCode, JPY currency and
                // domOvsId "1" instead of the user context.
                string postStr = "{\"baseCode\":\"J001\"";
                postStr += ",\"langId\":\"" + aSet.langId + "\"";
                postStr += ",\"versionInfo\":\"1.0.0.a\"";
                postStr += ",\"currencyCode\":\"JPY\"";
                postStr += ",\"domOvsId\":\"1\"";
                postStr += ",\"partCostDataCollection\":[";
                // Adds a comma before every entry except the first. Two parts A and B give
                // [{"partNo":"A","orderQty":1},{"partNo":"B","orderQty":1}].
                bool firstPart = true;
                foreach (PartsDataCollection parts in partsList)
                {
                    if (firstPart)
                    {
                        postStr += "{\"partNo\":\"";
                        firstPart = false;
                    }
                    else
                    {
                        postStr += ",{\"partNo\":\"";
                    }
                    postStr += parts.partNo + "\",\"orderQty\":1}";
                }
                postStr += "]";
                postStr += ",\"priceDisplayType\":0";
                postStr += ",\"stockDisplay\":true";
                postStr += "}";
                byte[] postVal = Encoding.UTF8.GetBytes(postStr);

                byte[] resp;
                if (PostDataPrice(out resp, ref url, ref postVal))
                {
                    var ms = new MemoryStream(resp);
                    dynamic json = DynamicJson.Parse(ms);

                    //部品リストが存在するとき
                    if (json.IsObject && json.partCostDataCollection != null)
                    {
                        // The i-th cost entry is written to grid row i, so the response must
                        // follow partsList order and have no more entries than there are rows.
                        int rowCount = 0;
                        foreach (dynamic row in json["partCostDataCollection"])
                        {
                            PartCostDataCollection cost = (PartCostDataCollection)row;
                            string strCost = "";
                            string strStock = "";
                            // partCostId "0" shows the numeric price, "2" shows price undecided,
                            // "3" shows none or discontinued, and any other value shows unknown.
                            if (cost.partCostId == "2")
                            {
                                strCost = "価格未定";
                            }
                            else if (cost.partCostId == "3")
                            {
                                strCost = "なし/終了";
                            }
                            else if (cost.partCostId == "0")
                            {
                                strCost = cost.partCost.ToString();
                            }
                            else
                            {
                                strCost = "不明";
                            }
                            if (cost.stockExists)
                            {
                                strStock = "あり";
                            }
                            else {
                                strStock = "なし";
                            }

                            // Column 4 is stock and column 5 is price, matching the designer
                            // column order.
                            dataGridView1[4, rowCount].Value = strStock;
                            dataGridView1[5, rowCount].Value = strCost;
                            rowCount++;
                        }
                    }
                }
            }
            Cursor.Current = currentCursor;
        }

        private void FigDetail( int p )
        {
            // The detail pane shows the thumbnail's own Image object. The illustration number is
            // kept as the title for Form4.
            detailIllust.Image = figList[p].figPicture.Image;
            figIllustName = figList[p].figData.illustNo;
        }

        // WebClient Post Function
        private bool PostData(out byte[] resp, ref string url, ref byte[] postval)
        {
            // Makes up to three attempts, each with a fresh WebClient. Only a WebException is
            // caught and retried. After three failures it returns false with resp null. url and
            // postval are passed by ref but are not changed.
            bool retrySuccess = false;
            resp = null;
            int i;

            ServicePoint sp = ServicePointManager.FindServicePoint(new Uri(url));
            sp.Expect100Continue = false;

            for (i = 0; i < 3; i++)
            {
                WebClient wc = new WebClient();
                wc.Headers.Add("Content-Type",aSet.contentType);
                wc.Headers.Add("Referer", aSet.referer);
                wc.Headers.Add("User-Agent", aSet.userAgent);
                try
                {
                    resp = wc.UploadData(url, "POST", postval);
                    retrySuccess = true;
                }
                catch (WebException)
                {
                }
                wc.Dispose();
                if (retrySuccess)
                    break;
            }
            return retrySuccess;
        }
        /// <summary>
        /// Same retry logic as PostData; the only difference is that the Referer is the fixed pref.
        /// </summary>
        private bool PostDataPrice(out byte[] resp, ref string url, ref byte[] postval)
        {
            bool retrySuccess = false;
            resp = null;
            int i;

            ServicePoint sp = ServicePointManager.FindServicePoint(new Uri(url));
            sp.Expect100Continue = false;

            for (i = 0; i < 3; i++)
            {
                WebClient wc = new WebClient();
                wc.Headers.Add("Content-Type", aSet.contentType);
                wc.Headers.Add("Referer", pref);
                wc.Headers.Add("User-Agent", aSet.userAgent);
                try
                {
                    resp = wc.UploadData(url, "POST", postval);
                    retrySuccess = true;
                }
                catch (WebException)
                {
                }
                wc.Dispose();
                if (retrySuccess)
                    break;
            }
            return retrySuccess;
        }

        // Form3 - Resize
        private void Form3_Resize(object sender, EventArgs e)
        {
            // A form width of 800 gives panel width 764, detail width 764/3=254, grid Left 270 and
            // grid width 800-254-42=504. A height of 600 gives 295 for both. These match the
            // designer sizes.
            panel1.Width = this.Width - 36;
            detailIllust.Width= (this.Width - 36) / 3;
            detailIllust.Height = this.Height - 305;
            dataGridView1.Left = detailIllust.Width + 16;
            dataGridView1.Width= this.Width - detailIllust.Width - 42;
            dataGridView1.Height = detailIllust.Height;
            // At 960 pixels or wider the columns stretch to fill the grid; below that they keep
            // their fixed widths.
            if (this.Width >= 960) {
                dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            }
            else
            {
                dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            }
        }

        private void copyToClipboard_Click(object sender, EventArgs e)
        {
            if (detailIllust.Image == null) return;
            // The clipboard receives a new Bitmap copy, not the Image shown on screen.
            Bitmap outputImage = new Bitmap(detailIllust.Image);

            //作成した画像をクリップボードに設定する
            Clipboard.SetData(DataFormats.Bitmap, outputImage);
        }

        private void saveImage_Click(object sender, EventArgs e)
        {
            // Only sets the filter and opens the dialog; the file is written in
            // saveFileDialog1_FileOk.
            saveFileDialog1.Filter = "GIF形式|*.gif|JPEG形式|*.jpg|PNG形式|*.png";
            saveFileDialog1.ShowDialog();
        }

        private void saveFileDialog1_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (detailIllust.Image == null) return;
            // The format is chosen from the file's extension, and ".jpeg" is also accepted. Any
            // other extension writes nothing.
            String ext = Path.GetExtension(saveFileDialog1.FileName);
            switch (ext.ToLower())
            {
                case ".gif":
                    detailIllust.Image.Save(saveFileDialog1.FileName, System.Drawing.Imaging.ImageFormat.Gif);
                    break;
                case ".jpg":
                case ".jpeg":
                    detailIllust.Image.Save(saveFileDialog1.FileName, System.Drawing.Imaging.ImageFormat.Jpeg);
                    break;
                case ".png":
                    detailIllust.Image.Save(saveFileDialog1.FileName, System.Drawing.Imaging.ImageFormat.Png);
                    break;
                default:
                    break;
             }
        }

        private void detailIllust_Click(object sender, EventArgs e)
        {
            if (detailIllust.Image == null) return;
            // Form4 receives its own Bitmap copy along with the illustration number kept by
            // FigDetail.
            Bitmap outputImage = new Bitmap(detailIllust.Image);
            Form4 fm4 = new Form4(outputImage, figIllustName);
            fm4.Show();
        }
    }
}
