using System.IO;
using System.Web.Hosting;

namespace Focus.HRMS.DS.Common
{
    /// <summary>
    /// The compressed data files the site keeps in ~/App_Data/Cache.
    /// </summary>
    public static class GZipHelper
    {
        public static string CachePath
        {
            get { return HostingEnvironment.MapPath("~/App_Data/Cache"); }
        }

        /// <summary>
        /// Deletes the cached files whose names start with the prefix, so that they are made anew.
        /// </summary>
        public static void DeleteMultipleFiles(string sFileNamePrefix)
        {
            if (!Directory.Exists(CachePath))
                return;
            foreach (string file in Directory.GetFiles(CachePath, sFileNamePrefix + "*"))
                File.Delete(file);
        }
    }
}
