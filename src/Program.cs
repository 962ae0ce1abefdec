/*
 * Entry point that configures Windows Forms rendering and runs Form1 as the main window.
 */
using System;
using System.Windows.Forms;

namespace ypbrowser
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // Must precede creating any window.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
