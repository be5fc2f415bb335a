using System;
using System.IO;

namespace DrateVex.LPS.Common.Config
{
    public static class AppSettings
    {
        /// <summary>
        /// The machine-wide folder, ending in a separator, that the service and the configuration
        /// program share for the settings and each template's sample data.
        /// </summary>
        public static string SettingsFolder { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "DrateVex", "LPS") + Path.DirectorySeparatorChar;
    }
}
