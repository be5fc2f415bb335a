/*
 * Tests of the service installer. One test calls the installer's protected OnBeforeInstall with
 * user and password arguments and checks the service name and account it sets. The other writes
 * the services table with PrintingService already listed, holds that file open read-only, and
 * expects Program.InstallService to end in an IOException.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;
using DrateVex.LPS;
using SelbeRo;
using Xunit;

namespace DrateVex.Tests
{
    public class ServiceInstallerTests
    {
        [Fact]
        public void InstallsPrintingServiceUnderTheAccountPassedIn()
        {
            // InstallContext splits each "key=value" argument into its Parameters, which is where
            // the installer is expected to find user and password.
            var installer = new DrateVex_LPS_ServiceInstaller { Context = new InstallContext(null, new[] { "user=labels", "password=secret" }) };
            typeof(Installer).GetMethod("OnBeforeInstall", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(installer, new object[] { new Hashtable() });
            Assert.Equal(PrintingService.Name, installer.Installers.OfType<ServiceInstaller>().Single().ServiceName);
            var account = installer.Installers.OfType<ServiceProcessInstaller>().Single();
            Assert.Equal(new[] { "labels", "secret" }, new[] { account.Username, account.Password });
        }

        [Fact]
        public void InstallOverAnExistingServiceEndsWithTheErrorOfAFailedUninstall()
        {
            var table = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ServiceControlStandIn", "services.txt");
            // The previous table is kept so the finally block can restore it; null means no file
            // existed, and the file is then deleted.
            var saved = File.Exists(table) ? File.ReadAllText(table) : null;
            Directory.CreateDirectory(Path.GetDirectoryName(table));
            // Four tab-separated fields follow ServiceController's layout: name, display name, an
            // empty account and the executable path.
            File.WriteAllText(table, PrintingService.Name + "\tDrateVex Label Printing Service\t\t" + typeof(PrintingService).Assembly.Location + "\n");
            try
            {
                // While the table is held open for reading, the uninstall cannot write it.
                using (new FileStream(table, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    var install = typeof(PrintingService).Assembly.GetType("DrateVex.LPS.Program").GetMethod("InstallService", BindingFlags.Static | BindingFlags.NonPublic);
                    // Reflection wraps what InstallService throws in a TargetInvocationException,
                    // so the IOException is checked as its inner exception.
                    var error = Assert.Throws<TargetInvocationException>(() => install.Invoke(null, new object[] { new ServiceBase[] { new PrintingService() }, false, "", "" }));
                    Assert.IsType<IOException>(error.InnerException);
                }
            }
            finally
            {
                if (saved == null)
                    File.Delete(table);
                else
                    File.WriteAllText(table, saved);
            }
        }
    }
}
