/*
 * Holds the numbering services and helpers shared by the CONM1 and CONM2 converters. These create
 * a one-node GELMNT1 of type 11, find an existing MGMASS by matrix comparison, and turn a
 * coordinate system id into a transformation number.
 */
using GALDALOR.Sesam.Converters.NastranToSesam.Geometry;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Geometry;
using GALDALOR.Sesam.Converters.Sesam.Sif.Elements;
using GALDALOR.Sesam.Converters.Sesam.Sif.Materials;
using System;
using System.Collections.Generic;

namespace GALDALOR.Sesam.Converters.NastranToSesam.Elements.MassElements
{
    public class MassElementBase
    {
        /// <summary>
        /// Assigned in each subclass constructor rather than here.
        /// </summary>
        protected ElementsNumbering elementsNumbering;
        protected NastranNodes nodesNumbering;
        protected WarpedGeneratorOfIds warpedGeneratorIds;

        /// <summary>
        /// Returns the first material whose matrix matches; an empty list gives false and id 0.
        /// </summary>
        protected static bool CheckIf1NodedMassElementExists(IEnumerable<Mgmass> mgmassList, double[,] inputValues, out int materialId)
        {
            materialId = 0;
            foreach (var matToCheck in mgmassList)
            {
                if (IsMatrixEqual(matToCheck.Mij, inputValues))
                {
                    materialId = matToCheck.Matno;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// For example, CID 5 resolving to a real system gives 5, while a CID resolving to
        /// NullTransformation gives 0.
        /// </summary>
        protected static int GetTransno(ICoordinateSystemProvider provider, int conm1Cid)
        {
            var transNo = 0;
            if (!(provider.GetCordinateSystem(conm1Cid) is NullTransformation))
            {
                transNo = conm1Cid;
            }
            return transNo;
        }

        #region CreateOneNodedMassElement

        protected Gelmnt1 CreateOneNodedMassElement(List<Gelmnt1> gelmnt1List, int externalElemId, int externalNodeId)
        {
            var elementId = elementsNumbering.AddInternalElementNumber(externalElemId);
            var nds = new[] { nodesNumbering.GetInternalNodeNumber(externalNodeId) };
            var gelmnt1 = new Gelmnt1(externalElemId, elementId, 11, 0, nds);
            gelmnt1List.Add(gelmnt1);
            return gelmnt1;
        }

        #endregion

        /// <summary>
        /// Checks only the lower triangle (j up to i) of a fixed 6x6 size, with an absolute
        /// tolerance of 1e-9, so 1.0 and 1.0000000005 count as equal.
        /// </summary>
        private static bool IsMatrixEqual(double[,] mij, double[,] inputValues)
        {
            for (var i = 0; i < 6; ++i)
            {
                for (var j = 0; j <= i; ++j)
                {
                    if (Math.Abs(mij[i, j] - inputValues[i, j]) > 1e-9)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
