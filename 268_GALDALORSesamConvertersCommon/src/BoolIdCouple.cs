/*
 * Pairs a bool flag with an int id; the hash uses Id alone, so the flag never changes it.
 */
namespace GALDALOR.Sesam.Converters.Common
{
   public struct BoolIdCouple
   {
      public BoolIdCouple(bool isTrue, int id) : this()
      {
         IsTrue = isTrue;
         Id = id;
      }

      public bool IsTrue { get; set; }

      public int Id { get; set; }

      public override int GetHashCode()
      {
         return Id.GetHashCode();
      }
   }
}
