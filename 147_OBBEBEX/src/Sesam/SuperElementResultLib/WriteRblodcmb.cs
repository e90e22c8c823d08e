/*
 * Rewrites each RBLODCMB card held by the result data adapter so that its load cases refer to the
 * cases given by a superelement's load mapping. Write looks up the mapping by sup.Key, and
 * FillMergerData turns each mapped pair into a three-value entry. BuildRblodcmbData expands every
 * load case of a card into its mapped entries, scaled by the card's factor and tagged with its
 * phase. FinalizeAndWrite then packs a four-value header and the entries into a new card. RBLODCMB
 * is removed from DataTypesReadAndHandled whether or not a mapping existed.
 */
using OBBEBEX.Sesam.Sif.Decoder;
using OBBEBEX.Sesam.SifApi.Core;
using OBBEBEX.Sesam.SifApi.DataTypes;
using OBBEBEX.Sesam.SuperElementResultApi;
using System.Collections.Generic;

namespace OBBEBEX.Sesam.SuperElementResultLib
{
    public class WriteRblodcmb
    {
        /// <summary>
        /// For each rblodcmb that exists in the SIFG-file, write a corresponding rblodcmb in the SRR-file
        /// based on the load case mapping read from the mapfile. 
        /// </summary>
        /// <param name="sup"></param>
        /// <param name="sifWriter"></param>
        /// <param name="mapFileInterpreter"></param>
        /// <param name="resultDataAdapter"></param>
        public void Write(
        KeyValuePair<int, KeyValuePair<int, int>> sup,
        SifWriter sifWriter,
        IMapFileInterpreter mapFileInterpreter,
        ResultDataAdapter resultDataAdapter)
        {
            int superelementNumber = sup.Key;
            // Without a mapping for this superelement number, no RBLODCMB card is written.
            if (mapFileInterpreter.LoadMap.TryGetValue(superelementNumber, out SortedDictionary<int, List<KeyValuePair<int, double>>> loadMapDataForASuperelementNumber))
            {
                GetData(
                    sifWriter,
                    resultDataAdapter.RBLODCMB,
                    loadMapDataForASuperelementNumber);
            }

            // Removed after writing whether or not any card was produced.
            if (resultDataAdapter.DataTypesReadAndHandled.ContainsKey("RBLODCMB"))
            {
                resultDataAdapter.DataTypesReadAndHandled.Remove("RBLODCMB");
            }
        }

        /// <summary>
        /// Data is changed from KeyValuePair to double[]
        /// </summary>
        /// <param name="loadMapData"></param>
        /// <returns></returns>
        public SortedDictionary<int, List<double[]>> FillMergerData(
            SortedDictionary<int, List<KeyValuePair<int, double>>> loadMapData)
        {
            SortedDictionary<int, List<double[]>> globalList = new SortedDictionary<int, List<double[]>>();
            foreach (var item in loadMapData)
            {
                int llc = item.Key;
                if (!globalList.TryGetValue(llc, out List<double[]> localList))
                {
                    localList = new List<double[]>();
                    globalList.Add(llc, localList);
                }
                   
                foreach (var item2 in item.Value)
                {
                    // A mapped pair (5, 0.5) becomes {5, 0.5, 0}. The third slot is left at 0 here
                    // because BuildRblodcmbData fills it with the phase.
                    double[] doubleValue = new double[3] { item2.Key, item2.Value, 0 };
                    localList.Add(doubleValue);
                }
            }

            return globalList;
        }

        public List<double[]> BuildRblodcmbData(
            Rblodcmb rblodcmb,
            SortedDictionary<int, List<double[]>> globalList)
        {
            List<double[]> ret = new List<double[]>();
            int[] llc = rblodcmb.Llc;
            double[] fact = rblodcmb.Fact;
            double[] phase = rblodcmb.Phase;

            // The card's load case, factor and phase arrays must have equal lengths, or
            // InvalidOperationException is thrown. Load cases with no entry in the mapping are
            // skipped silently.
            if ((llc.Length == fact.Length) && (llc.Length == phase.Length))
            {
                for (int i = 0; i < rblodcmb.Llc.Length; i++)
                {
                    int load_id = llc[i];
                    if (globalList.TryGetValue(load_id, out List<double[]> loadMapOutputForLoadCase))
                    {   
                        double factor = fact[i];
                        double phase_p = phase[i];

                        foreach (var item in loadMapOutputForLoadCase)
                        {
                            double[] localList = new double[3];
                            localList[0] = item[0];
                            // Worked example: llc [1], fact [2.0] and phase [90], with mapping 1 →
                            // {7, 0.5, 0} and {8, 1.0, 0}, yields {7, 1.0, 90} and {8, 2.0, 90}.
                            localList[1] = item[1] * factor;
                            localList[2] = phase_p;

                            ret.Add(localList);
                        }
                    }
                }
            }
            else
            {
                throw new System.InvalidOperationException("WriteRblodcmb.BuildRblodcmbData -- Inconsistent load case, factor and phase data");
            }

            return ret;
        }

        public void FinalizeAndWrite(
            ISifResultWriter sifResultWriter,
            Rblodcmb rblodcmb,
            List<double[]> localList)
        {
            int res_id = rblodcmb.Ires;
            int incomplete = rblodcmb.Icompl;
            int num_comb = localList.Count;
            // Four header values plus three per entry. For example, two entries give a length of
            // 10, which is also stored as the first value.
            int length = (1 + 1 + 1 + 1) + num_comb * 3;
            double[] interpn = new double[length];

            interpn[0] = length;
            interpn[1] = res_id;
            interpn[2] = incomplete;
            interpn[3] = num_comb;

            int j = 4;
            for (int i = 0; i < num_comb; i++)
            {
                interpn[j++] = localList[i][0];
                interpn[j++] = localList[i][1];
                interpn[j++] = localList[i][2];
            }

            // This public overload writes through ISifResultWriter. The private overload below
            // builds the same layout but writes through SifWriter.
            sifResultWriter.WriteCard(SifCardFactory.Create(rblodcmb.Name, interpn));
        }

        private void GetData(
            SifWriter sifWriter, 
            SortedDictionary<int, ISifCard> rblodcmb, 
            SortedDictionary<int, List<KeyValuePair<int, double>>> loadMapData)
        {
            SortedDictionary<int, List<double[]>> globalList = FillMergerData(loadMapData);

            foreach (var item in rblodcmb)
            {
                ISifCard rblodcmbCard = item.Value;
                Rblodcmb rblodcmb_ = new Rblodcmb();
                rblodcmb_.Initialize(rblodcmbCard.Data);

                List<double[]> ret = BuildRblodcmbData(rblodcmb_, globalList);
                // Cards whose load cases are all absent from the mapping produce no entries and
                // are not written at all.
                if (ret.Count > 0)
                {
                    FinalizeAndWrite(sifWriter, rblodcmb_, ret);
                }
            }
        }

        private void FinalizeAndWrite(
            SifWriter sifWriter,
            Rblodcmb rblodcmb,
            List<double[]> localList)
        {
            int res_id = rblodcmb.Ires;
            int incomplete = rblodcmb.Icompl;
            int num_comb = localList.Count;
            int length = (1 + 1 + 1 + 1) + num_comb * 3;
            double[] interpn = new double[length];

            interpn[0] = length;
            interpn[1] = res_id;
            interpn[2] = incomplete;
            interpn[3] = num_comb;

            int j = 4;
            for (int i = 0; i < num_comb; i++)
            {
                interpn[j++] = localList[i][0];
                interpn[j++] = localList[i][1];
                interpn[j++] = localList[i][2];
            }

            sifWriter.WriteCard(SifCardFactory.Create(rblodcmb.Name, interpn), false);
        }
    }
}
