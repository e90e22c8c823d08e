/*
 * Holds the Sesam-to-Nastran node id map, filled from GNODE records with NODENO as key and NODEX
 * as value; a repeated NODENO keeps the last record's NODEX.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Sesam.Converters.SNS.Common;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Nodes;

namespace GALDALOR.Sesam.Converters.SNS.SesamToNastran
{
    public class SesamNodesNumbering : NumberingBase
    {
        public void Initialize(List<GNODE> gnodes)
        {
            SourceToTargetElementMap = new Dictionary<int, int>();
            gnodes.ForEach(item => SourceToTargetElementMap[item.NODENO] = item.NODEX);
        }

        /// <summary>
        /// This numbering only maps existing ids, so asking it for a new one throws.
        /// </summary>
        public override int CreateNextId()
        {
            throw new NotImplementedException("There is no need to use this method in Nastran -> Sesam conversion.");
        }
    }
}
