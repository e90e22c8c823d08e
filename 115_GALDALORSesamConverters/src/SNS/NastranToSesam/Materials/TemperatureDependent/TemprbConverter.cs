/*
 * Converts beam temperature cards into BEISTE cards, one per listed element, each with two nodes.
 * The cards are appended to the caller's list. The Temprb set id is used directly as the load
 * case, without a numbering lookup.
 */
using System.Collections.Generic;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Materials.TemperatureDependent;
using GALDALOR.Sesam.Converters.SNS.SesamModel.Loads;
using System.Linq;

namespace GALDALOR.Sesam.Converters.SNS.NastranToSesam.Materials.TemperatureDependent
{
    public class TemprbConverter
    {
        private ElementsNumbering elementsNumbering;
        public TemprbConverter(ElementsNumbering elementsNumbering)
        {
            this.elementsNumbering = elementsNumbering;
        }

        public void ConvertBeamTemperature(List<Temprb> temprbList, List<BEISTE> beisteList)
        {
            foreach (Temprb temprb in temprbList)
            {
                // Deferred query: each external id is mapped to its internal number as the loop
                // reaches it.
                var elementsList = from extElemId in temprb.EIDi select elementsNumbering.GetInternalElementNumber(extElemId);

                foreach (int intElemId in elementsList)
                {
                    var beiste = new BEISTE
                    {
                        TiNegZ = new List<double>(),
                        TiPosZ = new List<double>(),
                        LLC = temprb.SID,
                        NNOD = 2,
                        LOTYP = 1,
                        INTNO = 0
                    };

                    // Exact equality: TA 20 and TB 20 give option 1 with [20]. TA 20 and TB 50
                    // give option 2 with [20, 50], end A first.
                    if (temprb.TA == temprb.TB)
                    {
                        beiste.TOP = 1;
                        beiste.TiNegZ.Add(temprb.TA);
                    }
                    else
                    {
                        beiste.TOP = 2;
                        beiste.TiNegZ.Add(temprb.TA);
                        beiste.TiNegZ.Add(temprb.TB);
                    }

                    beiste.ELNO = intElemId;
                    beisteList.Add(beiste);
                }
            }
        }
    }
}
