using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Windows.Forms;


namespace ypbrowser
{
    /// <summary>
    /// Form2 - Models Selection Window
    /// </summary>
    public class Form2 : Form
    {
        private IContainer components = null;
        private Panel panel1;

        readonly Form1 startupForm;
        readonly Form3 viewForm;

        // set contents
        accessSet aSet;

        // User
        UserContext userContext;

        // Fig Tables of the variant
        List<FigDataCollection>[] figTables;


        public Form2(Form1 f1)
        {
            startupForm = f1;

            InitializeComponent();

            viewForm = new Form3(this, startupForm);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panel1 = new Panel();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.BackColor = Color.White;
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Name = "panel1";
            this.panel1.TabIndex = 0;
            // 
            // Form2
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(784, 261);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.Name = "Form2";
            this.Text = "Form2";
            this.FormClosing += new FormClosingEventHandler(this.Form2_FormClosing);
            this.ResumeLayout(false);
        }

        // Do not close this Form!
        private void Form2_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = true;
            this.Visible = false;
        }

        // Form - Renew
        public void FormRenew(string year, List<ModelDataCollection> models, List<FigDataCollection>[] fl, UserContext uc, accessSet acs)
        {
            figTables = fl;
            userContext = uc;
            aSet = acs;

            this.Text = year + " " + aSet.modeYBR;

            // Model Panels Remove
            panel1.Controls.Clear();
            panel1.AutoScroll = false;
            panel1.Refresh();
            panel1.AutoScroll = true;

            // Model Panels Create; pos is the index in the variant's Model list and Fig array
            for (int i = 0; i < models.Count; i++)
            {
                if (models[i].modelYear == year)
                {
                    ModelPanelAdd(models[i], i);
                }
            }
            panel1.Refresh();
        }

        // Model Panel Add
        private void ModelPanelAdd(ModelDataCollection model, int pos)
        {
            ModelPanel mp = new ModelPanel();
            mp.modelData = model;
            mp.pos = pos;
            mp.Top = 7;
            mp.Left = 10 + panel1.Controls.Count * 170;
            mp.Width = 160;
            mp.Height = 226;
            mp.BackColor = System.Drawing.SystemColors.Control;
            panel1.Controls.Add(mp);

            // Model Picture Add
            mp.modelPicture.SetBounds(5, 2, 150, 100);
            mp.modelPicture.SizeMode = PictureBoxSizeMode.Zoom;
            imgRead(mp.modelPicture, model.prodPictureFileURL);
            mp.Controls.Add(mp.modelPicture);

            // Model Name Label Add
            mp.modelName.SetBounds(5, 104, 150, 16);
            mp.modelName.Text = model.modelName;
            mp.Controls.Add(mp.modelName);

            // Model Texts Add
            TextAdd(mp, mp.labelModelCode, "型式", mp.modelCode, model.modelTypeCode, 60, 122, 95);
            TextAdd(mp, mp.labelModelColour, "カラー", mp.modelColour, model.colorName, 60, 146, 60);
            TextAdd(mp, null, null, mp.modelColourType, model.colorType, 122, 146, 33);
            TextAdd(mp, mp.labelModelProductNo, "製品番号", mp.modelProductNo, model.productNo, 60, 170, 95);

            // Model ViewButton Add
            mp.viewButtons.SetBounds(5, 196, 150, 26);
            mp.viewButtons.Text = "部品図を表示";
            mp.viewButtons.Click += view_Click;
            mp.Controls.Add(mp.viewButtons);
        }

        // Label and read-only TextBox Add
        private void TextAdd(ModelPanel mp, Label lb, string caption, TextBox tb, string text, int left, int top, int width)
        {
            if (lb != null)
            {
                lb.AutoSize = true;
                lb.Location = new Point(5, top + 3);
                lb.Text = caption;
                mp.Controls.Add(lb);
            }
            tb.SetBounds(left, top, width, 19);
            tb.ReadOnly = true;
            tb.Text = text;
            mp.Controls.Add(tb);
        }

        // Model Image Read; the blank placeholder of Form3 when it can't be had
        private void imgRead(PictureBox pb, string url)
        {
            WebClient wc = new WebClient();
            wc.Headers.Add("Referer", aSet.referer);
            wc.Headers.Add("User-Agent", aSet.userAgent);
            wc.DownloadDataCompleted += (s, e) =>
            {
                try
                {
                    pb.Image = (Image)new ImageConverter().ConvertFrom(e.Result);
                }
                catch (Exception)
                {
                    pb.Image = (Image)new ComponentResourceManager(typeof(Form3)).GetObject("pictureBox1.Image");
                }
                wc.Dispose();
            };
            wc.DownloadDataAsync(new Uri(url));
        }

        // Model ViewButton Click
        private void view_Click(object sender, EventArgs e)
        {
            ModelPanel mp = (ModelPanel)((Button)sender).Parent;
            viewForm.Show();
            viewForm.FormRenew(mp.modelData, figTables[mp.pos], userContext, aSet);
        }
    }
}
