#region

using System;

#endregion

namespace DrateVex.LPS.Common.Service
{
    /// <summary>
    /// Implemented by all services or applications.  It allows the multipler
    /// service host like Windows Forms apps, Command prompt application, 
    /// Powershell to host this service.
    /// </summary>
    public interface IHost
    {
        /// <summary>
        /// Hosts raise this when stopping so the service can end its own work.
        /// </summary>
        event Action<object, EventArgs> OnStopping;
    }
}
