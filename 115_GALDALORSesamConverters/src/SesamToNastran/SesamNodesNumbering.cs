/*
 * Maps each Sesam Gnode's internal id to its external id so node references can be translated; it
 * never creates new ids.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Sesam.Converters.Common.Services.Common;
using GALDALOR.Sesam.Converters.Sesam.Sif.Nodes;

namespace GALDALOR.Sesam.Converters.SesamToNastran
{
    public class SesamNodesNumbering : NumberingBase
    {
        public override int CreateNextId()
        {
            throw new NotImplementedException(
                "There is no need to use this method in Nastran -> Sesam conversion.");
        }

        public void Initialize(List<Gnode> gnodes)
        {
            SourceToTargetElementMap = new Dictionary<int, int>();
            // If two nodes share an internal id, the later one overwrites the earlier one. Calling
            // Initialize again replaces the map completely.
            gnodes.ForEach(item => SourceToTargetElementMap[item.IdInternal] = item.IdExternal);
        }
    }
}
