/*
 * Issues consecutive ids above the seed: seeded with 10, the first call returns 11.
 */
namespace GALDALOR.Sesam.Converters.Common.Services.Common
{
   public class IdGenerator : IIdGenerator
   {
      private int lastId;

      public IdGenerator(int lastId)
      {
         this.lastId = lastId;
      }

      public int CreateNextId()
      {
         lastId++;
         return lastId;
      }
   }
}
