using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Sesam.Converters.Common.Services.Common
{
   // this data structure aims to accept id pairs, which would currently conflict with existing singular ids.
   // e.g. - The ids 1 and 2 for nodes existing in comp 100 and 101 respectively needs to be uniquely identified,
   // but they are already existing as material ids
   public class IdMultiplexer<T>
   {
      readonly Dictionary<HashableKeyValuePair<T, int>, int> multiToSingleIdsMap = new Dictionary<HashableKeyValuePair<T, int>, int>();
      readonly Dictionary<int, object> usedIds = new Dictionary<int, object>();
      int maxTargetId;

      public int GenerateTargetId(T additionalData, int primaryId)
      {
         int targetId;

         if (usedIds.ContainsKey(primaryId))
         {
            // Example: with 1, 5 and 7 taken, a clash on 5 yields 8. A free ID below the max stays
            // as is.
            targetId = maxTargetId + 1;
         }
         else
         {
            targetId = primaryId;
         }

         // Calling this twice with the same pair throws from Dictionary.Add in RegisterId.
         RegisterId(additionalData, primaryId, targetId);
               
         return targetId;
      }

      public bool IsDefined(T additionalData, int primaryId)
      {
         return multiToSingleIdsMap.ContainsKey(new HashableKeyValuePair<T, int>(additionalData, primaryId));
      }

      public int GetTargetId(T additionalData, int primaryId)
      {
         var key = new HashableKeyValuePair<T, int>(additionalData, primaryId);

         if (!multiToSingleIdsMap.ContainsKey(key))
         {
            // Thrown instead of KeyNotFoundException so the message names the missing pair.
            throw new ArgumentException("Target id for " + additionalData + " " + primaryId.ToString(System.Globalization.CultureInfo.InvariantCulture) + " has not been generated.");
         }

         return multiToSingleIdsMap[key];
      }

      void RegisterId(T additionalData, int primaryId, int targetId)
      {
         maxTargetId = Math.Max(maxTargetId, targetId);
         // Targets are registered exactly once; the reuse check above guarantees no duplicate.
         usedIds.Add(targetId, null);
         multiToSingleIdsMap.Add(new HashableKeyValuePair<T, int>(additionalData, primaryId), targetId);
      }
   }
}
