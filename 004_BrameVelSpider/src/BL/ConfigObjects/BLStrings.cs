/*
 * Gives typed access to four strings through one ResourceManager. The manager is made on first use
 * from the manifest name BrameVel.BL.ConfigObjects.BLStrings in this assembly.
 */
using System.Globalization;
using System.Resources;

namespace BrameVel.BL.ConfigObjects
{
    /// <summary>
    /// The strings of BLStrings.resx, read in the current UI culture unless Culture is set.
    /// </summary>
    public class BLStrings
    {
        private static ResourceManager resourceManager;

        public static ResourceManager ResourceManager
        {
            get
            {
                // The manager is built on the first read and then reused by every property.
                if (resourceManager == null)
                {
                    resourceManager = new ResourceManager("BrameVel.BL.ConfigObjects.BLStrings", typeof(BLStrings).Assembly);
                }
                return resourceManager;
            }
        }

        /// <summary>
        /// Setting this affects every later read of any of the properties.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        public static string AdmSiteBwtServiceName
        {
            // GetString returns null when the name is found in none of the cultures it tries.
            get { return ResourceManager.GetString("AdmSiteBwtServiceName", Culture); }
        }

        public static string AdmSiteGwtServiceName
        {
            get { return ResourceManager.GetString("AdmSiteGwtServiceName", Culture); }
        }

        public static string AdmSiteMozServiceName
        {
            get { return ResourceManager.GetString("AdmSiteMozServiceName", Culture); }
        }

        public static string AdmSitesWtErrorMsg
        {
            get { return ResourceManager.GetString("AdmSitesWtErrorMsg", Culture); }
        }
    }
}
