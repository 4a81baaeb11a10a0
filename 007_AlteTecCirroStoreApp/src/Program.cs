using System;
using System.Windows.Forms;

namespace AlteTec.CirroStore.App
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // The pages read logs\ and the log files by relative path, so this must run first.
            System.IO.Directory.SetCurrentDirectory(Application.StartupPath);

            // The pages call the service from the UI thread. Under Mono the HTTP client behind
            // those calls can continue on the thread's SynchronizationContext, so with the WinForms
            // one installed a call could wait forever for the thread it blocks; nothing here uses it.
            WindowsFormsSynchronizationContext.AutoInstall = false;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new DesignerGUI());
        }
    }
}
