/*
 * Checks Form1's selection flow through the Ui helpers: the variant list, the years that follow
 * each variant, a button click with no year chosen, then Form2 opened for one variant and year.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ypbrowser.Tests
{
    public class StartTests
    {
        [Fact]
        public void ListsVariantsThenYearsAndOpensTheYearsModels()
        {
            Form1 f1 = Ui.Start();
            ComboBox variants = Ui.Field<ComboBox>(f1, "comboBox1");
            ComboBox years = Ui.Field<ComboBox>(f1, "comboBox2");
            Form2 f2 = Ui.Field<Form2>(f1, "selectForm");
            Assert.Equal(new[] { "YBR125", "YBR125G", "YBR125SP", "YBR125K", "YBR125KG", "YB125SP", "G35B", "YBR125EU" }, variants.Items.Cast<string>());

            variants.SelectedItem = "YBR125";
            Assert.Equal(new[] { "2005", "2008" }, years.Items.Cast<string>());
            // The test chooses only a variant here, and the click must leave Form2 hidden.
            Ui.Field<Button>(f1, "button1").PerformClick();
            Assert.False(f2.Visible);

            variants.SelectedItem = "YBR125G";
            Assert.Equal(new[] { "2010" }, years.Items.Cast<string>());

            // Form2 is the same instance Form1 held before any click.
            Assert.Same(f2, Ui.Models(f1, "YBR125", "2008"));
            Assert.True(f2.Visible);
            Assert.Equal("5VL20", Ui.Field<Panel>(f2, "panel1").Controls.OfType<ModelPanel>().Single().modelProductNo.Text);
        }
    }
}
