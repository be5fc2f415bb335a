/*
 * Runs as the service DrateVexLPS. OnStart opens a WCF host for PrintService on the configured
 * endpoints and logs their addresses as event 1. OnStop raises OnStopping before closing the host.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceProcess;
using DrateVex.LPS.Common.Config;
using DrateVex.LPS.Common.Service;

namespace DrateVex.LPS
{
    /// <summary>
    /// The Windows service: hosts PrintService on the endpoint of the App.config while it runs.
    /// </summary>
    public class PrintingService : ServiceBase, IHost
    {
        public const string Name = "DrateVexLPS";

        private ServiceHost host;

        public PrintingService()
        {
            ServiceName = Name;
        }

        public event Action<object, EventArgs> OnStopping;

        protected override void OnStart(string[] args)
        {
            host = new ServiceHost(typeof(PrintService));
            host.Open();
            Logger.EventLogInfo("Listening on " + string.Join(", ", host.Description.Endpoints.Select(e => e.Address)), 1);
        }

        protected override void OnStop()
        {
            if (OnStopping != null)
                OnStopping(this, EventArgs.Empty);
            // host is null when OnStart never ran, and it is cleared afterwards so that a second
            // OnStop skips the close.
            if (host != null)
                host.Close();
            host = null;
        }
    }
}
