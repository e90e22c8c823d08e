/*
 * Enumerates bulkhead kinds with fixed integer values.
 */
using System.Runtime.Versioning;
namespace GALDALOR.Nauticus.TransverseBulkhead.Plugin.Model
{
    public enum TransverseBulkheadTypes
    {
        /// <summary>
        /// Zero, so an unset field of this type reads as Default.
        /// </summary>
        Default = 0,
        CollisionBulkhead = 1,
        Transom = 2
    }
}
