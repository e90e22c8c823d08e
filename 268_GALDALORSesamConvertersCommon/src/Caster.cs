/*
 * Extension helpers that unbox a value to T, with a default for null, and read an array slot by
 * index.
 */
namespace GALDALOR.Sesam.Converters.Common
{
   public static class Caster
   {
      public static T CastValue<T>(this object value, T defaultValue = default(T))
      {
         return value == null ? defaultValue : (T)value;
      }

      public static T? TryGetAndCastAsNullable<T>(this object[] data, int index) where T: struct
      {
         // Only indexes at or past Length yield null here; a negative index still throws.
         if(data.Length <= index)
         {
            return null;
         }
         return CastValue(data[index], (T?)null);
      }

      public static T TryGetAndCast<T>(this object[] data, int index) where T : struct
      {
         if (data.Length <= index)
         {
            return default(T);
         }
         return CastValue(data[index], defaultValue: default(T));
      }
   }
}
