/*
 * Registers a Windows service that runs automatically under a user account. The account's name and
 * password are read from the install context's "user" and "password" parameters just before
 * installation begins.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;
using DrateVex.LPS;

namespace SelbeRo
{
    [RunInstaller(true)]
    public class DrateVex_LPS_ServiceInstaller : Installer
    {
        public DrateVex_LPS_ServiceInstaller()
        {
            var serviceProcessInstaller = new ServiceProcessInstaller
            {
                Account = ServiceAccount.User,
            };

            // The account that InstallHelper passes as /user= and /password=.
            BeforeInstall += (sender, e) =>
            {
                // Credentials are read here, at install time, because the command-line parameters
                // are only in Context once installation has started.
                serviceProcessInstaller.Username = GetContextParameter("user");
                serviceProcessInstaller.Password = GetContextParameter("password");
            };

            // The serviceInstaller field initializer has already run before this constructor body,
            // so the field is set when it is added.
            Installers.Add(serviceInstaller);
            Installers.Add(serviceProcessInstaller);
        }
        
        private readonly ServiceInstaller serviceInstaller = new ServiceInstaller()
        {
            StartType = ServiceStartMode.Automatic,
            ServiceName = PrintingService.Name,
            DisplayName = "DrateVex Label Printing Service",
            Description = "Prints labels for callers of IPrint."
        };

        #region Misc

        /// <summary>
        /// Returns the named install parameter as text, or an empty string if the lookup throws,
        /// for example when the key is missing.
        /// </summary>
        public string GetContextParameter(string key)
        {
            try
            {
                return Context.Parameters[key].ToString();
            }
            catch
            {
                return "";
            }
        }

        #endregion
    }
}
