/*
 * Gathers the per-node data that stress transformation of one element needs: coordinates in the S
 * and G systems, thicknesses, unit local axes and eccentricities. GetStressTransformationType maps
 * an element type to a transformation kind. Each constructor fills only the properties it needs
 * and leaves the rest null. The table-driven constructors look up the element's Gelmnt1 card by
 * number and decode its Gelref1 card into per-node reference numbers (Eccno, Transno, Geono). They
 * then resolve each number in the matching sorted dictionary and throw when a card is missing.
 * With isReflection set, node order follows the permutation returned by
 * GetReflectedNodePermutation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using OBBEBEX.Sesam.Sif.FiniteElement.Base;
using OBBEBEX.Sesam.SifApi.Core;
using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;
using OBBEBEX.Sesam.SifApi.DataTypes;

// ReSharper disable once CheckNamespace
namespace OBBEBEX.Sesam.Sif.FiniteElement.Data
{
	/// <summary>
	/// Contain methods and properties related to calculation of stress transformation.
	/// </summary>
	public class StressTransformationData
	{
		/// <summary>
		/// Determines the type of stress transformation data for an element type <see cref="T:OBBEBEX.Sesam.SifApi.DataTypes.Gelmnt1Types.Eltyp" />.
		/// </summary>
		/// <param name="elementType">type of element.</param>
		/// <exception cref="NotImplementedException"></exception>
		public static StressTransformationType GetStressTransformationType(SesamFiniteElementType elementType)
		{
			// Any element type not listed here reaches the default branch and throws, so a new
			// element type must be added to one of these groups before it can be classified.
			switch (elementType)
			{
				case SesamFiniteElementType.TriM:
				case SesamFiniteElementType.TriM6N:

				case SesamFiniteElementType.QuadM:
				case SesamFiniteElementType.QuadM8N:
				case SesamFiniteElementType.QuadM9N:

				case SesamFiniteElementType.QuadAM:
				case SesamFiniteElementType.QuadAM8N:
				case SesamFiniteElementType.QuadAM9N:

				case SesamFiniteElementType.ShellRing:
				case SesamFiniteElementType.ShellCone:
				case SesamFiniteElementType.ShellCylinder:
				case SesamFiniteElementType.ShellTorus:
					// The twelve stacked labels above fall through to this single result.
					return StressTransformationType.Element2DStressTransformation;

					case SesamFiniteElementType.TESS:                   // 10 	Truss between 2 nodes (E_BEAM/BAR_2)
					return StressTransformationType.Truss2NodesStressTransformation;

				case SesamFiniteElementType.BTSS:             // 23 	Spring beam element with 3 nodes (E_BEAM/BS3) 
					return StressTransformationType.Beam3NodesStressTransformation;

				case SesamFiniteElementType.BEAS:          // 15 	Fiber element    
				case SesamFiniteElementType.GSPR:     // 18 	X-Beam cross-section with multiple elements
				case SesamFiniteElementType.LHEX:     // 21 	General 3D beam cross-section with multiple elements (E_BEAM_FIBER/FIBER_XD_MULTIPLE)
				case SesamFiniteElementType.GLSH:       // 40 	Analytical truss (2 nodes) element  (E_BEAM/BAR_2_AN)
					// These four types share the default kind through stacked case labels.
					return StressTransformationType.DefaultStressTransformation;

				default:
					throw new NotImplementedException($"StressTransformationData.GetStressTransformationType -- Not defined for element type = {elementType}");
			}
		}

		/// <summary>
		/// Represent the possible types of stress transformation.
		/// </summary>
		public enum StressTransformationType
		{
			/// <summary>
			/// GetStressTransformationType never returns this value; for unlisted types it throws
			/// instead.
			/// </summary>
			NoStressTransformation,
			Beam3NodesStressTransformation,
			Truss2NodesStressTransformation,
			Element2DStressTransformation,
			DefaultStressTransformation
		}

		/// <summary>
		/// Default constructor for the <see cref="StressTransformationData"></see> class.
		/// </summary>
		public StressTransformationData() { }

		/// <summary>
		/// Constructor for the SpringBean3Node elements.
		/// </summary>
		public StressTransformationData(List<Gcoord> listOfGcoord)
		{
			// Stores the caller's list reference, so later changes to that list show through
			// NodeCoordinatesInS. All other properties stay null.
			NodeCoordinatesInS = listOfGcoord;
		}

		/// <summary>
		/// Constructor for the 3-noded beam stress transformation.
		/// </summary>
		[SuppressMessage("ReSharper","PossibleNullReferenceException")]
		public StressTransformationData(List<Gcoord> listOfGcoord, List<Gunivec> listOfGunivec, List<Geccen> geccenListS)
		{
			// Eccentricities accept either three entries, one per node, or one entry shared by all
			// three nodes; any other non-zero count throws. Example: a single Geccen in gives a
			// three-element list that holds that same instance three times.
			if (geccenListS.Count > 0)
			{
				switch (geccenListS.Count)
				{
					case 3:
						NodeEccentricities = geccenListS;
						break;
					case 1:
						NodeEccentricities = new List<Geccen> { geccenListS[0], geccenListS[0], geccenListS[0] };
						break;
					default:
						throw new ApplicationException($"StressTransformationData.For 3-noded beam - Number of eccentricities = {geccenListS.Count.ToString(CultureInfo.InvariantCulture)}");
				}
			}
			else
			{
				// With no eccentricity given, all three nodes share one default Geccen built from
				// the same fixed four values used elsewhere in this class.
				var e = new Geccen();
				e.InitializeSif(new[] { -1.0, 0.0, 0.0, 0.0 });
				NodeEccentricities = new List<Geccen> { e, e, e };
			}

			// Unit vectors follow the same three-or-one rule, except that an empty list is also an
			// error, since there is no default axis.
			if (listOfGunivec.Count > 0)
			{
				switch (listOfGunivec.Count)
				{
					case 3:
						NodeUnitLocalAxes = listOfGunivec;
						break;
					case 1:
						NodeUnitLocalAxes = new List<Gunivec> { listOfGunivec[0], listOfGunivec[0], listOfGunivec[0] };
						break;
					default:
						throw new ApplicationException($"StressTransformationData.For 3-noded beam - Number of unit vectors = {listOfGunivec.Count.ToString(CultureInfo.InvariantCulture)}");
				}
			}
			else
				throw new ApplicationException($"StressTransformationData.For 3-noded beam - Number of unit vectors = {listOfGunivec.Count.ToString(CultureInfo.InvariantCulture)}");

			// Coordinates must number exactly three. This check runs last, so a bad eccentricity
			// or unit-vector count is reported first.
			if (listOfGcoord.Count == 3)
			{
				NodeCoordinatesInS = listOfGcoord;
			}
			else
			{
				throw new ApplicationException($"StressTransformationData.For 3-noded beam - Number of coordinates = {listOfGcoord.Count.ToString(CultureInfo.InvariantCulture)}");
			}
		}

		/// <summary>
		/// Constructor for the 2-noded Truss stress transformation.
		/// </summary>
		public StressTransformationData(KeyValuePair<int, KeyValuePair<int, int>> element, SortedDictionary<int, Gelmnt1> gelmnt1ListS, SortedDictionary<int, ISifCard> gelref1ListS, SortedDictionary<int, Gcoord> gcoordListS, SortedDictionary<int, Gunivec> gunivecListS, SortedDictionary<int, Geccen> geccenListS)
		{
			// element.Value.Key is the element number used for every lookup in this constructor;
			// element.Key and element.Value.Value are not read here.
			if (geccenListS.Count > 0)
			{
				NodeEccentricities = GetNodeEccentricities(element.Value.Key, gelmnt1ListS, gelref1ListS, geccenListS);
			}
			else
			{
				var c = new Geccen();
				c.InitializeSif(new[] { -1.0, 0.0, 0.0, 0.0 });
				// This fallback always has three entries, whatever the element's node count.
				NodeEccentricities = new List<Geccen> { c, c, c };
			}

			// Unit vectors have no fallback: a missing Gelmnt1, Gelref1 or Gunivec card throws. No
			// lookup here passes isReflection, so nodes keep their stored order.
			NodeUnitLocalAxes = GetNodeUnitLocalAxes(element.Value.Key, gelmnt1ListS, gelref1ListS, gunivecListS);
			NodeCoordinatesInS = GetNodeCoordinates(element.Value.Key, gelmnt1ListS, gcoordListS);
		}

		/// <summary>
		/// Constructor for 2D element sress transformation data
		/// </summary>
		public StressTransformationData(KeyValuePair<int, KeyValuePair<int, int>> element, SortedDictionary<int, Gelmnt1> gelmnt1ListS, SortedDictionary<int, ISifCard> gelref1ListS, SortedDictionary<int, Gcoord> gcoordListS, SortedDictionary<int, Gelth> gelthList, SortedDictionary<int, Gelmnt1> gelmnt1ListG, SortedDictionary<int, Gcoord> gcoordListG, bool isReflection)
		{
			// element.Value.Key indexes the S tables and element.Key the G tables. The reflection
			// flag reorders the S thicknesses and S coordinates, but the G coordinates keep
			// Gelmnt1 node order.
			NodeThickness = GetNodeThicknesses(element.Value.Key, gelmnt1ListS, gelref1ListS, gelthList, isReflection);
			NodeCoordinatesInG = GetNodeCoordinates(element.Key, gelmnt1ListG, gcoordListG);
			NodeCoordinatesInS = GetNodeCoordinates(element.Value.Key, gelmnt1ListS, gcoordListS, isReflection);
		}

		/// <summary>
		/// Constructor where all data is given
		/// </summary>
		public StressTransformationData(List<Gelth> gelthListS, List<Gcoord> gcoordListS, List<Gcoord> gcoordListG)
		{
			// The list references are stored as given; unit axes and eccentricities stay null.
			NodeThickness = gelthListS;
			NodeCoordinatesInS = gcoordListS;
			NodeCoordinatesInG = gcoordListG;
		}

		/// <summary>
		/// Node thicknesses (<see cref="Gelth"></see>) list for this element.
		/// </summary>
		public List<Gelth> NodeThickness { get; }

		/// <summary>
		/// Nodal coordinates(<see cref="Gcoord"></see>) in the G system for this element.
		/// </summary>
		public List<Gcoord> NodeCoordinatesInG { get; }

		/// <summary>
		/// Nodal coordinates(<see cref="Gcoord"></see>) in the S system for this element.
		/// </summary>
		public List<Gcoord> NodeCoordinatesInS { get; }

		/// <summary>
		/// Nodal unit vectors.
		/// </summary>
		public List<Gunivec> NodeUnitLocalAxes { get; }

		/// <summary>
		/// Nodal eccentricities.
		/// </summary>
		public List<Geccen> NodeEccentricities { get; }

		/// <summary>
		/// Resolves one Geccen per node. The Gelref1 card is decoded against the element type. Then
		/// either a single eccentricity number is repeated for every node, or each node's own
		/// number is looked up in turn. An element without a Gelmnt1 or Gelref1 card throws.
		/// </summary>
		private List<Geccen> GetNodeEccentricities(int elementNumber, SortedDictionary<int, Gelmnt1> gelmnt1List, SortedDictionary<int, ISifCard> gelref1List, SortedDictionary<int, Geccen> geccenList, bool isReflection = false)
		{
			List<Geccen> result = new List<Geccen>();

			if (gelmnt1List.TryGetValue(elementNumber, out Gelmnt1 gelmntCard))
			{
				if (gelref1List.TryGetValue(elementNumber, out ISifCard gelref1Card))
				{
					int numberOfRelevantNodes = gelmntCard.NumberOfNodes;
					var gelref1 = new Gelref1(gelmntCard.Eltyp, gelref1Card.Data, true);

					int[] eccentrityNumbers = gelref1.Eccno;
					if (gelref1.OneEccentricity)
					{
						// A single number of zero or less means no eccentricity, so every node
						// gets the default Geccen; a positive number must exist in geccenList.
						// Example: Eccno[0] = 7 on a 3-node element gives the Geccen numbered 7
						// three times.
						if (eccentrityNumbers[0] > 0)
						{
							if (geccenList.TryGetValue(eccentrityNumbers[0], out Geccen geccen))
							{
								for (int i = 0; i < numberOfRelevantNodes; i++)
								{
									result.Add(geccen);
								}
							}
							else
								throw new ArgumentNullException("StressTransformationData.GetNodeEccentricities.gelref1List.TryGetValue -- Geccen not found");
						}
						else
						{
							var e = new Geccen();
							e.InitializeSif(new[] { -1.0, 0.0, 0.0, 0.0 });

							for (int i = 0; i < numberOfRelevantNodes; i++)
							{
								result.Add(e);
							}
						}
					}
					else
					{
						if (isReflection)
						{
							// In reflected order the output has one entry per permutation index,
							// and position k takes the eccentricity number at permRefl[k].
							int[] permRefl = gelmntCard.GetReflectedNodePermutation();

							foreach (int reflectedIndex in permRefl)
							{
								result.Add(GetGeccenOnIndex(eccentrityNumbers[reflectedIndex], geccenList));
							}
						}
						else
						{
							// Per-node numbers go through GetGeccenOnIndex, where 0 yields a
							// default and any other unknown number throws.
							for (int i = 0; i < numberOfRelevantNodes; i++)
							{
								result.Add(GetGeccenOnIndex(eccentrityNumbers[i], geccenList));
							}
						}
					}

					return result;
				}
				throw new ArgumentNullException("StressTransformationData.GetNodeEccentricities.gelref1List.TryGetValue -- Gelref1 not found");
			}
			throw new ArgumentNullException("StressTransformationData.GetNodeEccentricities.gelmnt1List.TryGetValue -- Gelmnt1 not found");
		}

		/// <summary>
		/// Works like GetNodeEccentricities but reads Transno. A single unit-vector number is
		/// looked up with no zero check, so it must exist in gunivecList.
		/// </summary>
		private List<Gunivec> GetNodeUnitLocalAxes(int elementNumber, SortedDictionary<int, Gelmnt1> gelmnt1List, SortedDictionary<int, ISifCard> gelref1List, SortedDictionary<int, Gunivec> gunivecList, bool isReflection = false)
		{
			List<Gunivec> result = new List<Gunivec>();

			if (gelmnt1List.TryGetValue(elementNumber, out Gelmnt1 gelmnt1))
			{
				if (gelref1List.TryGetValue(elementNumber, out ISifCard gelref1))
				{
					int numberOfRelevantNodes = gelmnt1.NumberOfNodes;
					var gelref1Instance = new Gelref1(gelmnt1.Eltyp, gelref1.Data, true);

					int[] unitVectorNumbers = gelref1Instance.Transno;
					if (gelref1Instance.OneUnitVector)
					{
						if (gunivecList.TryGetValue(unitVectorNumbers[0], out Gunivec gunivec))
						{
							for (int i = 0; i < numberOfRelevantNodes; i++)
							{
								result.Add(gunivec);
							}
						}
						else
							throw new ArgumentNullException("StressTransformationData.GetNodeUnitLocalAxes.gelref1List.TryGetValue -- Gunivec not found");
					}
					else
					{
						if (isReflection)
						{
							int[] permRefl = gelmnt1.GetReflectedNodePermutation();

							foreach (int reflectedIndex in permRefl)
							{
								result.Add(GetGunivecOnIndex(unitVectorNumbers[reflectedIndex], gunivecList));
							}
						}
						else
						{
							for (int i = 0; i < numberOfRelevantNodes; i++)
							{
								result.Add(GetGunivecOnIndex(unitVectorNumbers[i], gunivecList));
							}
						}
					}

					return result;
				}
				throw new ArgumentNullException("StressTransformationData.GetNodeUnitLocalAxes.gelref1List.TryGetValue -- Gelref1 not found");
			}
			throw new ArgumentNullException("StressTransformationData.GetNodeUnitLocalAxes.gelmnt1List.TryGetValue -- Gelmnt1 not found");
		}

		/// <summary>
		/// Follows the same pattern for Geono numbers and Gelth cards. Neither the single-number
		/// path nor the per-node path has a default, so every referenced thickness must be present.
		/// </summary>
		private List<Gelth> GetNodeThicknesses(int elementNumber, SortedDictionary<int, Gelmnt1> gelmnt1List, SortedDictionary<int, ISifCard> gelref1List, SortedDictionary<int, Gelth> gelthList, bool isReflection = false)
		{
			List<Gelth> result = new List<Gelth>();

			if (gelmnt1List.TryGetValue(elementNumber, out Gelmnt1 gelmnt1))
			{
				if (gelref1List.TryGetValue(elementNumber, out ISifCard gelref1))
				{
					int numberOfRelevantNodes = gelmnt1.NumberOfNodes;
					var gelref1Instance = new Gelref1(gelmnt1.Eltyp, gelref1.Data, true);

					int[] nodeThicknessNumbers = gelref1Instance.Geono;
					if (gelref1Instance.OneThickness)
					{
						if (gelthList.TryGetValue(nodeThicknessNumbers[0], out Gelth gelth))
						{
							for (int i = 0; i < numberOfRelevantNodes; i++)
							{
								result.Add(gelth);
							}
						}
						else
							throw new ArgumentNullException("StressTransformationData.GetNodeThicknesses.gelref1List.TryGetValue -- Gelth not found");
					}
					else
					{
						if (isReflection)
						{
							int[] permRefl = gelmnt1.GetReflectedNodePermutation();

							foreach (int reflectedIndex in permRefl)
							{
								result.Add(GetGelthOnIndex(nodeThicknessNumbers[reflectedIndex], gelthList));
							}
						}
						else
						{
							for (int i = 0; i < numberOfRelevantNodes; i++)
							{
								result.Add(GetGelthOnIndex(nodeThicknessNumbers[i], gelthList));
							}
						}
					}

					return result;
				}
				throw new ArgumentNullException("StressTransformationData.GetNodeThicknesses.gelref1List.TryGetValue -- Gelref1 not found");
			}
			throw new ArgumentNullException("StressTransformationData.GetNodeThicknesses.gelmnt1List.TryGetValue -- Gelmnt1 not found");
		}

		/// <summary>
		/// Number 0 returns a new default Geccen on each call, so in the per-node path nodes do not
		/// share one default instance. Any other number must be present in geccenList.
		/// </summary>
		private Geccen GetGeccenOnIndex(int gId, SortedDictionary<int, Geccen> geccenList)
		{
			Geccen result;
			if (gId == 0)
			{
				result = new Geccen();
				result.InitializeSif(new[] { -1.0, 0.0, 0.0, 0.0 });
				return result;
			}

			if (geccenList.TryGetValue(gId, out result))
			{
				return result;
			}
			throw new ArgumentNullException("StressTransformationData.GetGeccenOnIndex.geccenList.TryGetValue -- Geccen not found");
		}

		/// <summary>
		/// A plain lookup with no default for zero; a missing number throws.
		/// </summary>
		private Gelth GetGelthOnIndex(int gId, SortedDictionary<int, Gelth> gelthList)
		{
			if (gelthList.TryGetValue(gId, out Gelth results))
			{
				return results;
			}
			throw new ArgumentNullException("StressTransformationData.GetGelthOnIndex.gelthList.TryGetValue -- Gelth not found");
		}

		private Gunivec GetGunivecOnIndex(int gId, SortedDictionary<int, Gunivec> gunivecList)
		{
			if (gunivecList.TryGetValue(gId, out Gunivec results))
			{
				return results;
			}
			throw new ArgumentNullException("StressTransformationData.GetGunivecOnIndex.gunivecList.TryGetValue -- Gunivec not found");
		}

		/// <summary>
		/// Maps the element's Nodin node numbers to Gcoord cards. Without reflection the result
		/// follows Nodin and has one entry per Nodin value. With reflection, entry k is the
		/// coordinate of Nodin[permRefl[k]]. NumberOfNodes only sets the initial capacity.
		/// </summary>
		private List<Gcoord> GetNodeCoordinates(int elementNumber, SortedDictionary<int, Gelmnt1> gelmnt1List, SortedDictionary<int, Gcoord> gcoordList, bool isReflection = false)
		{
			if (gelmnt1List.TryGetValue(elementNumber, out Gelmnt1 gelmnt))
			{
				List<Gcoord> result = new List<Gcoord>(gelmnt.NumberOfNodes);

				if (isReflection)
				{
					int[] permRefl = gelmnt.GetReflectedNodePermutation();

					foreach (int reflectedIndex in permRefl)
					{
						result.Add(GetGcoordOnIndex(gelmnt.Nodin[reflectedIndex], gcoordList));
					}
				}
				else
				{
					foreach (int id in gelmnt.Nodin)
					{
						result.Add(GetGcoordOnIndex(id, gcoordList));
					}
				}

				return result;
			}

			throw new ArgumentNullException("StressTransformationData.GetNodeCoordinates.gelmnt1List.TryGetValue -- Gelmnt1 not found");
		}

		/// <summary>
		/// Any node number missing from gcoordList throws, so every node the element references
		/// must have a coordinate card.
		/// </summary>
		private Gcoord GetGcoordOnIndex(int id, SortedDictionary<int, Gcoord> gcoordList)
		{
			if (gcoordList.TryGetValue(id, out Gcoord results))
			{
				return results;
			}
			throw new ArgumentNullException("StressTransformationData.GetGcoordOnIndex.gcoordList.TryGetValue -- Gcoord not found");
		}
	}
}
