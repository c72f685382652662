using System;
using System.Windows.Forms;

namespace View
{
    static class Program
    {
        /// <summary>
        /// Starts the tray main window. When the first-start Settings dialog is cancelled, ExMain
        /// disposes itself and the program ends.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            ExMain main = new ExMain();
            if (!main.IsDisposed)
                Application.Run(main);
        }
    }
}
