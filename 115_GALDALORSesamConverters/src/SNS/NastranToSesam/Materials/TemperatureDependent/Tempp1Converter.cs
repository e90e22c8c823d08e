/*
 * Converts plate temperature cards into BEISTE element temperature loads. Each external element id
 * on a Tempp1 card is mapped to its internal number. One BEISTE card is built for every Sesam
 * subcase that contains the card's temperature load set, taking its node count from the supplied
 * dictionary. Each card then gets one temperature value and is appended to the caller's list.
 * Protected helpers read thickness and membrane status from Pshell properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.SurfaceElements;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Materials.TemperatureDependent;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Loads;

namespace GALDALOR.Sesam.Converters.SNS.NastranToSesam.Materials.TemperatureDependent
{
    public class Tempp1Converter
    {
        private readonly ElementsNumbering elementsNumbering;
        private readonly LoadNumbering numbering;

        public Tempp1Converter(ElementsNumbering elementsNumbering, LoadNumbering numbering)
        {
            this.elementsNumbering = elementsNumbering;
            this.numbering = numbering;
        }

        protected double GetThicknessFromProperty(int propertyId, List<Pshell> pshellList)
        {
            // Uses the first Pshell with a matching PID. A missing property yields 0 rather than
            // an error.
            double thickness = pshellList.Where(shellProp => shellProp.PID == propertyId).Select(shellProp => shellProp.T).FirstOrDefault();
            return thickness;
        }

        protected bool IsMembraneElement(int propertyId, List<Pshell> pshellList)
        {
            bool isMembrane = false;
            // Only the first matching property is examined. It counts as membrane when both MID2
            // and MID3 are 0, and no match gives false.
            foreach (Pshell shellProp in pshellList.Where(shellProp => shellProp.PID == propertyId))
            {
                if (shellProp.MID2 != 0 || shellProp.MID3 != 0)
                {
                    break;
                }
                isMembrane = true;
                break;
            }
            return isMembrane;
        }

        public void ConvertPlateTemperature(List<Tempp1> tempp1List, SortedDictionary<int, int> numberOfNodesInElement, List<BEISTE> beisteList)
        {
            foreach (Tempp1 tempp1 in tempp1List)
            {
                foreach (int extElemId in tempp1.EIDi)
                {
                    int internalElemId = elementsNumbering.GetInternalElementNumber(extElemId);

                    // Select is deferred: the node count lookup runs during the loop below. It
                    // uses the external element id, so a missing key throws there.
                    IEnumerable<BEISTE> beisteCollection =
                        numbering.GetSubcaseIdContainingTemperatureLoadId(tempp1.SID).Select(
                            llc =>
                                new BEISTE
                                    {
                                        TiNegZ = new List<double>(),
                                        TiPosZ = new List<double>(),
                                        LLC = llc,
                                        ELNO = internalElemId,
                                        NNOD = numberOfNodesInElement[extElemId],
                                        INTNO = 0
                                    });

                    foreach (BEISTE beiste in beisteCollection)
                    {
                        SetBeisteTemperatureDifferences(beiste, tempp1, beiste.NNOD);
                        beisteList.Add(beiste);
                    }
                }
            }
        }
        
        private void SetBeisteTemperatureDifferences(BEISTE beiste, Tempp1 tempp1, int nnod)
        {
            // Every plate card gets load type 1 and option 1, meaning one temperature value in
            // TiNegZ.
            beiste.LOTYP = 1;
            beiste.TOP = 1;

            // When TBAR is effectively zero and T1 and T2 are both given and not both near zero,
            // their mean is used. For example, TBAR 0, T1 10 and T2 30 give 20.
            if (Math.Abs(tempp1.TBAR) < 1e-7 && tempp1.T1 != null && tempp1.T2 != null)
            {
                if (Math.Abs(tempp1.T1.Value) > 1e-7 || Math.Abs(tempp1.T2.Value) > 1e-7)
                {
                    double tzGlobal = (tempp1.T1.Value + tempp1.T2.Value) / 2;
                    beiste.TiNegZ.Add(tzGlobal);
                    return;
                }
            }
            // Otherwise TBAR is used, including when T1 or T2 is missing.
            beiste.TiNegZ.Add(tempp1.TBAR);
        }
    }
}
