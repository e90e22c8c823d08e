namespace GALDALOR.Sesam.Converters.Common.Services.Common
{
   // Pair of values which can (in most cases!) uniquely identify a single hash code
   public struct HashableKeyValuePair<TKey, TVal>
   {
      readonly TKey key;
      readonly TVal val;

      public HashableKeyValuePair(TKey _key, TVal _val)
      {
         key = _key;
         val = _val;
      }

      public override int GetHashCode()
      {
         // Weighted so swapping key and value usually changes the hash. With no Equals override,
         // equality falls back to comparing the fields through ValueType.Equals.
         return 31 * val.GetHashCode() + 19 * key.GetHashCode();
      }
   }
}
