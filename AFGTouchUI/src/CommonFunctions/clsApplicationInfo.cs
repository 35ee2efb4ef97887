using System;
using System.Reflection;
using System.IO;

namespace CommonFunctions
{

    /// <summary>
    /// Provides assembly version and descriptive information
    /// </summary>
    public static class clsApplicationInfo
    {

        public static Version Version
        {
            get
            {
                // Reports the calling assembly's version, not the version of the assembly holding
                // this class.
                var callingAssembly = Assembly.GetCallingAssembly();
                return callingAssembly.GetName().Version;
            }
        }

        public static string Title
        {
            get
            {
                var callingAssembly = Assembly.GetCallingAssembly();
                var attributes = callingAssembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), false);

                // The attribute's title is used only when it exists and is not empty; in any other
                // case the code falls through to the file-name fallback.
                if (attributes.Length > 0)
                {
                    var titleAttribute = (AssemblyTitleAttribute)attributes[0];
                    if (titleAttribute.Title.Length > 0)
                    {
                        return titleAttribute.Title;
                    }
                }

                // The fallback uses the executing assembly, the one holding this class, and strips
                // the folder and extension from its CodeBase URI.
                return Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
            }
        }

        public static string ProductName
        {
            get
            {
                var callingAssembly = Assembly.GetCallingAssembly();
                var attributes = callingAssembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                if (attributes.Length > 0)
                {
                    var titleAttribute = (AssemblyProductAttribute)attributes[0];
                    return titleAttribute.Product;
                }
                return "";
            }
        }

        public static string Description
        {
            get
            {
                var callingAssembly = Assembly.GetCallingAssembly();
                var attributes = callingAssembly.GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                if (attributes.Length > 0)
                {
                    var titleAttribute = (AssemblyDescriptionAttribute)attributes[0];
                    return titleAttribute.Description;
                }
                return "";
            }
        }

        public static string CopyrightHolder
        {
            get
            {
                var callingAssembly = Assembly.GetCallingAssembly();
                var attributes = callingAssembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                if (attributes.Length > 0)
                {
                    var titleAttribute = (AssemblyCopyrightAttribute)attributes[0];
                    return titleAttribute.Copyright;
                }
                return "";
            }
        }

        public static string CompanyName
        {
            get
            {
                var callingAssembly = Assembly.GetCallingAssembly();
                var attributes = callingAssembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                if (attributes.Length > 0)
                {
                    var titleAttribute = (AssemblyCompanyAttribute)attributes[0];
                    return titleAttribute.Company;
                }
                return "";
            }
        }

    }

}
