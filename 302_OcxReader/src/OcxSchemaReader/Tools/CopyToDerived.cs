using System;
using System.Linq;
using System.Reflection;

namespace OcxReader.OcxSchemaReader.Tools
{
    /// <summary>
    /// Shallow copies property values from a base to a derived object (e.g. class_Base to class_base_Derived, where class_base_Derived : class_Base).
    /// </summary>
    public static class CopyToDerived
    {
        /// <summary>
        /// Creates object of class type TDerived derived from base object (of class type TBase) where all property values are copied (shallow copy).
        /// Unmatched properties will be set to their default values.
        /// </summary>
        /// <typeparam name="TBase">Class to copy properties from.</typeparam>
        /// <typeparam name="TDerived">Derived class to copy properties to. Must be derived from TBase where all properties have accessor methods.</typeparam>
        /// <param name="tBase"></param>
        /// <param name="logOnException">Default set to true. Writes to Console.</param>
        /// <returns></returns>
        public static TDerived ToDerived<TBase, TDerived>(this TBase tBase, bool logOnException = true) where TDerived : TBase, new()
        {
            var tDerived = new TDerived();
            // Only properties declared on or inherited by TBase are copied; extra properties of
            // TDerived keep the values set by its parameterless constructor.
            foreach (var propBase in typeof(TBase).GetProperties())
            {
                try
                {
                    SetProperty(tBase, propBase, tDerived);
                }
                catch (ArgumentException e)
                {
                    if (logOnException)
                    {
                        LogOnArgumentException<TBase, TDerived>(propBase, e);
                    }
                }
            }
            return tDerived;
        }

        private static void SetProperty<TBase, TDerived>(TBase tBase, PropertyInfo propBase, TDerived tDerived) where TDerived : TBase, new()
        {
            var propDerived = typeof(TDerived).GetProperty(propBase.Name);
            // A property missing on TDerived is skipped silently; values are assigned by
            // reference, so reference-type members are shared with the source.
            propDerived?.SetValue(tDerived, propBase.GetValue(tBase, null), null);
        }


        private static void LogOnArgumentException<TBase, TDerived>(PropertyInfo propBase, Exception e) where TDerived : TBase, new()
        {
            Console.WriteLine($"Setting property {propBase.Name} of class of type {typeof(TBase)} " +
                              $"to type {typeof(TDerived)} failed.", e);
        }
    }
}
