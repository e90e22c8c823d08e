/*
 * Element numbering seeded from GELMNT1 records. Initialiaze maps each internal id to its external
 * id and records the largest of each, and CreateNextId reports the new pair after the base class
 * call.
 */
using GALDALOR.Sesam.Converters.Common.Services.Common;
using GALDALOR.Sesam.Converters.Sesam.Sif.Elements;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Sesam.Converters.SesamToNastran.Elements
{
    public class SesamElementsNumbering : NumberingBase
    {
        public void Initialiaze(List<Gelmnt1> gelmnt1List)
        {
            foreach (var gelmnt in gelmnt1List)
            {
                var externalId = gelmnt.IdExternal;
                var internalId = gelmnt.IdInternal;
                // Assigning through the indexer means a repeated internal id keeps the last
                // external id and does not throw.
                SourceToTargetElementMap[internalId] = externalId;
            }
            // With an empty list the maxima are left at whatever the base class holds.
            if(SourceToTargetElementMap.Count > 0)
            {
                MaxSourceId = SourceToTargetElementMap.Max(pair => pair.Key);
                MaxTargetId = SourceToTargetElementMap.Max(pair => pair.Value);
            }
        }
        
        /// <summary>
        /// Both values are read after the base CreateNextId call, so they are the maxima that call
        /// leaves behind.
        /// </summary>
        public int CreateNextId(out int externalId)
        {
            CreateNextId();
            externalId = MaxTargetId;
            return MaxSourceId;
        }
    }
}
