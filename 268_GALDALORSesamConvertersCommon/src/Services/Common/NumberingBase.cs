/*
 * Maps source ids to target ids and mints new pairs by advancing both maxima together. The copying
 * constructor seeds each maximum on its own, from the largest key and the largest value in the
 * map, so a new pair may join ids that were never paired before. Lookups go through GetTargetId,
 * which throws KeyNotFoundException for an unmapped source id.
 */
using System.Collections.Generic;

namespace GALDALOR.Sesam.Converters.Common.Services.Common
{
   public class NumberingBase : INumbering, IIdGenerator
   {
      protected int MaxSourceId;
      protected int MaxTargetId;
      // ReSharper disable once IdentifierTypo
      protected Dictionary<int, int> SourceToTargetElementMap = new Dictionary<int, int>();

      public NumberingBase()
      { }

      public NumberingBase(IDictionary<int, int> dict)
      {
         // The map is copied, and MaxSourceId and MaxTargetId start from the largest IDs already
         // in the map.
         this.SourceToTargetElementMap = new Dictionary<int, int>(dict);
         foreach (KeyValuePair<int, int> pair in this.SourceToTargetElementMap)
         {
            if (pair.Key > this.MaxSourceId) this.MaxSourceId = pair.Key;
            if (pair.Value > this.MaxTargetId) this.MaxTargetId = pair.Value;
         }
      }

      public virtual int GetTargetId(int sourceId)
      {
         return SourceToTargetElementMap[sourceId];
      }

      public bool IsUsed(int id)
      {
         return SourceToTargetElementMap.ContainsKey(id);
      }

      /// <summary>
      /// Example: the map {5→20, 8→12} gives maxima 8 and 20, so the next call stores 9→21 and
      /// returns the source id 9, not the target.
      /// </summary>
      public virtual int CreateNextId()
      {
         this.MaxSourceId++;
         this.MaxTargetId++;
         this.SourceToTargetElementMap[this.MaxSourceId] = this.MaxTargetId;
         return this.MaxSourceId;
      }

      public virtual int[] GetTargetIds(int[] ids)
      {
         int[] result = new int[ids.Length];

         for (int i = 0; i < result.Length; i++)
         {
            result[i] = GetTargetId(ids[i]);
         }

         return result;
      }

      public bool Exists(int sourceId)
      {
         return SourceToTargetElementMap.ContainsKey(sourceId);
      }
   }
}
