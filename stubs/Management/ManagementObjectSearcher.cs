// A plain stand-in for WMI's process query, compiled into SelbeRo.exe in place of System.Management,
// which Mono does not implement. "SELECT * FROM Win32_Process" lists this machine's processes from
// /proc: Handle is the pid, ExecutablePath the program (for a Mono process, the .exe that it runs),
// and GetOwner gives the owner's user name and, as its domain, the machine's name.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.Management
{
    public class ManagementObjectSearcher
    {
        private readonly string queryString;

        public ManagementObjectSearcher(string queryString)
        {
            this.queryString = queryString;
        }

        public ManagementObject[] Get()
        {
            if (!string.Equals(queryString.Trim(), "SELECT * FROM Win32_Process", StringComparison.OrdinalIgnoreCase))
                throw new NotSupportedException("Only SELECT * FROM Win32_Process is served here.");
            var processes = new List<ManagementObject>();
            foreach (var pid in Directory.GetDirectories("/proc").Select(Path.GetFileName).Where(n => n.All(char.IsDigit)))
            {
                try
                {
                    processes.Add(new ManagementObject(pid));
                }
                catch (IOException)
                {
                    // The process ended while it was read.
                }
            }
            return processes.ToArray();
        }
    }

    public class ManagementObject
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        private readonly string uid;

        internal ManagementObject(string pid)
        {
            var args = File.ReadAllText("/proc/" + pid + "/cmdline").Split(new[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
            uid = File.ReadAllLines("/proc/" + pid + "/status").First(l => l.StartsWith("Uid:")).Split('\t')[1];
            properties["Handle"] = pid;
            if (args.Length > 0)
                properties["ExecutablePath"] = Path.GetFileName(args[0]).StartsWith("mono")
                    ? args.FirstOrDefault(a => a.EndsWith(".exe", StringComparison.OrdinalIgnoreCase)) ?? args[0]
                    : args[0];
        }

        public object this[string propertyName]
        {
            get
            {
                object value;
                return properties.TryGetValue(propertyName, out value) ? value : null;
            }
        }

        /// <summary>
        /// GetOwner: args[0] becomes the owner's user name, args[1] the machine's name.
        /// </summary>
        public object InvokeMethod(string methodName, object[] args)
        {
            if (methodName != "GetOwner")
                throw new NotSupportedException("Only GetOwner is served here.");
            var user = File.ReadAllLines("/etc/passwd").Select(l => l.Split(':')).FirstOrDefault(f => f.Length > 2 && f[2] == uid);
            args[0] = user == null ? uid : user[0];
            args[1] = Environment.MachineName;
            return 0;
        }
    }
}
