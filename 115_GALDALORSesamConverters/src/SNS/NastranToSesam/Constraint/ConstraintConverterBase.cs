/*
 * Shared helpers that turn Nastran single-point constraints into Sesam boundary records. Derived
 * converters filter constraint sets by a subcase's SpcIds, map component digits and displacements
 * to BNDISPL values and BNBCD fixities, and for grids in a non-default coordinate system emit a
 * BNTRCOS plus a BNDOF linking the node to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Converters.SNS.NastranModel;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Formatting;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Geometry;
using GALDALOR.Sesam.Converters.SNS.NastranToSesam.Geometry;
using GALDALOR.Sesam.Converters.SNS.SesamModel;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Loads;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Nodes;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Transformation;

namespace GALDALOR.Sesam.Converters.SNS.NastranToSesam.Constraint
{
    using System.Globalization;

    public class ConstraintConverterBase
    {
        /// <summary>
        /// The base constructor leaves this unset; derived converters assign it, and Convert reads
        /// it.
        /// </summary>
        protected NastranNodes nodesNumbering;
        private CoordinateSystemConverter cord2RConverter;

        protected ConstraintConverterBase(CoordinateSystemConverter cord2RConverter)
        {
            this.cord2RConverter = cord2RConverter;
        }

        /// <summary>
        /// True when boundaryId appears anywhere in the subcase's SpcIds.
        /// </summary>
        protected static bool IsBoundaryConditionUsedForThisSubCase(int boundaryId, BoundaryConditionSet subcaseSet)
        {
            bool isBoundaryConditionDefinedForCase = subcaseSet.SpcIds.Any(boundaryIndex => boundaryIndex == boundaryId);
            return isBoundaryConditionDefinedForCase;
        }

        /// <summary>
        /// Each digit found in the decimal text of Ci at nodeIndex receives Di, and every other
        /// component receives 0. For example, Ci = 123 and Di = 0.5 give RDISPL1-3 = 0.5 with
        /// FIX1-3 PRESCRIBED, while RDISPL4-6 = 0 and FIX4-6 keep their earlier values.
        /// </summary>
        protected void SetValuesOfBndispl(int nodeIndex, GALDALOR.Sesam.Converters.SNS.NastranModel.Constraint spc, BNBCD bnbcd, BNDISPL bndispl)
        {
            int componentVal  = spc.Ci[nodeIndex];
            string components = componentVal.ToString(CultureInfo.InvariantCulture).Trim();

            double value = spc.Di[nodeIndex];
            bool isSet;
            bndispl.RDISPL1 = GetValue("1", value, components, out isSet);
            if (isSet) bnbcd.FIX1 = BNBCD.Fixities.PRESCRIBED;

            bndispl.RDISPL2 = GetValue("2", value, components, out isSet);
            if (isSet) bnbcd.FIX2 = BNBCD.Fixities.PRESCRIBED;

            bndispl.RDISPL3 = GetValue("3", value, components, out isSet);
            if (isSet) bnbcd.FIX3 = BNBCD.Fixities.PRESCRIBED;

            bndispl.RDISPL4 = GetValue("4", value, components, out isSet);
            if (isSet) bnbcd.FIX4 = BNBCD.Fixities.PRESCRIBED;

            bndispl.RDISPL5 = GetValue("5", value, components, out isSet);
            if (isSet) bnbcd.FIX5 = BNBCD.Fixities.PRESCRIBED;

            bndispl.RDISPL6 = GetValue("6", value, components, out isSet);
            if (isSet) bnbcd.FIX6 = BNBCD.Fixities.PRESCRIBED;
        }

        /// <summary>
        /// Returns displVal when val occurs in components, else 0; isSet requires a magnitude above
        /// 1e-08, so a listed component with zero displacement leaves fixity unchanged.
        /// </summary>
        private static double GetValue(string val, double displVal, string components, out bool isSet)
        {
            double result = components.Contains(val) ? displVal : 0;
            isSet = Math.Abs(result) > 1e-08;
            
            return result;
        }

        /// <summary>
        /// A positive CD converts that coordinate system into bntrcosList and adds a BNDOF pointing
        /// both TRANSD and TRANSR of the internal node at it; CD 0 adds nothing.
        /// </summary>
        protected void Convert(List<GRID> gridList, NastranModelWrapper nastran, List<BNDOF> bndofList, List<BNTRCOS> bntrcosList, int extNodeId, int intNodeId)
        {
            GRID extNode = nodesNumbering.GetGridById(extNodeId, gridList);
            int coordinateSystemIndex = extNode.CD;
            if (coordinateSystemIndex > 0) // 0 Means default coordinate system.
            {
                cord2RConverter.ConvertCordinateSystem(nastran, extNode.CD, bntrcosList);
                BNDOF bndof = new BNDOF { NODENO = intNodeId, TRANSD = coordinateSystemIndex, TRANSR = coordinateSystemIndex };
                bndofList.Add(bndof);
            }
        }
    }
}
