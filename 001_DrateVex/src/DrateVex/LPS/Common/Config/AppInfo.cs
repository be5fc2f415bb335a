using System;
using System.IO;
using System.Reflection;

namespace DrateVex.LPS.Common.Config
{
    /// <summary>
    /// Reads identity text from the entry assembly (the running executable), so a library calling
    /// these gets the host program's values rather than its own.
    /// </summary>
    public static class AppInfo
    {

        /// <summary>
        /// Returns "No Title" when there is no entry assembly, which happens when called from
        /// unmanaged code.
        /// </summary>
        public static string Title {
            get {
                Assembly entryAssembly = Assembly.GetEntryAssembly();
                if (entryAssembly == null)
                    return "No Title";
                object[] attributes = entryAssembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                if (attributes.Length > 0)
                {
                    AssemblyTitleAttribute titleAttribute = (AssemblyTitleAttribute)attributes[0];
                    // An empty title attribute counts as absent, so the executable's file name is
                    // used instead.
                    if (titleAttribute.Title != "")
                        return titleAttribute.Title;
                }
                return Path.GetFileNameWithoutExtension(entryAssembly.CodeBase);
            }
        }

        public static string Version {
            get {
                return Assembly.GetEntryAssembly().GetName().Version.ToString();
            }
        }

        public static string Description {
            get {
                Assembly entryAssembly = Assembly.GetEntryAssembly();
                if (entryAssembly == null)
                    return "";
                // Get all Description attributes on this assembly
                object[] attributes =  entryAssembly.GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                // If there aren't any Description attributes, return an empty string
                if (attributes.Length == 0)
                    return "";
                // If there is a Description attribute, return its value
                return ((AssemblyDescriptionAttribute)attributes[0]).Description;
            }
        }

        public static string Product {
            get {
                Assembly entryAssembly = Assembly.GetEntryAssembly();
                if (entryAssembly == null)
                    return "No product name";
                // Get all Product attributes on this assembly
                object[] attributes = entryAssembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                // If there aren't any Product attributes, return a default name
                if (attributes.Length == 0)
                    return "No product name";
                // If there is a Product attribute, return its value
                return ((AssemblyProductAttribute)attributes[0]).Product;
            }
        }

        public static string Copyright {
            get {
                // Get all Copyright attributes on this assembly
                object[] attributes = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                // If there aren't any Copyright attributes, return a default text
                if (attributes.Length == 0)
                    return "Not Defined";
                // If there is a Copyright attribute, return its value
                return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
            }
        }


        /// <summary>
        /// Last write time of the executable file, formatted in local time, for example "05 Mar
        /// 2024 14:30".
        /// </summary>
        public static string Updated {
            get
            {
                try
                {
                    string filePathOfEXE = Assembly.GetEntryAssembly().CodeBase;
                    if (filePathOfEXE.StartsWith("file://"))
                        filePathOfEXE = filePathOfEXE.Substring(8);
                    FileInfo exeInfo = new FileInfo(filePathOfEXE);
                    return exeInfo.LastWriteTime.ToString("dd MMM yyyy HH:mm");
                }
                catch (Exception)
                {
                    // Any failure, including a missing entry assembly or an unreadable path,
                    // yields "n/a" instead of an exception.
                    return "n/a";
                }
            }
        }

        public static string CompanyName {
            get {
                Assembly entryAssembly = Assembly.GetEntryAssembly();
                if (entryAssembly == null)
                    return "No Name";
                // Get all Company attributes on this assembly
                object[] attributes = entryAssembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                // If there aren't any Company attributes, return a default name
                if (attributes.Length == 0)
                    return "No Name";
                // If there is a Company attribute, return its value
                return ((AssemblyCompanyAttribute)attributes[0]).Company;
            }
        }

        /// <summary>
        /// Builds a path under a registry hive, for example "SOFTWARE\Acme\LabelPrint"; missing
        /// attributes give "SOFTWARE\No Name\No product name".
        /// </summary>
        public static string BaseRegistyKey
        {
            get
            {
                return @"SOFTWARE\"+ CompanyName + @"\" + Product;
            }
        }

    }
}
