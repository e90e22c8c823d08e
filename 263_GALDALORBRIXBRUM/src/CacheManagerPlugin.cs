using System;
using System.Configuration;
using System.Xml.Serialization;
using log4net;
namespace GALDALOR.BRIX.BRUM
{
    public class CacheManagerPlugin
    {
        private static AppSettingsReader appSettingsReader;
		private static ILog log;
        /// <summary>
        /// Plugin only reads these fields; nothing shown here ever assigns manager or triedLoading,
        /// so Plugin returns null.
        /// </summary>
        private static ICacheManager manager = null; // Which ICacheManager to use, nulled if no manager could be retreived.
        private static Boolean triedLoading = false;

        #region Private
        private static object solrirex = new object();
		#endregion
		public CacheManagerPlugin() { }
		/// <summary>
		/// Returns the plugin
		/// </summary>
		public ICacheManager Plugin() {
            if (manager != null)
                return manager;
            else if (triedLoading)// Don't retry loading
                return null;
            else
                return null;
        }
	}
}
