// A plain stand-in for ManagedInstallerClass, compiled into DrateVex.LPS.Service.exe in place of
// Mono's, which throws NotImplementedException. It runs the [RunInstaller(true)] installers of the
// assembly named last, with the "/name=value" arguments as their context, and records or ("/u")
// removes each ServiceInstaller's service in the table of the ServiceController stand-in.
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;

namespace System.Configuration.Install
{
    public static class ManagedInstallerClass
    {
        public static void InstallHelper(string[] args)
        {
            var exe = args.Last();
            bool uninstall = args.Contains("/u");
            // Mono's InstallContext keeps the '/' in the parameter's name, and its Installer.Install
            // does nothing, so the names are trimmed here and BeforeInstall is raised here.
            var context = new InstallContext(null, args.Where(a => a != "/u" && a != exe).Select(a => a.TrimStart('/')).ToArray());
            var table = ServiceController.ReadTable();
            var installers = Assembly.LoadFrom(exe).GetTypes()
                .Where(t => typeof(Installer).IsAssignableFrom(t) && t.GetCustomAttributes(typeof(RunInstallerAttribute), false).Cast<RunInstallerAttribute>().Any(a => a.RunInstaller))
                .Select(t => (Installer)Activator.CreateInstance(t));
            foreach (var installer in installers)
            {
                installer.Context = context;
                var services = installer.Installers.OfType<ServiceInstaller>().ToList();
                foreach (var service in services)
                {
                    bool exists = table.Any(r => r[0] == service.ServiceName);
                    if (uninstall && !exists)
                        throw new InvalidOperationException("The specified service does not exist as an installed service.", new Win32Exception(1060));
                    if (!uninstall && exists)
                        throw new InvalidOperationException("The specified service already exists.", new Win32Exception(1073));
                }
                if (uninstall)
                {
                    table.RemoveAll(r => services.Any(s => s.ServiceName == r[0]));
                    continue;
                }
                typeof(Installer).GetMethod("OnBeforeInstall", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(installer, new object[] { new Hashtable() });
                var account = installer.Installers.OfType<ServiceProcessInstaller>().FirstOrDefault();
                var accountName = account == null ? "" : account.Account == ServiceAccount.User ? account.Username : account.Account.ToString();
                table.AddRange(services.Select(s => new[] { s.ServiceName, s.DisplayName, accountName, exe }));
            }
            ServiceController.WriteTable(table);
        }
    }
}
