using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ypbrowser.Tests
{
    public class FigureWindowTests
    {
        readonly Form2 f2 = Ui.Models(Ui.Start(), "YBR125", "2005");
        readonly Form3 f3;

        public FigureWindowTests()
        {
            f3 = Ui.Figures(f2, 0);
        }

        FigPanel[] Figs()
        {
            return Ui.Field<Panel>(f3, "panel1").Controls.OfType<FigPanel>().ToArray();
        }

        string[][] Grid()
        {
            return Ui.Field<DataGridView>(f3, "dataGridView1").Rows.Cast<DataGridViewRow>()
                .Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => c.Value + "").ToArray()).ToArray();
        }

        [Fact]
        public void RenewShowsThumbnailsSelectsTheFirstAndFallsBackToThePlaceholder()
        {
            FigPanel[] figs = Figs();
            Assert.Equal(3, figs.Length);
            Ui.Pump(() => figs.All(f => f.figPicture.Image != null));
            Assert.Equal(Color.LightBlue, figs[0].BackColor);
            Assert.Same(figs[0].figPicture.Image, Ui.Field<PictureBox>(f3, "detailIllust").Image);

            FigDataCollection missing = new FigDataCollection { figNo = "9", figName = "なし", illustNo = "X", illustFileURL = "http://parts.yamaha-motor.co.jp/ypec_b2c/illust/X.gif" };
            f3.FormRenew(Ui.Field<ModelDataCollection>(f3, "modelData"), new List<FigDataCollection> { missing },
                Ui.Field<UserContext>(f3, "userContext"), Ui.Field<accessSet>(f3, "aSet"));
            FigPanel fig = Figs().Single();
            Ui.Pump(() => fig.figPicture.Image != null);
            Assert.Same(Ui.Field<PictureBox>(f3, "pictureBox1").Image, fig.figPicture.Image);
        }

        [Fact]
        public void SelectingAFigureShowsItsIllustrationPartsStockAndPrice()
        {
            Assert.Equal(new[] {
                new[] { "1", "シリンダヘッド組立", "5VL-11101-00", "1", "あり", "18500", "", "" },
                new[] { "2", "ガスケット, シリンダヘッド", "5VL-11181-00", "1", "なし", "1200", "", "" },
                new[] { "3", "ボルト", "90109-08001", "4", "なし", "価格未定", "", "" } }, Grid());

            FigPanel[] figs = Figs();
            Ui.Click(figs[1].figName);
            Assert.Equal(Color.LightBlue, figs[1].BackColor);
            Assert.Equal(Control.DefaultBackColor, figs[0].BackColor);
            Assert.Equal(new[] {
                new[] { "1", "クランクシャフト組立", "5VL-14100-00", "1", "なし", "なし/終了", "", "" },
                new[] { "2", "ピストン (STD)", "5VL-11631-00", "1", "なし", "不明", "", "O/S 0.25mm あり" } }, Grid());

            Ui.Pump(() => figs[2].figPicture.Image != null);
            Ui.Click(figs[2].figPicture);
            Assert.Same(figs[2].figPicture.Image, Ui.Field<PictureBox>(f3, "detailIllust").Image);
            Assert.Empty(Grid());
        }

        // A figure window just opened, before its first thumbnail arrives and selects figure 0.
        static Form3 Unselected()
        {
            Form2 models = Ui.Models(Ui.Start(), "YBR125", "2005");
            Ui.Field<Panel>(models, "panel1").Controls.OfType<ModelPanel>().First().viewButtons.PerformClick();
            return Ui.Field<Form3>(models, "viewForm");
        }

        static void Save(Form3 form, string file)
        {
            SaveFileDialog dialog = Ui.Field<SaveFileDialog>(form, "saveFileDialog1");
            dialog.FileName = file;
            typeof(FileDialog).GetMethod("OnFileOk", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(dialog, new object[] { new CancelEventArgs() });
        }

        [Fact]
        public void MenuCopiesTheIllustrationAndSavesItByExtension()
        {
            Form3 empty = Unselected();
            Clipboard.SetText("-");
            Ui.Field<PictureBox>(empty, "detailIllust").ContextMenuStrip.Items["copyToClipboard"].PerformClick();
            Assert.False(Clipboard.ContainsImage());
            ContextMenuStrip menu = Ui.Field<PictureBox>(f3, "detailIllust").ContextMenuStrip;
            menu.Items["copyToClipboard"].PerformClick();
            Assert.True(Clipboard.ContainsImage());

            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            foreach (string ext in new[] { ".gif", ".jpg", ".png", ".bmp" })
            {
                Save(f3, Path.Combine(dir, "illust" + ext));
            }
            Save(empty, Path.Combine(dir, "empty.png"));
            Assert.Equal(new byte[] { 0x47, 0x49, 0x46 }, File.ReadAllBytes(Path.Combine(dir, "illust.gif")).Take(3));
            Assert.Equal(new byte[] { 0xFF, 0xD8, 0xFF }, File.ReadAllBytes(Path.Combine(dir, "illust.jpg")).Take(3));
            Assert.Equal(new byte[] { 0x89, 0x50, 0x4E }, File.ReadAllBytes(Path.Combine(dir, "illust.png")).Take(3));
            Assert.False(File.Exists(Path.Combine(dir, "illust.bmp")));
            Assert.False(File.Exists(Path.Combine(dir, "empty.png")));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ClickOnTheIllustrationOpensItEnlarged()
        {
            int enlarged = Application.OpenForms.OfType<Form4>().Count();
            Ui.Click(Ui.Field<PictureBox>(Unselected(), "detailIllust"));
            Assert.Equal(enlarged, Application.OpenForms.OfType<Form4>().Count());

            Ui.Click(Ui.Field<PictureBox>(f3, "detailIllust"));
            Form4 f4 = Application.OpenForms.OfType<Form4>().Last();
            Assert.Equal("5VL1-010-01", f4.Text);
            Assert.Equal(new Size(300, 400), Ui.Field<PictureBox>(f4, "pictureBox1").Image.Size);
            f4.Close();
        }

        [Fact]
        public void ResizeRelaysAndCloseHidesUntilRenewed()
        {
            f3.Width = 960;
            Assert.Equal(308, Ui.Field<PictureBox>(f3, "detailIllust").Width);
            DataGridView grid = Ui.Field<DataGridView>(f3, "dataGridView1");
            Assert.Equal(new[] { 324, 610 }, new[] { grid.Left, grid.Width });
            Assert.Equal(DataGridViewAutoSizeColumnsMode.Fill, grid.AutoSizeColumnsMode);
            f3.Width = 800;
            Assert.Equal(DataGridViewAutoSizeColumnsMode.None, grid.AutoSizeColumnsMode);

            f3.Close();
            Assert.False(f3.Visible);
            Assert.Same(f3, Ui.Figures(f2, 1));
            Assert.True(f3.Visible);
            Assert.Equal(2, Figs().Length);
        }
    }
}
