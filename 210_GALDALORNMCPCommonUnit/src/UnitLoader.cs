using System.Reflection;
using GALDALOR.Brix.Units;

namespace GALDALOR.NMCP.Common.Unit
{
    /// <summary>
    /// Design data unit load class. This class will be used for loading the custom unit.     
    /// </summary>
    public static class UnitLoader
    {
        private static bool _isLoaded;

        /// <summary>
        /// This function loads the custom units
        /// </summary>
        public static void Load()
        {
            // Later calls return here, so the lookup cache is built only once per process.
            if (_isLoaded)
            {
                return;
            }

            //This line of code creates the cache of the units
            UnitLookupCache.InitializeUnitLookup(Assembly.GetExecutingAssembly());
            // The flag is set only after initialization returns, so if it throws, the next call
            // tries again.
            _isLoaded = true;

        }
    }

}
