/*
 * Writes the RVSTRESS cards of one result case, always replacing each card with its transformed
 * form. The constructor stores the result data, transformation and model data, which Write and
 * TransformStresses share. For each element with a card in the result data, Write copies and
 * renumbers it and lets BuildRdpoints add the matching RDPOINTS and RDIELCOR cards. It then
 * records the referenced RDSTRESS card and stores the result of TransformRvstress. A header card
 * precedes the transformed cards, which are written in ascending order of output element number.
 */
using System;
using System.Collections.Generic;
using OBBEBEX.Sesam.Sif.Decoder;
using OBBEBEX.Sesam.Sif.FiniteElement.Data;
using OBBEBEX.Sesam.SifApi.Core;
using OBBEBEX.Sesam.SifApi.DataTypes;
using OBBEBEX.Sesam.SuperElementResultApi;

namespace OBBEBEX.Sesam.SuperElementResultLib
{
    public class BuildRvstress
    {
        private ResultDataAdapter ResultDataAdapter { get; }
        private IResultTransformation ResultTransformation { get; }
        private IModelDataAdapter ModelDataAdapter { get; }

        public BuildRvstress(ResultDataAdapter resultDataAdapter, IResultTransformation resultTransformation, IModelDataAdapter modelDataAdapter)
        {
            ResultDataAdapter = resultDataAdapter;
            ResultTransformation = resultTransformation;
            ModelDataAdapter = modelDataAdapter;
        }

        /// <summary>
        /// rdpointsList, rdielcorList and rdstressList belong to the caller and grow across calls;
        /// rvstressList holds only this result case.
        /// </summary>
        public void Write(KeyValuePair<int, Rdresref> resCase, SifWriter sifWriter, SortedDictionary<int, KeyValuePair<int, int>> elements, SortedDictionary<ComparablePair<int>, Rdpoints> rdpointsList, 
            SortedDictionary<int, ISifCard> rdielcorList, SortedDictionary<int, ISifCard> rdstressList)
        {
            SortedDictionary<int, ISifCard> rvstressList = new SortedDictionary<int, ISifCard>();
            foreach (KeyValuePair<int, KeyValuePair<int, int>> element in elements)
            {
                ComparablePair<int> rvstressIndex = new ComparablePair<int>(resCase.Key, element.Key);
                if (this.ResultDataAdapter.RVSTRESS.TryGetValue(rvstressIndex, out var sifCardStressData))
                {
                    ISifCard tempRvstressList = SifCardFactory.Create(sifCardStressData.Ident);
                    tempRvstressList.SetData(sifCardStressData.Data);

                    tempRvstressList.Data[2] = Convert.ToDouble(element.Value.Key);
                    // Slot 3 names the RDPOINTS card and slot 4 the RDSTRESS card. Both must be
                    // gathered here because TransformStresses reads them.
                    int rdpointsIspalt = Convert.ToInt32(sifCardStressData.Data[3]);
                    BuildRdpoints buildRdpoints = new BuildRdpoints();
                    buildRdpoints.Build(rdpointsIspalt, element, ModelDataAdapter, ResultDataAdapter, ResultTransformation, rdpointsList, rdielcorList);
                    int rdstressIndex = Convert.ToInt32(tempRvstressList.Data[4]);
                    // An RDSTRESS card absent from both the list and the result data is not
                    // stopped here; TransformStresses then throws.
                    if (!rdstressList.ContainsKey(rdstressIndex) && this.ResultDataAdapter.RDSTRESS.TryGetValue(rdstressIndex, out ISifCard rdstressTemp))
                    {
                        rdstressList.Add(rdstressIndex, rdstressTemp);
                    }

                    // The pair passed on is (RDPOINTS number, RDSTRESS number). A second element
                    // with the same output number makes Add throw.
                    rvstressList.Add(element.Value.Key, TransformStresses(new KeyValuePair<int, int>(rdpointsIspalt, rdstressIndex), element, tempRvstressList, rdstressList, resCase.Value.Icompl));
                }
            }
            if (rvstressList.Count > 0)
            {
                if (CoreDefinitions.MinusDataTypeDefinition("RVSTRESS", rvstressList.Count, out var values))
                {
                    sifWriter.WriteCard(SifCardFactory.Create("RVSTRESS", values), false);
                }

                foreach (var card in rvstressList)
                {
                    sifWriter.WriteCard(card.Value, false);
                }
            }
        }

        /// <summary>
        /// Builds a fresh Rdpoints from the RDPOINTS card held in the result data, keyed by the
        /// lookup element number, instead of the transformed one in rdpointsList. It then hands
        /// that Rdpoints, the RDSTRESS card and the element geometry to TransformRvstress.
        /// </summary>
        private ISifCard TransformStresses(KeyValuePair<int, int> rdPointRdStressId, KeyValuePair<int, KeyValuePair<int, int>> element, ISifCard sifCardStressData, SortedDictionary<int, ISifCard> rdstressList, int icompl)
        {
            ComparablePair<int> rdpointsIndex = new ComparablePair<int>(rdPointRdStressId.Key, element.Key);
            if (ResultDataAdapter.RDPOINTS.TryGetValue(rdpointsIndex, out ISifCard rdpointsTemp))
            {
                if (rdstressList.TryGetValue(rdPointRdStressId.Value, out ISifCard rdstressTemp))
                {
                    Rdpoints rdpoints = new Rdpoints();
                    // This changes the card obtained from the result data, writing the same output
                    // number that Build already set.
                    rdpointsTemp.Data[2] = Convert.ToDouble(element.Value.Key);
                    rdpoints.Initialize(rdpointsTemp.Data);
                    // Always uses the constructor taking Gelth and the result-file GELMNT1 and
                    // GCOORD, without checking the element type as GetStressTransformationData
                    // does.
                    StressTransformationData stressTransformationData = new StressTransformationData(element, ModelDataAdapter.Gelmnt1.Value, ModelDataAdapter.Gelref1.Value, ModelDataAdapter.Gcoord.Value, 
                        ModelDataAdapter.Gelth.Value, ResultDataAdapter.GELMNT1, ResultDataAdapter.GCOORD, ResultTransformation.IsReflection());

                    return ResultTransformation.TransformRvstress(sifCardStressData, rdstressTemp, rdpoints, stressTransformationData, icompl, 0);
                }
                else
                {
                    // Reached when the RDSTRESS card was in neither rdstressList nor the result
                    // data.
                    throw new InvalidOperationException("BuildRvstress.TransformStresses.rdstressList.TryGetValue -- Rdstress not found");
                }
            }
            else
            {
                throw new InvalidOperationException("BuildRvstress::TransformStresses.rdpointsList.TryGetValue -- Rdpoints not found");
            }
        }
    }
}
