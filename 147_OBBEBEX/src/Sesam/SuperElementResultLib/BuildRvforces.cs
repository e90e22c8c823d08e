/*
 * Writes the RVFORCES cards of one result case for a set of elements. It takes each element's card
 * from the result data, renumbers it, and collects the RDPOINTS, RDIELCOR and RDFORCES cards it
 * refers to into sorted lists the caller shares across calls. Each card found is copied and given
 * the output element number. It goes through TransformRvforces only when the result transformation
 * is a reflection. A header card from CoreDefinitions.MinusDataTypeDefinition is written first,
 * then the cards in ascending order of output element number.
 */
using System;
using System.Collections.Generic;
using OBBEBEX.Sesam.Sif.Decoder;
using OBBEBEX.Sesam.SifApi.Core;
using OBBEBEX.Sesam.SifApi.DataTypes;
using OBBEBEX.Sesam.SuperElementResultApi;

namespace OBBEBEX.Sesam.SuperElementResultLib
{
    public class BuildRvforces
    {
        public void Write(KeyValuePair<int, Rdresref> resCase, SifWriter sifWriter, SortedDictionary<int, KeyValuePair<int, int>> elements,
            IModelDataAdapter modelDataAdapter, ResultDataAdapter resultDataAdapter, IResultTransformation resultTransformation, 
            SortedDictionary<ComparablePair<int>, Rdpoints> rdpointsList, SortedDictionary<int, ISifCard> rdielcorList, SortedDictionary<int, ISifCard> rdforcesList)
        {
            SortedDictionary<int, ISifCard> rvforceList = new SortedDictionary<int, ISifCard>();
            // The outer key is the element number used to look up result cards; the inner pair's
            // key is the element number written out.
            foreach (KeyValuePair<int, KeyValuePair<int, int>> element in elements)
            {
                ComparablePair<int> rvforceIndex = new ComparablePair<int>(resCase.Key, element.Key);
                if (resultDataAdapter.RVFORCES.TryGetValue(rvforceIndex, out var sifCardForceData))
                {
                    ISifCard tempRvforceList = SifCardFactory.Create(sifCardForceData.Ident);
                    tempRvforceList.SetData(sifCardForceData.Data);

                    // Slot 2 holds the element number, so it is overwritten with the output number
                    // before anything else reads the copy.
                    tempRvforceList.Data[2] = Convert.ToDouble(element.Value.Key);
                    // Slot 3 names the element's RDPOINTS card. Build adds it to rdpointsList
                    // under (this value, output number) only the first time, so repeats across
                    // elements or result cases reuse the stored one.
                    int rdpointsIspalt = Convert.ToInt32(sifCardForceData.Data[3]);
                    BuildRdpoints buildRdpoints = new BuildRdpoints();
                    buildRdpoints.Build(rdpointsIspalt, element, modelDataAdapter, resultDataAdapter, resultTransformation, rdpointsList, rdielcorList);
                    // Slot 4 names the RDFORCES card. It is copied into rdforcesList once, and
                    // skipped when the result data has no such card.
                    int rdforcesIndex = Convert.ToInt32(tempRvforceList.Data[4]);
                    if (!rdforcesList.ContainsKey(rdforcesIndex) && resultDataAdapter.RDFORCES.TryGetValue(rdforcesIndex, out var rdforcesTemp))
                    {
                        rdforcesList.Add(rdforcesIndex, rdforcesTemp);
                    }
                    if (resultTransformation.IsReflection())
                    {
                        ComparablePair<int> rdpointsIndex = new ComparablePair<int>(rdpointsIspalt, element.Value.Key);
                        // If either referenced card is missing, nothing is added, so this element
                        // is left out of the output.
                        if (rdpointsList.TryGetValue(rdpointsIndex, out var rdpointsTemp) && rdforcesList.TryGetValue(rdforcesIndex, out var rdforcesTemp2))
                        {
                            // In both branches, two elements sharing one output number make Add
                            // throw.
                            rvforceList.Add(element.Value.Key, resultTransformation.TransformRvforces(tempRvforceList, rdpointsTemp, rdforcesTemp2, resCase.Value.Icompl));
                        }
                    }
                    else
                    {
                        rvforceList.Add(element.Value.Key, tempRvforceList);
                    }
                }
            }
            if (rvforceList.Count > 0)
            {
                double[] values;
                // The header is written only when MinusDataTypeDefinition returns true for this
                // card name and count.
                if (CoreDefinitions.MinusDataTypeDefinition("RVFORCES", rvforceList.Count, out values))
                {
                    sifWriter.WriteCard(SifCardFactory.Create("RVFORCES", values), false);
                }

                foreach (var card in rvforceList)
                {
                    sifWriter.WriteCard(card.Value, false);
                }
            }
        }
    }
}
