/*
 * Builds the stress transformation input for one element of a result model. Get picks a case from
 * the element type of an RDPOINTS record and dispatches to one of three builders, which read node
 * coordinates, GELREF1 references, unit vectors, eccentricities and thicknesses for the element.
 * element.Key indexes the model file adapter, while element.Value indexes the result file's own
 * GELMNT1 and GCOORD groups; only the 2D builder reads the latter. When the result transformation
 * reports a reflection, the 2D builder reorders node coordinates and per-node thicknesses by the
 * element's reflected node permutation. GetSizeOfData and CheckForMissingConversions are separate
 * utilities used by the result writers.
 */
#region #using Directives

using OBBEBEX.Sesam.Sif.Decoder;
using OBBEBEX.Sesam.SifApi.Core;
using OBBEBEX.Sesam.SifApi.DataTypes;
using OBBEBEX.Sesam.Sif.FiniteElement.Data;
using OBBEBEX.Sesam.SuperElementResultApi;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

#endregion

namespace OBBEBEX.Sesam.SuperElementResultLib
{
    public static class WriteElementResultDataHelpersStatic
    {
        /// <summary>
        /// Returns an empty StressTransformationData for element types that need no transformation.
        /// Any type outside the four listed cases throws NotImplementedException carrying the
        /// element type number.
        /// </summary>
        public static StressTransformationData Get(
            Rdpoints rdpoints,
            KeyValuePair<int, int> element,
            ISifResultModelFileAdapter modelFileAdapter,
            IElementResultDataAdministrator adminElementResultData,
            IResultTransformation resultTransformation)
        {
            switch (StressTransformationData.GetStressTransformationType(rdpoints.Ieltyp))
            {
                case StressTransformationData.StressTransformationType.NoStressTransformation:
                    return new StressTransformationData();
                case StressTransformationData.StressTransformationType.Truss2NodesStressTransformation:
                    return GetStressTransformationDataTruss(element, modelFileAdapter);
                case StressTransformationData.StressTransformationType.Beam3NodesStressTransformation:
                    return GetStressTransformationData(element, modelFileAdapter);
                case StressTransformationData.StressTransformationType.Element2DStressTransformation:
                    // Only the 2D case reads the result file administrator and the reflection flag
                    // from the transformation.
                    return GetStressTransformationData(element, modelFileAdapter, adminElementResultData, resultTransformation.IsReflection());
                default:
                    throw new NotImplementedException("NotImplementedException -- WriteElementResultDataHelpersStatic.GetStressTransformationDataForRdpoints -- no stress transformation exists for this element type: " + rdpoints.Ieltyp);
            }
        }

        /// <summary>
        /// Returns the smaller of the allocated and assigned word counts of the named data group,
        /// so a partly filled table is sized by what was actually assigned. For example, 1000 words
        /// allocated and 640 assigned gives 640.
        /// </summary>
        public static int GetSizeOfData(
            string name,
            IResultDataAdministrator resultFileAdm)
        {
            IDataGroupTableDimension allocatedDimension = resultFileAdm.GetAllocatedDimension(name);
            IDataGroupTableDimension assignedDimension = resultFileAdm.GetAssignedDimension(name);
            long wordsToReadAllocated = DataGroupTableDimensionHelpers.GetWordsToRead(allocatedDimension.First, allocatedDimension.Second, allocatedDimension.Third);
            long wordsToReadAssigned = DataGroupTableDimensionHelpers.GetWordsToRead(assignedDimension.First, assignedDimension.Second, assignedDimension.Third);
            return (int)Math.Min(wordsToReadAllocated, wordsToReadAssigned);
        }

        /// <summary>
        /// A truss needs only the coordinates of its nodes, read in Nodin order without reflection.
        /// </summary>
        public static StressTransformationData GetStressTransformationDataTruss(
            KeyValuePair<int, int> element,
            ISifResultModelFileAdapter modelFileAdapter)
        {
            // Truss element
            Gelmnt1 gelmnt1 = new Gelmnt1(modelFileAdapter.Get("GELMNT1 ", element.Key), false);
            List<Gcoord> gcoords = GetGcoord(gelmnt1, modelFileAdapter, false);

            return new StressTransformationData(gcoords);
        }

        /// <summary>
        /// Beam case: coordinates, unit vectors chosen by GELREF1, and one eccentricity per node.
        /// None of these lists is reflected.
        /// </summary>
        public static StressTransformationData GetStressTransformationData(
            KeyValuePair<int, int> element,
            ISifResultModelFileAdapter modelFileAdapter)
        {
            Gelmnt1 gelmnt1 = new Gelmnt1(modelFileAdapter.Get("GELMNT1 ", element.Key), false);
            List<Gcoord> gcoords = GetGcoord(gelmnt1, modelFileAdapter, false);
            Gelref1 gelref1 = new Gelref1(gelmnt1.Eltyp, modelFileAdapter.Get("GELREF1 ", element.Key), false);
            // TransnoOpt selects the mode. Negative reads per-node vectors from Transno, positive
            // is itself the index of one shared GUNIVEC, and zero throws.
            List<Gunivec> gunivecs = GetGunivec(element.Key, gelref1.TransnoOpt, gelref1, modelFileAdapter, gelmnt1.NumberOfNodes);
            List<Geccen> geccens = GetGeccen(gelmnt1, gelref1, modelFileAdapter);

            return new StressTransformationData(gcoords, gunivecs, geccens);
        }

        /// <summary>
        /// Returns thicknesses and coordinates from the model file, both reordered when
        /// isReflection is set. It also returns a second coordinate list, taken from the result
        /// file's GELMNT1 at element.Value and never reordered.
        /// </summary>
        public static StressTransformationData GetStressTransformationData(
            KeyValuePair<int, int> element,
            ISifResultModelFileAdapter modelFileAdapter,
            IElementResultDataAdministrator adminElementResultData,
            bool isReflection)
        {
            Gelmnt1 gelmnt1 = new Gelmnt1(modelFileAdapter.Get("GELMNT1 ", element.Key), false);
            List<Gcoord> gcoords = GetGcoord(gelmnt1, modelFileAdapter, isReflection);
            Gelref1 gelref1 = new Gelref1(gelmnt1.Eltyp, modelFileAdapter.Get("GELREF1 ", element.Key), false);
            List<Gelth> gelths = GetGelth(gelmnt1, gelref1, modelFileAdapter, isReflection);

            bool fillDataInMemory;
            // Only the first card of the GELMNT1 group is used. The flag returned through
            // fillDataInMemory is not read afterwards.
            List<Gcoord> gcoords_1 = GetGcoord(new Gelmnt1(adminElementResultData.ResultFileAdm.GetDataGroupOnIndex("GELMNT1 ", element.Value, true, out fillDataInMemory)[0].Data, false), adminElementResultData);

            return new StressTransformationData(gelths, gcoords, gcoords_1);
        }

        #region Private methods

        /// <summary>
        /// Writers call this after handling a data type, passing its name. The name is removed only
        /// while the global SuperElementResultOperation.CheckForMissingConversions switch is on,
        /// and a name that is not present is left alone.
        /// </summary>
        static public void CheckForMissingConversions(string name, ConcurrentDictionary<string /* Name */, int /* Index of element or node */> missingConversions)
        {
            if (SuperElementResultOperation.CheckForMissingConversions && missingConversions.ContainsKey(name))
            {
                missingConversions.TryRemove(name, out _);
            }
        }

        static List<Gcoord> GetGcoord(
            Gelmnt1 gelmnt1,
            ISifResultModelFileAdapter modelFileAdapter,
            bool isReflection)
        {
            List<Gcoord> gcoords = new List<Gcoord>();
            if (isReflection)
            {
                // The permutation holds positions into Nodin, not node numbers. For example,
                // permutation [0, 2, 1] on Nodin [10, 20, 30] reads nodes 10, 30, 20.
                int[] sortOrder = gelmnt1.GetReflectedNodePermutation();

                foreach (var i in sortOrder)
                {
                    Gcoord gcoord = new Gcoord(modelFileAdapter.GetGcoord(gelmnt1.Nodin[i]), false);
                    gcoords.Add(gcoord);
                }
            }
            else
            {
                foreach (int nodeNumber in gelmnt1.Nodin)
                {
                    Gcoord gcoord = new Gcoord(modelFileAdapter.GetGcoord(nodeNumber), false);
                    gcoords.Add(gcoord);
                }
            }
            return gcoords;
        }

        /// <summary>
        /// Reads coordinates from the result file rather than the model file. Each node must
        /// resolve to exactly one GCOORD card: zero or several cards throw ApplicationException.
        /// </summary>
        static List<Gcoord> GetGcoord(
            Gelmnt1 gelmnt1,
            IElementResultDataAdministrator adminElementResultData)
        {
            List<Gcoord> gcoords = new List<Gcoord>();
            foreach (int nodeNumber in gelmnt1.Nodin)
            {
                List<ISifCard> gcoord = adminElementResultData.ResultFileAdm.GetDataGroupOnIndex("GCOORD  ", nodeNumber, true, out _);
                if (gcoord.Count == 1)
                {
                    Gcoord gc = new Gcoord(gcoord[0].Data, false);
                    gcoords.Add(gc);
                }
                else
                {
                    throw new ApplicationException("WriteElementResultDataHelpersStatic.GetGcoord -- no legal data found for global node number = " + nodeNumber.ToString(System.Globalization.CultureInfo.InvariantCulture));
                }
            }
            return gcoords;
        }

        static List<Gunivec> GetGunivec(
            int elementNumber,
            int gunivecTransnoOpt,
            Gelref1 gelref1,
            ISifResultModelFileAdapter modelFileAdapter,
            int numberOfNodes)
        {
            List<Gunivec> gunivecs = new List<Gunivec>();
            if (gunivecTransnoOpt < 0)
            {
                // nodal transformation
                int ni = 0;
                foreach (int transno in gelref1.Transno)
                {
                    // Transno may hold more entries than the element has nodes, and only the first
                    // numberOfNodes entries are read. For example, 3 nodes and 4 entries give 3
                    // vectors.
                    if (ni < numberOfNodes)
                    {
                        Gunivec gunivec = new Gunivec(modelFileAdapter.Get("GUNIVEC ", transno), false);
                        gunivecs.Add(gunivec);
                    }
                    ni++;
                }
            }
            else if (gunivecTransnoOpt > 0)
            {
                // local transformation
                Gunivec gunivec = new Gunivec(modelFileAdapter.Get("GUNIVEC ", gunivecTransnoOpt), false);
                gunivecs.Add(gunivec);
            }
            else
            {
                // A TransnoOpt of zero names neither a nodal nor a local transformation, so no
                // unit vector can be built.
                throw new ApplicationException("WriteElementResultDataHelpersStatic.GetGunivec -- no nodal transformation found for element type 23, element number = " + elementNumber.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }

            return gunivecs;
        }

        static List<Geccen> GetGeccen(
            Gelmnt1 gelmnt1,
            Gelref1 gelref1,
            ISifResultModelFileAdapter modelFileAdapter)
        {
            List<Geccen> geccens = new List<Geccen>();
            int numberOfNodes = gelmnt1.NumberOfNodes;

            // With a single eccentricity, the same Geccen instance is added once per node. The
            // list length therefore always equals the node count.
            if (gelref1.OneEccentricity)
            {
                Geccen geccen;
                // A non-positive first index selects the fixed placeholder array instead of a
                // lookup.
                if (gelref1.Eccno[0] > 0)
                {
                    geccen = new Geccen(modelFileAdapter.Get("GECCEN  ", gelref1.Eccno[0]), false);
                }
                else
                {
                    geccen = new Geccen(new double[] { -1, 0, 0, 0 }, false);
                }
                for (int i = 0; i < numberOfNodes; i++)
                    geccens.Add(geccen);
            }
            else
            {
                // In the per-node branch, only an index of exactly zero selects the placeholder.
                // Any other value is passed to the adapter.
                for (int i = 0; i < numberOfNodes; i++)
                    geccens.Add(new Geccen(
                        gelref1.Eccno[i] == 0 ?
                            new double[] { -1, 0, 0, 0 }
                            : modelFileAdapter.Get("GECCEN  ", gelref1.Eccno[i])
                        , false));
            }
            return geccens;
        }

        static List<Gelth> GetGelth(
            Gelmnt1 gelmnt1,
            Gelref1 gelref1,
            ISifResultModelFileAdapter modelFileAdapter,
            bool isReflection)
        {
            List<Gelth> gelths = new List<Gelth>();
            int numberOfNodes = gelmnt1.NumberOfNodes;

            // With a single thickness, one Gelth read from Geono[0] is shared by every node, so
            // reflection has no effect on it.
            if (gelref1.OneThickness)
            {
                Gelth gelth = new Gelth(modelFileAdapter.GetGelth(gelref1.Geono[0]), false);
                for (int i = 0; i < numberOfNodes; i++)
                    gelths.Add(gelth);
            }
            else if (isReflection)
            {
                // This is the same permutation used for the coordinates. Position i in both lists
                // therefore refers to the same node after reflection.
                int[] sortOrder = gelmnt1.GetReflectedNodePermutation();
                foreach (var i in sortOrder) {
                    gelths.Add(new Gelth(modelFileAdapter.GetGelth(gelref1.Geono[i]), false));
                }
            }
            else
            {
                // Reads one thickness per node from Geono in node order, so Geono must hold at
                // least numberOfNodes entries.
                for (int i = 0; i < numberOfNodes; i++)
                    gelths.Add(new Gelth(modelFileAdapter.GetGelth(gelref1.Geono[i]), false));
            }
            return gelths;
        }
        #endregion
    }
}
