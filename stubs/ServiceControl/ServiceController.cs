// A plain stand-in for the Windows service control manager's ServiceController, compiled into
// DrateVex.LPS.Service.exe in place of Mono's, which throws NotImplementedException. The installed
// services are a table on disk, ServicesFile, one a line: name, display name, account and
// executable, tab-separated. Start runs the executable under mono-service with a lock file that
// holds its pid; Stop sends SIGTERM to that pid, and mono-service then calls OnStop.
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace System.ServiceProcess
{
    public class ServiceController : Component
    {
        internal static readonly string Folder =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ServiceControlStandIn");

        internal static readonly string ServicesFile = Path.Combine(Folder, "services.txt");

        public ServiceController(string name)
        {
            ServiceName = name;
        }

        public string ServiceName { get; private set; }

        public bool CanStop => Status == ServiceControllerStatus.Running;

        private string LockFile => Path.Combine(Folder, ServiceName + ".lock");

        private ServiceControllerStatus Status => Record != null && Pid != 0 ? ServiceControllerStatus.Running : ServiceControllerStatus.Stopped;

        /// <summary>
        /// The pid in the lock file while that process lives, else 0.
        /// </summary>
        private int Pid
        {
            get
            {
                int pid;
                return File.Exists(LockFile) && int.TryParse(File.ReadAllText(LockFile).Trim(), out pid) && Directory.Exists("/proc/" + pid) ? pid : 0;
            }
        }

        private string[] Record
        {
            get
            {
                var record = ReadTable().FirstOrDefault(s => s[0] == ServiceName);
                if (record == null)
                    throw new InvalidOperationException("Service " + ServiceName + " was not found on computer '.'.", new Win32Exception(1060));
                return record;
            }
        }

        public static ServiceController[] GetServices(string machineName)
        {
            return ReadTable().Select(s => new ServiceController(s[0])).ToArray();
        }

        public void Start()
        {
            var exe = Record[3];
            if (Pid != 0)
                throw new InvalidOperationException("An instance of the service is already running.", new Win32Exception(1056));
            // mono-service refuses to start while an old lock file is left behind.
            File.Delete(LockFile);
            Process.Start(new ProcessStartInfo("mono-service",
                "-l:\"" + LockFile + "\" -d:\"" + Path.GetDirectoryName(exe) + "\" \"" + exe + "\"") { UseShellExecute = false }).WaitForExit();
        }

        public void Stop()
        {
            var pid = Pid;
            if (Record == null || pid == 0)
                throw new InvalidOperationException("The service has not been started.", new Win32Exception(1062));
            Process.Start("kill", "-TERM " + pid).WaitForExit();
        }

        public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
        {
            var end = DateTime.Now + timeout;
            while (Status != desiredStatus)
            {
                if (DateTime.Now > end)
                    throw new System.ServiceProcess.TimeoutException("Time out has expired and the operation has not been completed.");
                Thread.Sleep(200);
            }
        }

        internal static List<string[]> ReadTable()
        {
            return File.Exists(ServicesFile)
                ? File.ReadAllLines(ServicesFile).Where(l => l != "").Select(l => l.Split('\t')).ToList()
                : new List<string[]>();
        }

        internal static void WriteTable(List<string[]> table)
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllLines(ServicesFile, table.Select(s => string.Join("\t", s)));
        }
    }
}
