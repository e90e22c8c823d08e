/*
 * Builds the mapper registry. It loads the assembly with a fixed name, optionally from a path
 * given in app settings, creates its MapperRegistry type, and initializes it with the connection
 * string before returning it.
 */
using System;
using System.Reflection;
using System.Configuration;
using log4net;

namespace GALDALOR.BRIX.BRUM {
    public class MapperRegistryPlugin {
        #region Attributes and Properties

        /// <summary>
        /// Logger is created on first use by the Log property.
        /// </summary>
        static ILog log;
        static ILog Log {
            get { if (log == null)
                    log = LogManager.GetLogger(typeof(MapperRegistryPlugin));
                return log; }
        }

        #endregion

        #region Public methods
        public static IMapperRegistry getPlugin(string connectionstring) {
            AppSettingsReader R = new AppSettingsReader();
            // AppSettingsReader throws if the "Mapper Assembly" key is absent.
            object o = R.GetValue("Mapper Assembly", typeof(string));
            IMapperRegistry registry = GetPluginInternal(connectionstring, (string)o);
            return registry;
        }

        internal static IMapperRegistry GetPluginInternal(string mapperAssemblyPath) {
            // Overload without a connection string passes an empty one to Initialize.
            return GetPluginInternal(string.Empty, mapperAssemblyPath);
        }

        internal static IMapperRegistry GetPluginInternal(string connectionstring, string mapperAssemblyPath) {
            AssemblyName name = new AssemblyName("GALDALOR.BRIX.BRUM.Mappers");
            Assembly a = null;
            // The assembly is loaded from that location only when a path is given; otherwise it is
            // resolved by name alone.
            if(!string.IsNullOrEmpty(mapperAssemblyPath))
                name.CodeBase = mapperAssemblyPath;

            a = Assembly.Load(name);

            Type type = a.GetType("GALDALOR.BRIX.BRUM.MapperRegistry", true);
            if (type == null) {
                Log.Fatal("MapperAssembly does not implement IMapperRegistry");
            }
            IMapperRegistry registry = Activator.CreateInstance(type) as IMapperRegistry;
            // Initialize runs before the registry reaches the caller.
            registry.Initialize(connectionstring);
            return registry;
        }
        #endregion
    }
}
