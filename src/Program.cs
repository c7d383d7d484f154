/*
 * Runs the main form only under an Administrator account, and otherwise relaunches itself with the
 * "runas" verb. A marker file under c:\scantransferhost\www\server carries the hand-off: the
 * unelevated copy writes it before relaunching. The elevated copy accepts a second running
 * "scantransfer" process only while that marker exists, and deletes it once the form closes.
 * Without elevation, a second instance shows a message and exits.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;

namespace WindowsFormsApplication1
{
    static class Program
    {
        [DllImport("user32.dll")]
        private static extern bool SetProcessDPIAware();
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            WindowsIdentity identity = WindowsIdentity.GetCurrent();
            Application.EnableVisualStyles();
            if (new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator))
            {


                // The count includes this process when its name is scantransfer, so more than one
                // means another copy is running, such as the unelevated launcher that started this
                // one.
                if (Process.GetProcessesByName("scantransfer").Length > 1)
                {
                    // The marker shows that the other process is the launcher, not an independent
                    // instance.
                    if (System.IO.File.Exists("c:\\scantransferhost\\www\\server\\noadmin.dat"))
                    {
                        Application.EnableVisualStyles();
                        Application.SetCompatibleTextRenderingDefault(false);
                        Application.Run(new Form1());
                        try
                        {
                            // The marker is removed only after Run returns, so a later elevated
                            // start with another copy running is refused again.
                            System.IO.File.Delete("c:\\scantransferhost\\www\\server\\noadmin.dat");
                        }
                        catch { }
                    }
                    else
                    {
                        MessageBox.Show("The program has been started.");
                        System.Environment.Exit(0);
                        return;
                    }
                }

                else
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    Application.Run(new Form1());
                    return;
                }


                   
            }
            else
            {
                if (Process.GetProcessesByName("scantransfer").Length > 1)
                {
                    MessageBox.Show("The program has been started.");
                    System.Environment.Exit(0);
                }

                // The marker is written only if its directory exists. Without it, the elevated
                // copy refuses to start while this launcher is still running.
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.FileName = Application.ExecutablePath;
                if (System.IO.Directory.Exists("c:\\scantransferhost\\www\\server"))
                { System.IO.File.WriteAllText("c:\\scantransferhost\\www\\server\\noadmin.dat", "示例用户", Encoding.UTF8); }

                startInfo.Verb = "runas";   //indicates to elevate privileges
                try
                {
                    Process.Start(startInfo);
                }
                catch (System.ComponentModel.Win32Exception)
                {
                    // The prompt was declined or the start failed: no elevated copy will delete the marker.
                    try { System.IO.File.Delete("c:\\scantransferhost\\www\\server\\noadmin.dat"); }
                    catch { }
                }
                // This unelevated copy never shows the form and ends after the relaunch attempt.
                Application.Exit();
                return;
            }
        }
    }
}
