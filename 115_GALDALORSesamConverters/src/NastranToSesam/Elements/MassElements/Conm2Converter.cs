/*
 * Converts Nastran CONM2 lumped masses into Sesam one-node mass elements. Each converted card gets
 * a GELMNT1, a diagonal 6x6 MGMASS and a GELREF1 carrying the coordinate-system transformation
 * number. Cards with a nonzero offset or cross inertia are logged and skipped. A new MGMASS,
 * numbered from the shared LastMaterialId counter, is made only when no existing one matches
 * within 1e-9.
 */
using GALDALOR.Sesam.Converters.Common.CardModel;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.NastranToSesam.Geometry;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.MassElements;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Geometry;
using GALDALOR.Sesam.Converters.Sesam.Sif.Elements;
using GALDALOR.Sesam.Converters.Sesam.Sif.Materials;
using System;
using System.Collections.Generic;

namespace GALDALOR.Sesam.Converters.NastranToSesam.Elements.MassElements
{
    public class Conm2Converter : MassElementBase
    {
        public Conm2Converter(WarpedGeneratorOfIds warpedGeneratorIds, ElementsNumbering elementsNumbering, NastranNodes nodesNumbering)
        {
            this.warpedGeneratorIds = warpedGeneratorIds;
            this.elementsNumbering = elementsNumbering;
            this.nodesNumbering = nodesNumbering;
        }

        public void ConvertLumpedMassElements(CardContainer<Conm2> conm2List, List<Gelmnt1> gelmn1List, List<Gelref1> gelref1List, List<Mgmass> mgmassList, ICoordinateSystemProvider provider, LoggerBase logTex)
        {
            foreach (var conm2 in conm2List)
            {
                try
                {
                    //Create One Noded Mass Element and Reference Element
                    var elemId = conm2.Eid;
                    var nodeId = conm2.G;

                    // The test is exact, so an offset of 1e-12 already sends the card to the
                    // warning branch.
                    if (conm2.X1 == 0.0 && conm2.X2 == 0.0 && conm2.X3 == 0.0 && conm2.I21 == 0.0 && conm2.I31 == 0.0 && conm2.I32 == 0.0)
                    {
                        // Only supports restricted massElements with zero offset and cross mass inertias.
                        Gelmnt1 internalElem = CreateOneNodedMassElement(gelmn1List, elemId, nodeId);

                        //if there is no material it will be created and returned its Id
                        int matNo = ConvertConm2ToMgmassIfNeeded(mgmassList, conm2);
                        // CID becomes the transformation number only if the provider resolves it
                        // to something other than NullTransformation; otherwise it is 0.
                        int transNo = GetTransno(provider, conm2.CID);
                        Gelref1 gelref1 = new Gelref1(internalElem.IdInternal, matNo, 0, transNo);
                        gelref1List.Add(gelref1);
                    }
                    else
                    {
                        // Skipped cards create no element, so their ids are never passed to
                        // elementsNumbering.
                        logTex.Warn(this, "Lumped Mass element " + elemId + " could not be converted.");
                    }
                }
                catch (Exception ex)
                {
                    // Any failure on a card is rethrown with the card and its container, which
                    // ends the loop.
                    throw new CardConversionException<Conm2>(conm2, conm2List, ex);
                }
            }
        }

        /// <summary>
        /// Builds the matrix only for comparison. For example, M = 2, I11 = 0.5 and I22 = I33 =
        /// 0.25 give the diagonal (2, 2, 2, 0.5, 0.25, 0.25) with zero off-diagonals.
        /// </summary>
        private int ConvertConm2ToMgmassIfNeeded(ICollection<Mgmass> mgmassList, Conm2 conm2)
        {
            double m = conm2.M;
            double[,] massMatrix = new double[6, 6]
            {
                {m, 0, 0, 0, 0, 0},
                {0, m, 0, 0, 0, 0},
                {0, 0, m, 0, 0, 0},
                {0, 0, 0, conm2.I11, 0, 0},
                {0, 0, 0, 0, conm2.I22, 0},
                {0, 0, 0, 0, 0, conm2.I33}
            };

            int materialId;
            if (!CheckIf1NodedMassElementExists(mgmassList, massMatrix, out materialId))
            {
                //if it reaches this part it means that material was not created yet and has to be create
                warpedGeneratorIds.LastMaterialId++;
                // The counter is incremented before it is read, so a counter at 0 gives material
                // id 1 to the first new material.
                materialId = warpedGeneratorIds.LastMaterialId;
                ConvertConm2ToMgmass(mgmassList, materialId, conm2);
            }
            return materialId;
        }

        /// <summary>
        /// Writes the same six diagonal terms as the comparison matrix above into the new MGMASS.
        /// The two must stay in step, or identical CONM2 cards would stop sharing a material.
        /// </summary>
        private static void ConvertConm2ToMgmass(ICollection<Mgmass> mgmassList, int materialId, Conm2 conm2)
        {
            //MGMASS construction
            Mgmass mgmass = new Mgmass
            {
                Matno = materialId,
                NDOF = 6
            };

            // Translation
            mgmass.Mij[0, 0] = conm2.M;
            mgmass.Mij[1, 1] = conm2.M;
            mgmass.Mij[2, 2] = conm2.M;

            // Rotation
            mgmass.Mij[3, 3] = conm2.I11;
            mgmass.Mij[4, 4] = conm2.I22;
            mgmass.Mij[5, 5] = conm2.I33;

            //Adding mass matrix
            mgmassList.Add(mgmass);
        }
    }
}
