/*
 * Turns SPC1 cards into Sesam BNBCD records for one subcase. ConvertAll keeps only cards whose SID
 * is in the subcase's SpcIds. For each grid on a kept card, it maps the grid to its internal node
 * and builds a BNBCD that blocks the listed components. It then passes the grid to the base
 * Convert to add coordinate-system records.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Sesam.Converters.SNS.NastranModel;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Geometry;
using GALDALOR.Sesam.Converters.SNS.NastranToSesam.Geometry;
using GALDALOR.Sesam.Converters.SNS.SesamModel;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Loads;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Nodes;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Transformation;

namespace GALDALOR.Sesam.Converters.SNS.NastranToSesam.Constraint
{
    public class Spc1Converter : ConstraintConverterBase
    {
        /// <summary>
        /// Assigns the node map that both this class and the base class's Convert read.
        /// </summary>
        public Spc1Converter(NastranNodes nodesNumbering, CoordinateSystemConverter cord2RConverter)
            : base(cord2RConverter)
        {
            this.nodesNumbering = nodesNumbering;
        }

        public List<BNBCD> ConvertAll(List<Spc1> spc1List, List<GRID> gridList, NastranModelWrapper nastran, BoundaryConditionSet subCase, List<BNDOF> bndofList, List<BNTRCOS> bntrcosList)
        {
            List<BNBCD> result = new List<BNBCD>();
            foreach (Spc1 spc1 in spc1List)
            {
                if (!IsBoundaryConditionUsedForThisSubCase(spc1.SID, subCase))
                    continue;

                // Convert runs for every grid ID in Gi after the BNBCD step, including IDs whose
                // internal number was not resolved.
                foreach (int extNodeId in spc1.Gi)
                {
                    int intNodeId = nodesNumbering.GetInternalNodeNumber(extNodeId);
                    if (intNodeId > 0) // not found will give -1;
                    {
                        BNBCD bnbcd = CreateBnbcdWithDofs(spc1, intNodeId);

                        result.Add(bnbcd);
                    }
                    
                    Convert(gridList, nastran, bndofList, bntrcosList, extNodeId, intNodeId);
                }
            }

            return result;
        }


        /// <summary>
        /// Each digit 1-6 present in the text of C sets that fixity to BLOCK, and every absent
        /// digit sets it to FREE. For example, C = 123 gives FIX1-3 BLOCK and FIX4-6 FREE, while C
        /// = 6 blocks only FIX6.
        /// </summary>
        private static BNBCD CreateBnbcdWithDofs(Spc1 spc1, int intNodeId)
        {
            BNBCD bnbcd = new BNBCD(intNodeId, 6);
            string componentsStr = spc1.C.ToString().Trim();
            bnbcd.FIX1 = componentsStr.IndexOf("1", StringComparison.Ordinal) < 0 ? BNBCD.Fixities.FREE : BNBCD.Fixities.BLOCK;
            bnbcd.FIX2 = componentsStr.IndexOf("2", StringComparison.Ordinal) < 0 ? BNBCD.Fixities.FREE : BNBCD.Fixities.BLOCK;
            bnbcd.FIX3 = componentsStr.IndexOf("3", StringComparison.Ordinal) < 0 ? BNBCD.Fixities.FREE : BNBCD.Fixities.BLOCK;
            bnbcd.FIX4 = componentsStr.IndexOf("4", StringComparison.Ordinal) < 0 ? BNBCD.Fixities.FREE : BNBCD.Fixities.BLOCK;
            bnbcd.FIX5 = componentsStr.IndexOf("5", StringComparison.Ordinal) < 0 ? BNBCD.Fixities.FREE : BNBCD.Fixities.BLOCK;
            bnbcd.FIX6 = componentsStr.IndexOf("6", StringComparison.Ordinal) < 0 ? BNBCD.Fixities.FREE : BNBCD.Fixities.BLOCK;
            return bnbcd;
        }
    }
}
