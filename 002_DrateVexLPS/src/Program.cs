/*
 * Hosts one Windows service and lets the same executable manage it from the command line. Main
 * first hands the arguments to HandleStart, which installs, uninstalls, starts or stops the
 * service through the installer helper and ServiceController; if any command matched or one threw,
 * the process ends there. Otherwise, with an "interactive" argument in a user session, the
 * service's protected OnStart and OnStop are called through reflection around a console Enter key,
 * and the installed service is then started through the service manager. Without that argument,
 * control goes to ServiceBase.Run for the service control manager.
 */
using System;
using System.ComponentModel;
using System.Configuration.Install;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using DrateVex.LPS.Common.Config;

namespace DrateVex.LPS
{
    internal static class Program
    {
        [STAThread]
        static void Main()
        {
            var ServicesToRun = new ServiceBase[]
            {
                new PrintingService()                
            };

            // A true result means a management command ran or failed, so the process must not go
            // on to host the service.
            if (HandleStart(ServicesToRun))
                return;
            // Both conditions must hold, so a console launch without "interactive" still goes to
            // ServiceBase.Run.
            if (Environment.UserInteractive && Environment.GetCommandLineArgs().Contains("interactive", StringComparer.OrdinalIgnoreCase))
            {
                Logger.EventLogInfo("Initialising service [UserInteractive]...", 1);
                try { RunInteractiveServices(ServicesToRun); }
                catch (Exception ex) { Logger.EventLogInfo(string.Format("Error while running the service interactively. {0}", ex.Message), 1); }
            }
            else
                ServiceBase.Run(ServicesToRun);
        }
        [STAThread]
        static void RunInteractiveServices(ServiceBase[] servicesToRun)
        {
            Console.WriteLine();
            Console.WriteLine("Start the services in interactive mode.");
            // The installed service is stopped first so it does not run alongside the in-process
            // copy; if it is not installed, ServiceController throws and Main's catch logs the
            // message.
            StopServices(servicesToRun);
            Console.WriteLine("Initialising service.");

            // boot up services
            var InvokeOnStart = typeof(ServiceBase).GetMethod("OnStart", BindingFlags.Instance | BindingFlags.NonPublic);
            // OnStart is protected, so it is reached through reflection, and each service gets an
            // empty argument array as if started with no parameters.
            foreach (var service in servicesToRun)
            {
                Console.Write("Starting {0} ... ", service.ServiceName);
                InvokeOnStart.Invoke(service, new object[] { new string[] { } });
                Console.WriteLine("Started");
            }

            // on keyboard enter, shutdown services
            Console.WriteLine();
            Console.WriteLine("Press the Enter key to stop interactive mode and restart service...");
            // The calling thread blocks here, so OnStop is reached only after Enter is pressed.
            Console.ReadLine();
            Console.WriteLine();

            var InvokeOnStop = typeof(ServiceBase).GetMethod("OnStop", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (var service in servicesToRun)
            {
                Console.Write("Stopping {0} ... ", service.ServiceName);
                // OnStop takes no parameters, so null is passed as the argument list.
                InvokeOnStop.Invoke(service, null);
                Console.WriteLine("Stopped");
            }

            Console.WriteLine();
            Console.WriteLine("Restarting service in normal mode...");

            // The installed service is started again through the service manager, and the 3000 ms
            // sleep delays the return to Main, which then exits.
            StartServices(servicesToRun);
            Thread.Sleep(3000);
        }
        [STAThread]
        static bool HandleStart(ServiceBase[] ServicesToRun)
        {
            bool handled = false;
            try
            {
                // A failure to configure events is logged and does not stop command handling.
                try { Logger.ConfigureEvents(); } catch (Exception ex) { Logger.GetLogger(typeof(Program)).Error("Error creating event object", ex); }
                // The first element is the executable path, which matches no command; every
                // argument is checked, so "stop uninstall" stops and then uninstalls.
                foreach (var cmd in Environment.GetCommandLineArgs())
                {
                    var t = cmd.Trim().ToLower();
                    if (t == "install")
                    {
                        InstallService(ServicesToRun);
                        handled = true;
                    }
                    // This counts as handled even when the service already exists and nothing is
                    // installed.
                    if (t == "install_if_none")
                    {
                        if (!ServiceExists(ServicesToRun))
                        {
                            InstallService(ServicesToRun);
                        }
                        handled = true;
                    }
                    if (t == "uninstall")
                    {
                        UninstallService(ServicesToRun);
                        handled = true;
                    }
                    if (t == "start")
                    {
                        StartServices(ServicesToRun);
                        handled = true;
                    }
                    if (t == "stop")
                    {
                        StopServices(ServicesToRun);
                        handled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.Write("Error: " + ex.Message);
                Logger.GetLogger(typeof(Program)).Error(ex);
                Logger.EventLogError("Error: " + ex.Message);
                // Any exception also marks the call handled, so a failed command never falls
                // through to hosting the service.
                handled = true;
            }

            return handled;
        }
        private static bool ServiceExists(ServiceBase[] servicesToRun)
        {
            // Only the first entry's name is looked up among the services on the local machine
            // (".").
            return ServiceController.GetServices(".").FirstOrDefault(s => servicesToRun[0].ServiceName == s.ServiceName) != null;
        }
        /// <summary>
        /// If the dialog is cancelled, the method returns without installing anything.
        /// </summary>
        private static void InstallService(ServiceBase[] ServicesToRun, bool showDialog = true, string userName = "", string password = "")
        {
            Console.Write("Installing service...");
            Logger.EventLogInfo("Installing service...", 1);
            if (showDialog)
            {
                using (var frm = new CredentialsForm())
                {
                    frm.SetUsernamePassword(userName, password);
                    if (frm.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }
                    userName = frm.UserName;
                    password = frm.Password;
                }
            }

            try
            {
                // The installer receives the account as /user= and /password= options, followed by
                // this assembly's path; with the dialog skipped, the passed values are used as
                // they are.
                ManagedInstallerClass.InstallHelper(new string[] { "/user="+userName, "/password="+password, Assembly.GetExecutingAssembly().Location });
            }
            catch (InvalidOperationException iox)
            {
                Logger.GetLogger(typeof(Program)).Error(iox);
                if (iox.InnerException is Win32Exception w32)
                {
                    // On native error 1073 the existing service is stopped, with a failure ignored,
                    // and uninstalled, and then installed again with the credentials already entered
                    // and no dialog. A failed uninstall ends the install with its error.
                    if (w32.NativeErrorCode == 1073)
                    {
                        try { StopServices(ServicesToRun); } catch { }
                        UninstallService(ServicesToRun);
                        InstallService(ServicesToRun, false, userName, password);
                    }
                    else
                    {
                        // Other Win32 errors show the native code in the caption and then restart
                        // the install, which shows the dialog again with empty fields; this
                        // repeats until an install succeeds or the dialog is cancelled.
                        MessageBox.Show(w32.Message, AppInfo.Title + " (" + w32.NativeErrorCode + ")", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        InstallService(ServicesToRun);
                    }
                }
                else
                {
                    MessageBox.Show(iox.Message, AppInfo.Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    InstallService(ServicesToRun);
                }
            }
            catch (Exception ex)
            {
                Logger.GetLogger(typeof(Program)).Error(ex);
                // Failures other than InvalidOperationException are shown once and not retried.
                MessageBox.Show(ex.Message, AppInfo.Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private static void StartServices(ServiceBase[] ServicesToRun)
        {
            Console.Write("Starting service...");
            Logger.EventLogInfo("Starting service...", 1);
            foreach (var service in ServicesToRun)
            {
                using (var controller = new ServiceController(service.ServiceName))
                {
                    controller.Start();
                    // If the service is not Running within 10 seconds, WaitForStatus throws, and
                    // HandleStart catches and logs it.
                    controller.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(10));
                }
            }
        }
        private static void UninstallService(ServiceBase[] ServicesToRun)
        {
            Console.Write("Uninstalling service...");
            Logger.EventLogInfo("Uninstalling service...", 1);
            ManagedInstallerClass.InstallHelper(new string[] { "/u", Assembly.GetExecutingAssembly().Location });
        }
        private static void StopServices(ServiceBase[] ServicesToRun)
        {
            Console.Write("Stopping service...");
            Logger.EventLogInfo("Stopping service...", 1);
            foreach (var service in ServicesToRun)
            {
                using (var controller = new ServiceController(service.ServiceName))
                {
                    // A service that cannot accept a stop request is not sent Stop, yet the wait
                    // still requires Stopped within 10 seconds or it throws.
                    if (controller.CanStop)
                    {
                        controller.Stop();
                    }
                    controller.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(10));
                }
            }
        }
    }
}
