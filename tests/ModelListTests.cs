using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ypbrowser.Tests
{
    public class ModelListTests
    {
        [Fact]
        public void ListsTheYearsModelsAndOpensAModelsFigures()
        {
            Form2 f2 = Ui.Models(Ui.Start(), "YBR125", "2005");
            ModelPanel[] models = Ui.Field<Panel>(f2, "panel1").Controls.OfType<ModelPanel>().ToArray();
            Assert.Equal(new[] { "YBR125", "YBR125" }, models.Select(m => m.modelName.Text));
            Assert.Equal(new[] { "5VL1", "5VL1" }, models.Select(m => m.modelCode.Text));
            Assert.Equal(new[] { "ブラック", "レッド" }, models.Select(m => m.modelColour.Text));
            Assert.Equal(new[] { "BK", "RD" }, models.Select(m => m.modelColourType.Text));
            Assert.Equal(new[] { "5VL10", "5VL11" }, models.Select(m => m.modelProductNo.Text));
            Assert.All(models, m => Assert.True(m.modelCode.ReadOnly));
            Ui.Pump(() => models.All(m => m.modelPicture.Image != null));

            Form3 f3 = Ui.Figures(f2, 1);
            Assert.True(f3.Visible);
            Assert.StartsWith("2005 YBR125", f3.Text);
            Assert.Equal(new[] { "1", "2" }, Ui.Field<Panel>(f3, "panel1").Controls.OfType<FigPanel>().Select(p => p.figData.figNo));
        }

        [Fact]
        public void AnotherYearReplacesTheListAndOpensItsOwnFigureTable()
        {
            Form1 f1 = Ui.Start();
            Ui.Models(f1, "YBR125", "2005");
            Form2 f2 = Ui.Models(f1, "YBR125", "2008");
            Assert.Equal("5VL20", Ui.Field<Panel>(f2, "panel1").Controls.OfType<ModelPanel>().Single().modelProductNo.Text);

            Form3 f3 = Ui.Figures(f2, 0);
            Assert.Equal(new[] { "1 シリンダヘッド", "4 フレーム" }, Ui.Field<Panel>(f3, "panel1").Controls.OfType<FigPanel>().Select(p => p.figName.Text));
        }
    }
}
