/*
 * Converts Nastran scalar masses into Sesam one-node mass elements: CMASS1 takes its mass from a
 * PMASS, and CMASS2 carries the mass on the card. Each grounded card yields a GELMNT1 of type 11,
 * a 6x6 MGMASS with the mass on the diagonal terms picked by the component code, and a GELREF1
 * joining the two. An MGMASS is shared: a new one, numbered from the shared LastMaterialId
 * counter, is made only when no existing entry has an equal diagonal. Results go into caller-owned
 * lists.
 */
using GALDALOR.Sesam.Converters.Common.CardModel;
using GALDALOR.Sesam.Converters.Common.Services.Logging;
using GALDALOR.Sesam.Converters.NastranToSesam.Geometry;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.MassElements;
using GALDALOR.Sesam.Converters.Sesam.Sif.Elements;
using GALDALOR.Sesam.Converters.Sesam.Sif.Materials;
using System;
using System.Collections.Generic;

namespace GALDALOR.Sesam.Converters.NastranToSesam.Elements.MassElements
{
    public class CmassConverter : MassElementBase
    {
        public CmassConverter(WarpedGeneratorOfIds warpedGeneratorIds, ElementsNumbering elementsNumbering, NastranNodes nodesNumbering)
        {
            this.warpedGeneratorIds = warpedGeneratorIds;
            this.elementsNumbering = elementsNumbering;
            this.nodesNumbering = nodesNumbering;
        }

        /// <summary>
        /// Builds the cards in the order element, material, reference, because the GELREF1 needs
        /// both the internal element id and the material id.
        /// </summary>
        protected void AddGroundedMassElements(int externalElmId, int externalNodeId, double inputMass, int componentNumber, List<Gelmnt1> gelmnt1List, List<Gelref1> gelref1List, List<Mgmass> mgmassList)
        {
            int elementId = elementsNumbering.AddInternalElementNumber(externalElmId);
            //CreateOne NodedElement (11) for CMASSi
            int[] nds = { nodesNumbering.GetInternalNodeNumber(Convert.ToInt32(externalNodeId)), 0, 0, 0 };
            // Unlike the base class helper, this node array holds the internal node followed by
            // three zero entries.
            Gelmnt1 gelmnt1 = new Gelmnt1(externalElmId, elementId, 11, 0, nds);
            gelmnt1List.Add(gelmnt1);
            //Create 1 Noded Material or Get Material Id (if it has been created before)
            double[,] massMatrix = SetValuesOfMassMatrix(inputMass, componentNumber);
            int materialId;
            // Reuses the first MGMASS whose diagonal matches exactly, so two CMASS cards of mass 5
            // on component 1 share one material.
            if (!CheckIf1NodedMaterialExists(mgmassList, massMatrix, out materialId))
            {
                // The counter lives on the shared id generator, so material ids keep rising across
                // the mass converters that increment it.
                warpedGeneratorIds.LastMaterialId++;
                materialId = warpedGeneratorIds.LastMaterialId;
                //Add mgmass card
                Mgmass oneNodedMatrial = new Mgmass(materialId, 6, massMatrix);
                mgmassList.Add(oneNodedMatrial);
            }
            //Add Gelref1
            Gelref1 gelref1 = new Gelref1(elementId, materialId, 0);
            gelref1List.Add(gelref1);
        }

        /// <summary>
        /// Compares only the six diagonal terms, with exact equality, and ignores off-diagonals.
        /// For example, input (5,5,5,0,0,0) against an entry (5,5,5,0,0,0) walks i = 0..5 and
        /// matches at i = 5, while an entry (5,0,0,0,0,0) breaks at i = 1 and the next entry is
        /// tried. An empty list gives false and 0.
        /// </summary>
        private bool CheckIf1NodedMaterialExists(IEnumerable<Mgmass> mgmassList, double[,] massMatrix, out int materialId)
        {
            materialId = 0;
            foreach (var materialToCheck in mgmassList)
            {
                for (int i = 0; i < massMatrix.GetLength(0); i++)
                {
                    // If whole diagonal is equal
                    if (materialToCheck.Mij[i, i] == massMatrix[i, i] && i == massMatrix.GetLength(0) - 1)
                    {
                        materialId = materialToCheck.Matno;
                        return true;
                    }

                    //If the materials are not equal
                    if (materialToCheck.Mij[i, i] != massMatrix[i, i])
                    {
                        break;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Component 0 puts the mass on all three translational terms, 1 to 3 each set one
        /// translational term, and 4 to 6 each set one rotational term. Any other value leaves the
        /// matrix all zero. For example, component 2 with mass 7 sets only [1,1] = 7.
        /// </summary>
        private static double[,] SetValuesOfMassMatrix(double inputMass, int componentNumber)
        {
            double[,] massMatrix = new double[6, 6];
            //Translational Masses
            if (componentNumber == 0 || componentNumber == 1)
            {
                massMatrix[0, 0] = inputMass;
            }

            if (componentNumber == 0 || componentNumber == 2)
            {
                massMatrix[1, 1] = inputMass;
            }

            if (componentNumber == 0 || componentNumber == 3)
            {
                massMatrix[2, 2] = inputMass;
            }

            //Rotational Mass
            if (componentNumber == 4)
            {
                massMatrix[3, 3] = inputMass;
            }

            if (componentNumber == 5)
            {
                massMatrix[4, 4] = inputMass;
            }

            if (componentNumber == 6)
            {
                massMatrix[5, 5] = inputMass;
            }
            return massMatrix;
        }

        /// <summary>
        /// CMASS1 cards are converted before CMASS2, so when diagonals coincide a CMASS2 reuses the
        /// material made for a CMASS1.
        /// </summary>
        public void ConvertGroundedMassElements(CardContainer<Cmass1> cmass1List, CardContainer<Cmass2> cmass2List, List<Pmass> pmassList, List<Gelmnt1> gelmn1List, List<Gelref1> gelref1List, List<Mgmass> mgmassList, LoggerBase logText)
        {
            ConvertScalarMassConection(cmass1List, pmassList, gelmn1List, gelref1List, mgmassList, logText);
            ConvertScalarMassPropertyAndConnection(cmass2List, gelmn1List, gelref1List, mgmassList, logText);
        }

        private void ConvertScalarMassConection(CardContainer<Cmass1> cmass1List, List<Pmass> pmassList, List<Gelmnt1> gelmn1List, List<Gelref1> gelref1List, List<Mgmass> mgmassList, LoggerBase logText)
        {
            foreach (var cmass1 in cmass1List)
            {
                try
                {
                    int elmId = cmass1.Eid;
                    int nodeId = cmass1.G1;
                    int propertyId = cmass1.Pid;
                    // Only grounded masses, with no second grid and no second component, are
                    // converted; any other card is logged and skipped.
                    if ((cmass1.G2 == 0) && (cmass1.C2 == 0))
                    {
                        // If no PMASS holds this property id, the mass is 0 and the matrix
                        // diagonal is all zero.
                        var mass = FindValueOfScalarMass(pmassList, propertyId);
                        AddGroundedMassElements(elmId, nodeId, mass, cmass1.C1, gelmn1List, gelref1List, mgmassList);
                    }
                    else
                    {
                        logText.Warn(this, "Scalar input mass connection element " + elmId + " could not be converted.");
                    }
                }
                catch (Exception ex)
                {
                    // Rethrowing with the card and its container leaves the loop, so the first
                    // failing card ends the whole conversion.
                    throw new CardConversionException<Cmass1>(cmass1, cmass1List, ex);
                }
            }
        }

        private void ConvertScalarMassPropertyAndConnection(CardContainer<Cmass2> cmass2List, List<Gelmnt1> gelmn1List, List<Gelref1> gelref1List, List<Mgmass> mgmassList, LoggerBase logText)
        {
            foreach (var cmass2 in cmass2List)
            {
                try
                {
                    int elmId = cmass2.Eid;
                    int nodeId = cmass2.G1;
                    double mass = cmass2.M;

                    if ((cmass2.G2 == 0) && (cmass2.C2 == 0))
                    {
                        AddGroundedMassElements(elmId, nodeId, mass, cmass2.C1, gelmn1List, gelref1List, mgmassList);
                    }
                    else
                    {
                        logText.Warn(this, "Scalar input mass connection element " + elmId + " could not be converted.");
                    }
                }
                catch (Exception ex)
                {
                    throw new CardConversionException<Cmass2>(cmass2, cmass2List, ex);
                }
            }
        }

        /// <summary>
        /// Scans the cards in list order and, within each card, slots 1 to 4, returning the first
        /// match. For example, a PMASS with PID1 = 10, M1 = 2, PID2 = 20, M2 = 3 gives 3 for id 20.
        /// No match returns 0.
        /// </summary>
        private static double FindValueOfScalarMass(IEnumerable<Pmass> pmassList, int propertyId)
        {
            foreach (var pmass in pmassList)
            {
                if (pmass.PID1 == propertyId)
                {
                    return pmass.M1;
                }

                if (pmass.PID2 == propertyId)
                {
                    return pmass.M2;
                }

                if (pmass.PID3 == propertyId)
                {   
                    return pmass.M3;
                }

                if (pmass.PID4 == propertyId)
                {
                    return pmass.M4;
                }
            }
            return 0;
        }
    }
}
