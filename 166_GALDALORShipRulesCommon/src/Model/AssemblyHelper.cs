/*
 * Loads an assembly from a file path through the shared AssemblyLoaderNetCore cache and resolver,
 * and rewraps load failures so that the path appears in the message. It can also test whether a
 * type carries RuleInterfaceVisible.
 */
using System;
using System.Reflection;
using System.IO;
using System.Runtime.Loader;

namespace GALDALOR.ShipRules.Common.Model
{
    public class AssemblyHelper
    {
        /// <summary>
        /// Only attributes declared on the type itself count, because inherit is false.
        /// </summary>
        private static bool IsRuleInterfaceVisible(Type type)
        {
            var allMAtts = type.GetCustomAttributes(false);
            var myAtts = type.GetCustomAttributes(typeof(RuleInterfaceVisible), false);
            if (allMAtts.Length > 0 && myAtts.Length > 0)
            {
                if (myAtts[0] is RuleInterfaceVisible)
                {
                    return true;
                }
            }
            return false;
        }

        public static Assembly LoadFromFile(string assemblyPath)
        {
            try
            {
                
                // The first load also sets the resolver's probe folders from this file's
                // directory.
                var assembly = AssemblyLoaderNetCore.Load(assemblyPath);
                return assembly;
            }
            catch (FileNotFoundException ex)
            {
                // Keeps the FileNotFoundException type so callers can still catch it, and adds the
                // path.
                throw new FileNotFoundException(
                    $"Assembly not found: {assemblyPath}",
                    assemblyPath,
                    ex);
            }
            catch (Exception ex)
            {
                throw new Exception($"Error loading assembly: {assemblyPath}", ex);
            }
        }
    }
}
