/*
 * Fills the base-class element map from GELMNT1 cards, keyed by ELNO with ELNOX as the target, and
 * records the largest key and the largest value. A later card with the same ELNO overwrites the
 * earlier one. An empty list leaves both maxima unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Converters.SNS.Common;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Elements;

namespace GALDALOR.Sesam.Converters.SNS.SesamToNastran
{
    public class SesamElementsNumbering : NumberingBase
    {
        public void Initialiaze(List<GELMNT1> gelmnt1List)
        {
           foreach (GELMNT1 element in gelmnt1List)
            {
                int elnosesam = element.ELNOX;
                int elno = element.ELNO;
                SourceToTargetElementMap[elno] = elnosesam;
            }
            if (SourceToTargetElementMap.Count > 0)
            {
                MaxSourceId = SourceToTargetElementMap.Max(pair => pair.Key);
                MaxTargetId = SourceToTargetElementMap.Max(pair => pair.Value);
            }
        }

        /// <summary>
        /// Both ids are whatever MaxSourceId and MaxTargetId hold after the base CreateNextId call.
        /// </summary>
        public int CreateNextId(out int externalId)
        {
            CreateNextId();
            externalId = MaxTargetId;
            return MaxSourceId;
        }
    }
}
