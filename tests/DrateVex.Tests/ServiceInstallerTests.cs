using System.Collections;
using System.Configuration.Install;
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
            var installer = new DrateVex_LPS_ServiceInstaller { Context = new InstallContext(null, new[] { "user=labels", "password=secret" }) };
            typeof(Installer).GetMethod("OnBeforeInstall", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(installer, new object[] { new Hashtable() });
            Assert.Equal(PrintingService.Name, installer.Installers.OfType<ServiceInstaller>().Single().ServiceName);
            var account = installer.Installers.OfType<ServiceProcessInstaller>().Single();
            Assert.Equal(new[] { "labels", "secret" }, new[] { account.Username, account.Password });
        }
    }
}
