/*
 * Lets preferences be read and written with any object as key, such as an enum value, by turning
 * the key into a string with ToString before calling the service.
 */
namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using System;

    public static class PreferencesServiceExtensions
    {
        public static T Get<T>(this IPreferencesService service, object key, T defaultValue)
        {
            // A null key throws ArgumentNullException; an enum member named X becomes the key "X".
            if(key == null)
            {
                throw new ArgumentNullException("key");
            }

            return service.Get(key.ToString(), defaultValue);
        }

        /// <summary>
        /// The value stored under the key, or the type's default when none is stored.
        /// </summary>
        public static T Get<T>(this IPreferencesService service, object key)
        {
            // A null key still throws, through the other overload.
            return service.Get(key, default(T));
        }

        public static void Set<T>(this IPreferencesService service, object key, T value)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            service.Set(key.ToString(), value);
        }
    }
}
