using System;
using System.Collections.Generic;
using OBBEBEX.Sesam.Sif.FiniteElement.Data;
using OBBEBEX.Sesam.SifApi.Core;
using OBBEBEX.Sesam.SifApi.DataTypes;
using OBBEBEX.Sesam.SuperElementResultApi;

namespace OBBEBEX.Sesam.SuperElementResultLib
{
    /// <summary>
    /// Builds the RDPOINTS card and the relevant data from card RDIELCOR
    /// </summary>
    public class BuildRdpoints
    {
        /// <summary>
        /// Build method: 
        /// - Reads the RDPOINTS card and transforms it.
        /// - Saves the RDPOINTS card and the RDIELCOR card it refers to.
        /// </summary>
        /// <param name="ispalt">From another card</param>
        /// <param name="element">Element number in SE and original element number as a pair</param>
        /// <param name="modelDataAdapter">Interface to the file holding model information</param>
        /// <param name="resultDataAdapter">ResultDataAdapter holding data read from result file</param>
        /// <param name="resultTransformation">Handles the result transformation calculations</param>
        /// <param name="rdpointsList">List of RDPOINTS to be updated</param>
        /// <param name="rdielcorList">RDIELCOR list to be updated</param>
        public void Build(
            int ispalt,
            KeyValuePair <int, KeyValuePair <int, int>> element,
            IModelDataAdapter modelDataAdapter,
            ResultDataAdapter resultDataAdapter,
            IResultTransformation resultTransformation,
            SortedDictionary<ComparablePair<int>, Rdpoints> rdpointsList,
            SortedDictionary<int, ISifCard> rdielcorList)
        {
            // The list is keyed by the original element number, so the same record reached from
            // several substructure elements mapping to one original number is built only once.
            ComparablePair <int> id = new ComparablePair <int>(ispalt, element.Value.Key);

            // The stored record is looked up by the substructure element number, while the built
            // record is keyed by the original number. An existing entry or a missing stored record
            // leaves both lists unchanged.
            if (!rdpointsList.ContainsKey(id) && resultDataAdapter.RDPOINTS.TryGetValue(new ComparablePair <int>(ispalt, element.Key), out var rdpointsTemp))
            {
                var rdpoints = new Rdpoints();

                // This writes the original element number into field 2 of the stored record
                // itself, so a later read of the same stored record already sees the renumbered
                // value.
                rdpointsTemp.Data[2] = Convert.ToDouble(element.Value.Key);
                // Renumbering happens before Initialize so that the built record carries the
                // original element number.
                rdpoints.Initialize(rdpointsTemp.Data);

                // The transformation data is picked from the element type. An element type without
                // points or without a known transformation throws here, before anything is added
                // to the list.
                resultTransformation.TransformRdpoints(rdpoints, element, modelDataAdapter,
                    GetStressTransformationData(rdpoints, element, modelDataAdapter, resultDataAdapter, resultTransformation));
                // Update runs after the transformation so that the changed values, including
                // Icoref, are current when read below.
                rdpoints.Update();

                rdpointsList.Add(id, rdpoints);
                // Only RDIELCOR cards referenced by a newly built record are collected, each at
                // most once per key.
                int key = rdpoints.Icoref;
                if (!rdielcorList.ContainsKey(key) && resultDataAdapter.RDIELCOR.TryGetValue(key, out var rdielcorTemp))
                {
                    rdielcorList.Add(key, rdielcorTemp);
                }
            }
        }

        /// <summary>
        /// Transform RDPOINTS
        /// </summary>
        /// <param name="element">Element number in SE and original element number as a pair</param>
        /// <param name="rdpoints">RDPOINTS to be transformed</param>
        /// <param name="resultTransformation">Handles the result transformation calculations</param>
        /// <param name="modelFileAdapter">Interface to the file holding model information</param>
        /// <param name="stressTransformationData">Data used during the result transformation</param>
        /// <param name="whichRdielcorToWrite">Which RDIELCOR card is to be written by the RDPOINTS-card</param>
        public static void Transform(KeyValuePair <int, int> element, Rdpoints rdpoints, IResultTransformation resultTransformation, 
            ISifResultModelFileAdapter modelFileAdapter, StressTransformationData stressTransformationData, SortedSet <int> whichRdielcorToWrite)
        {
            // The record is updated before Icoref is read, so the RDIELCOR that gets written
            // matches the transformed record.
            resultTransformation.TransformRdpoints(rdpoints, element, modelFileAdapter, stressTransformationData);
            rdpoints.Update();
            whichRdielcorToWrite.Add(rdpoints.Icoref);
        }

        /// <summary>
        /// Stress transform data used during the result transformation
        /// </summary>
        /// <returns>StressTransformationData</returns>
        public static StressTransformationData GetStressTransformationData(Rdpoints rdpoints, KeyValuePair <int, KeyValuePair <int, int>> element, IModelDataAdapter modelDataAdapter, ResultDataAdapter resultDataAdapter, IResultTransformation resultTransformation)
        {
            // Element types without points are rejected before the transformation type is chosen.
            if (CoreDefinitions.HasRdpoints(rdpoints.Ieltyp))
            {
                if (StressTransformationData.GetStressTransformationType(rdpoints.Ieltyp) == StressTransformationData.StressTransformationType.NoStressTransformation)
                {
                    // Shell elements need no model geometry, so this uses the parameterless data.
                    return new StressTransformationData();
                }
                else if (StressTransformationData.GetStressTransformationType(rdpoints.Ieltyp) == StressTransformationData.StressTransformationType.Truss2NodesStressTransformation)
                {
                    // This path uses unit vectors and eccentricities from the model.
                    return new StressTransformationData(element, modelDataAdapter.Gelmnt1.Value, modelDataAdapter.Gelref1.Value, modelDataAdapter.Gcoord.Value, modelDataAdapter.Gunivec.Value, modelDataAdapter.Geccen.Value);
                }
                else if (StressTransformationData.GetStressTransformationType(rdpoints.Ieltyp) == StressTransformationData.StressTransformationType.Element2DStressTransformation)
                {
                    // The beam path also needs the element thicknesses, the result-file element
                    // and coordinate data, and the reflection flag.
                    return new StressTransformationData(element, modelDataAdapter.Gelmnt1.Value, modelDataAdapter.Gelref1.Value, modelDataAdapter.Gcoord.Value, modelDataAdapter.Gelth.Value,
                        resultDataAdapter.GELMNT1, resultDataAdapter.GCOORD, resultTransformation.IsReflection());
                }
                else
                {
                    throw new NotImplementedException("BuildRdpoints.GetStressTransformationData -- no stress transformation exists for this element type: " + rdpoints.Ieltyp);
                }
            }
            else
            {
                throw new ApplicationException("BuildRdpoints.GetStressTransformationData -- this element type does not define rdpoints: " + rdpoints.Ieltyp);
            }
        }
    }
}
