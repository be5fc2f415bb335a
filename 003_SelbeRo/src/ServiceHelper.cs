/*
 * Launches the service executable that sits beside the running assembly, passing the caller's
 * arguments and asking the shell for elevation. One method waits for the process to end and treats
 * a nonzero exit code as failure, while the other returns as soon as the process starts. Both show
 * failures in an error message box titled with the application title, except Win32 errors with
 * native code 1223, which are ignored silently.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.ComponentModel;
using System.Reflection;
using DrateVex.LPS.Common.Config;
using System.Windows.Forms;

namespace SelbeRo
{
    public static class ServiceHelper
    {
        /// <summary>
        /// Blocks the calling thread until the launched process exits, so a form calling it cannot
        /// repaint until then.
        /// </summary>
        public static void Execute(string param)
        {
            try
            {
                // The path comes from the executing assembly's folder, so the service executable
                // must be deployed in that same directory.
                string path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                path = System.IO.Path.Combine(path, "DrateVex.LPS.Service.exe");

                Process proc = new Process();
                proc.StartInfo.FileName = path;
                proc.StartInfo.Arguments = param;
                // The runas verb only takes effect through the shell, so UseShellExecute must stay
                // true for elevation to be requested.
                proc.StartInfo.UseShellExecute = true;
                proc.StartInfo.Verb = "runas"; // here we set the verb to "runas" for UAC elevation
                proc.Start();

                proc.WaitForExit();
                // Turning a nonzero exit code into an exception sends it to the same message-box
                // handler below; exit code 5, for example, shows "Unable to execute service
                // installation error 5".
                if (proc.ExitCode != 0)
                {
                    throw new Exception("Unable to execute service installation error " + proc.ExitCode.ToString());
                }
                
            }
            catch (Exception ex)
            {
                // Only native code 1223 is suppressed; every other exception, including the
                // exit-code one raised above, is shown to the user.
                if (ex is Win32Exception w32 && w32.NativeErrorCode == 1223)
                {
                }
                else
                {
                    MessageBox.Show(ex.Message, AppInfo.Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Returns right after starting the process, so its exit code is never checked and only
        /// launch failures reach the handler.
        /// </summary>
        public static void ExecuteNoWait(string param)
        {
            try
            {
                string path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                path = System.IO.Path.Combine(path, "DrateVex.LPS.Service.exe");

                Process p = new Process
                {
                    StartInfo =
                    {
                        FileName = path,
                        Arguments = param,
                        UseShellExecute = true,
                        Verb = "runas" // here we set the verb to "runas" for UAC elevation
                    }
                }; 
                
                p.Start();
            }
            catch (Exception ex)
            {
                if (ex is Win32Exception w32 && w32.NativeErrorCode == 1223)
                {
                }
                else
                {
                    MessageBox.Show(ex.Message, AppInfo.Title,MessageBoxButtons.OK,MessageBoxIcon.Error);
                }
            }
        }
    }
}
