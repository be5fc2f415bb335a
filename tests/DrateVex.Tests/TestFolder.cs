/*
 * Gives each test a new, empty settings folder under the temp folder, and deletes that folder with
 * all its contents when the test is disposed.
 */
using System;
using System.IO;
using DrateVex.LPS.Common.Config;

namespace DrateVex.Tests
{
    /// <summary>
    /// Points AppSettings.SettingsFolder at a new folder of the test's own.
    /// </summary>
    public abstract class TestFolder : IDisposable
    {
        /// <summary>
        /// The trailing separator matches the default SettingsFolder, which also ends in one.
        /// </summary>
        protected readonly string Folder = Path.Combine(Path.GetTempPath(), "DrateVex.Tests", Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        protected TestFolder()
        {
            Directory.CreateDirectory(Folder);
            AppSettings.SettingsFolder = Folder;
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }
    }
}
