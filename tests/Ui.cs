using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CatalogService;
using ypbrowser;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ypbrowser.Tests
{
    // The program's windows against the replacement service, reached as through http_proxy.
    static class Ui
    {
        static Ui()
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            CatalogServer.Start(port);
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
        }

        // A started Form1, as Program.Main runs it; downloads complete on this thread's message loop.
        public static Form1 Start()
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            Form1 f1 = new Form1();
            f1.Show();
            return f1;
        }

        public static void Pump(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < 10000)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(done());
        }

        // A form's control or state, by its field name.
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public static void Click(Control control)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
        }

        // Form1: variant, year, then the model list.
        public static Form2 Models(Form1 f1, string variant, string year)
        {
            Field<ComboBox>(f1, "comboBox1").SelectedItem = variant;
            Field<ComboBox>(f1, "comboBox2").SelectedItem = year;
            Field<Button>(f1, "button1").PerformClick();
            return Field<Form2>(f1, "selectForm");
        }

        // Form2: a model's view button, then its figures with the first one selected.
        public static Form3 Figures(Form2 f2, int panel)
        {
            Field<Panel>(f2, "panel1").Controls.OfType<ModelPanel>().ElementAt(panel).viewButtons.PerformClick();
            Form3 f3 = Field<Form3>(f2, "viewForm");
            Pump(() => Field<DataGridView>(f3, "dataGridView1").Rows.Count > 0);
            return f3;
        }
    }
}
