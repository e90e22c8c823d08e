namespace GALDALOR.Sesam.Converters.Services.Reflection
{
    using System.Collections;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Provides methods related to Type information.
    /// </summary>
    internal class TypeFormatterService
    {
        /// <summary>
        /// Instantiates a new object of the same type as adictionary value type object
        /// </summary>
        /// <typeparam name="T">Object type, whose type the created object has to match.</typeparam>
        /// <param name="l">Dictionary to look at for the type.</param>
        /// <returns>New object of the same type as used in dictionary.</returns>
        public static T GetInstantiatedObjectOfTypesStoredByList<T>(IList l)
        {
            // Takes the list's first generic argument as the element type and creates it without
            // running a constructor, so its fields hold default values. A non-generic list throws
            // an IndexOutOfRangeException.
            return (T)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(l.GetType().GetGenericArguments()[0]);
        }
    }
}
