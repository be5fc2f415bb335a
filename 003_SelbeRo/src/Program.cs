/*
 * Starts the tray application so that each user has only one copy running. It uses WMI to find
 * processes with the same executable file name owned by the current user. If another such process
 * is found, it signals that process's first thread and exits. Otherwise it configures logging
 * events and runs FormMain until that form closes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DrateVex.LPS.Common.Config;

namespace SelbeRo
{
    internal static class Program
    {
        [DllImport("user32.dll")]
        public static extern bool PostThreadMessage(int threadId, int msg, int wParam, int lParam);

        [STAThread]
        [HandleProcessCorruptedStateExceptions]
        static void Main()
        {
            var findProcess =
                FindTheSameProcessOfTheCurrentUser().Where(t => t != new IntPtr(System.Diagnostics.Process.GetCurrentProcess().Id));

            // The current process is filtered out by PID, so any remaining match is another copy
            // run by the same user.
            if (findProcess.Any())
            {
                foreach (var t in findProcess)
                {
                    // Posts WM_SHOW_RUNNING_COPY to the first thread of the running copy. The return
                    // means only the first match is signalled and this copy exits.
                    PostThreadMessage(System.Diagnostics.Process.GetProcessById(t.ToInt32(), ".").Threads[0].Id, FormMain.WM_SHOW_RUNNING_COPY, 0, 0);

                    return;
                }
            }

            try
            {
                // If event setup fails, the error is logged and the application still starts.
                Logger.ConfigureEvents();
            }
            catch (Exception e)
            {
                Logger.GetLogger(typeof (Program)).Error("Error creating event object", e);
            }

            Application.EnableVisualStyles();
            // This must run before any window is created, so it precedes the FormMain
            // construction.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormMain());
        }

        /// <summary>
        /// Поиск одинаковых процессов, находящихся в сессии текущего пользователя
        /// </summary>
        public static List<IntPtr> FindTheSameProcessOfTheCurrentUser()
        {
            string wmiQuery = "SELECT * FROM Win32_Process";
            var searcher = new ManagementObjectSearcher(wmiQuery);
            var programName = Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location);
            var processIds = new List<IntPtr>();

            foreach (ManagementObject obj in searcher.Get())
            {
                // Processes that report no executable path are skipped.
                if (obj["ExecutablePath"] != null)
                {
                    var name = Path.GetFileNameWithoutExtension(obj["ExecutablePath"].ToString());

                    // Only the file name is compared, not the folder, so "C:\a\SelbeRo.exe" and
                    // "D:\b\SelbeRo.exe" both give "SelbeRo" and count as the same program.
                    if (programName != name)
                        continue;

                    // GetOwner fills this array in place: index 0 receives the user name and index
                    // 1 receives the domain.
                    var argList = new[] { string.Empty, string.Empty };
                    obj.InvokeMethod("GetOwner", argList);

                    // Both the user name and the domain must match, so a copy run by another
                    // account on the same machine is ignored.
                    if (argList[0] != Environment.UserName || argList[1] != Environment.UserDomainName)
                        continue;

                    // The WMI Handle property holds the process ID as a string, so it is parsed
                    // and wrapped to match the IntPtr comparison in Main.
                    var pid = new IntPtr(int.Parse(obj["Handle"].ToString()));

                    processIds.Add(pid);
                }
            }

            return processIds;
        }
    }
}
