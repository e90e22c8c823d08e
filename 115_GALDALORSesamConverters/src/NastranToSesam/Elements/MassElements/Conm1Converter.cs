/*
 * Converts Nastran CONM1 cards, which carry a full 6x6 mass matrix, into Sesam one-node mass
 * elements. For each card it adds a GELMNT1 through the base helper and finds or creates an MGMASS
 * equal to the card's matrix. It then adds a GELREF1 joining the element, the material and a
 * transformation number taken from the card's coordinate system id.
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
    public class Conm1Converter : MassElementBase
    {
        public Conm1Converter(WarpedGeneratorOfIds warpedGeneratorIds, ElementsNumbering elementsNumbering, NastranNodes nodesNumbering)
        {
            this.warpedGeneratorIds = warpedGeneratorIds;
            this.elementsNumbering = elementsNumbering;
            this.nodesNumbering = nodesNumbering;
        }

        #region Convert CONM1

        /// <summary>
        /// Cards are handled in container order and appended to the caller's lists; the first card
        /// that throws stops the loop with a CardConversionException.
        /// </summary>
        public void ConvertCoupledMassElements(CardContainer<Conm1> conm1List, List<Gelmnt1> gelmnt1List, List<Gelref1> gelref1List,
            List<Mgmass> mgmassList, ICoordinateSystemProvider provider, LoggerBase logText)
        {
            foreach (var conm1 in conm1List)
            {
                try
                {
                    //Create One Noded Mass Element and Reference Element
                    var elemId = conm1.Eid;
                    var nodeId = conm1.G;

                    Gelmnt1 internalElem = CreateOneNodedMassElement(gelmnt1List, elemId, nodeId);

                    //if there is no material it will be created and returned its Id
                    int matNo = ConvertConm1ToMgmassIfNeeded(mgmassList, conm1);
                    // The card's CID is passed on as the transformation number only when the
                    // provider resolves it to something other than NullTransformation; otherwise
                    // it is 0.
                    int transNo = GetTransno(provider, conm1.CID);
                    Gelref1 gelref1 = new Gelref1(internalElem.IdInternal, matNo, 0, transNo);
                    gelref1List.Add(gelref1);
                }
                catch (Exception ex)
                {
                    throw new CardConversionException<Conm1>(conm1, conm1List, ex);
                }
            }
        }

        /// <summary>
        /// Matching uses the base class comparison of the lower triangle with a 1e-9 tolerance, so
        /// CONM1 cards with equal matrices share one material id.
        /// </summary>
        private int ConvertConm1ToMgmassIfNeeded(ICollection<Mgmass> mgmassList, Conm1 conm1)
        {
            int materialId;
            if (!CheckIf1NodedMassElementExists(mgmassList, conm1.Mij, out materialId))
            {
                materialId = Create1NodedMassElement(mgmassList, conm1);
            }
            return materialId;
        }

        private int Create1NodedMassElement(ICollection<Mgmass> mgmassList, Conm1 conm1)
        {
            //if it reaches this part it means that material was not created yet and has to be create
            warpedGeneratorIds.LastMaterialId++;
            var materialId = warpedGeneratorIds.LastMaterialId;
            // Clone gives the MGMASS its own array, so later writes to the card's matrix do not
            // alter the stored material.
            Mgmass addingMass = new Mgmass(materialId, 6, (double[,])conm1.Mij.Clone());
            mgmassList.Add(addingMass);
            return materialId;
        }

        #endregion
    }
}
