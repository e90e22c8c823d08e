/*
 * Static helpers for choosing element models from a workspace, finding which plate element of a
 * finite-element model lies under or nearest to a point, and fingerprinting FEM files. The
 * candidate lists gather models from the workspace and end with a null entry. Both element
 * searches first map zero-based node indices to node positions transformed by the given matrix,
 * then test plates against the target. File fingerprinting reads each FEM file line by line, drops
 * run-specific header lines and pairs the hash of the rest with the Sesam file number.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ElementModel;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using GALDALOR.Sesam.Commons.Quantities;
using OBBEBEX.One.Geometry;
using QuantityTypes;
using GALDALOR.Sesam.Commons.ExecutionModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using static GALDALOR.Sesam.Commons.Geometry.Evaluation.PolygonHelper;
using GALDALOR.Sesam.Commons.ConceptCore.Reporting;
using System.Diagnostics.CodeAnalysis;
using GALDALOR.Commons.IO;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.HydroD.HydroModeling
{
    public class ElementModelHelper
	{

		#region Candidates
		
		public static IEnumerable<ElementModel> GetCandidateElementModels<T>(T concept) where T : WorkspaceObject, IElementModelBasedConcept
		{
			var workspace = concept.GetWorkspace();

			if (workspace == null)
			{
				return Array.Empty<ElementModel>();
			}

			var candidates = new List<ElementModel>();

			candidates.AddRange(workspace.GetDescendants<ElementModel>(false));

			// A trailing null is appended as one more candidate, so whenever a workspace exists
			// the list ends with null.
			candidates.Add(null);
			return candidates;
		}

		public static IEnumerable<IElementModelConcept> GetCandidateComposableElementModels<T>(T concept, Func<IElementModel, bool> exclude) 
			where T : WorkspaceObject
		{
			var workspace = concept.GetWorkspace();

			if (workspace == null)
			{
				return Array.Empty<IElementModelConcept>();
			}

			var candidates = new List<IElementModelConcept>();

			candidates.AddRange(workspace.GetDescendants<ElementModel>(false));
			candidates.AddRange(workspace.GetDescendants<CombinedElementModelBase>(false));

			candidates.Add(null);
			// The null candidate also goes through exclude, so the predicate must accept null; the
			// filter is lazy and runs when the result is enumerated.
			return candidates.Where(c => !exclude(c));
		}

		#endregion

		#region Referenced Element

		internal static int FindElementNumberTargetIsOn(IReadOnlyCollection<GALDALOR.Sesam.Commons.ElementModel.Panel> plates, IReadOnlyCollection<GALDALOR.Sesam.Commons.ElementModel.Node> nodes, Matrix3D translation, Point3D target)
		{
			var transformedNodePositions = new Dictionary<int, Point3D>();

			foreach (var node in nodes)
			{
				var transformedPosition = translation.Transform(node.Position);
				// NodeNumber is one-based while plate NodeIndices are zero-based, hence the minus
				// one; a repeated node number overwrites the earlier position.
				transformedNodePositions[node.NodeNumber - 1] = transformedPosition;
			}

			foreach (var plate in plates)
			{
				var platePoints = new List<Point3D>();
				foreach (var nodeIndex in plate.NodeIndices)
				{
					// A plate index with no matching node throws KeyNotFoundException.
					platePoints.Add(transformedNodePositions[nodeIndex]);
				}


				// The first plate whose polygon contains the target within a tolerance of 0.1 is
				// returned, so plate order settles overlaps.
				if (IsPointInPolygon(target, platePoints.ToArray(), 0.1))
				{
					return plate.ExternalElementNumber;
				}
			}

			return -1; // if nothing found
		}

		/// <summary>
		/// Picks the node or nodes nearest the target, then, among plates using those nodes, the
		/// one whose centre is nearest. Returns 0 when there are no nodes or no plate uses a
		/// nearest node.
		/// </summary>
		internal static int FindClosestElementNumber(IReadOnlyCollection<GALDALOR.Sesam.Commons.ElementModel.Panel> plates, IReadOnlyCollection<GALDALOR.Sesam.Commons.ElementModel.Node> nodes, Matrix3D translation, Point3D target)
		{
			var transformedNodePositions = new Dictionary<int, Point3D>();
			var minDistance = double.MaxValue;
			var result = 0;

			foreach (var node in nodes)
			{
				var transformedPosition = translation.Transform(node.Position);
				transformedNodePositions[node.NodeNumber - 1] = transformedPosition;
			}


			foreach (var nodePosition in transformedNodePositions)
			{
				var position = nodePosition.Value;
				var distance = Math.Abs(position.DistanceTo(target));
				if (distance < minDistance)
					minDistance = distance;

			}

			// Nodes within 1e-7 of the minimum distance all count as nearest, so coincident nodes
			// at the same point are all kept.
			var closestPoints = transformedNodePositions.Where(kvp => Math.Abs(kvp.Value.DistanceTo(target) - minDistance)<0.0000001).Select(kvp => kvp.Key).ToList();

			if (closestPoints.Count > 0)
			{
				minDistance = double.MaxValue;
				var platesWithClosestPoints = new List<GALDALOR.Sesam.Commons.ElementModel.Panel>();
				foreach (var nodeIndex in closestPoints)
				{

					// A plate that uses two nearest nodes is added twice; this does not change the
					// result, because only a strictly smaller distance replaces it.
					platesWithClosestPoints.AddRange(plates.Where(p => p.NodeIndices.Contains(nodeIndex)));
				}

				foreach (GALDALOR.Sesam.Commons.ElementModel.Panel plate in platesWithClosestPoints)
				{
					var platePoints = plate.NodeIndices.Select(index => transformedNodePositions[index]).ToList();
					// GetCenter comes from the statically imported PolygonHelper.
					var center = GetCenter(platePoints);
				
					var distance = Math.Abs(center.DistanceTo(target));
					// The strict comparison keeps the first plate when two centres are equally
					// near.
					if (distance < minDistance)
					{
						minDistance = distance;
						result = plate.ExternalElementNumber;
					}
				}
			}

			return result;
		}


		#endregion

		#region File Hashes

        public static List<(int, int)> GetFemFileHashes(IEnumerable<string> files)
        {
            // Files that throw while being read or numbered are skipped, so the list can be
            // shorter than the input.
            List<(int, int)> sesamModelsFEMFiles = new();
            foreach (var file in files)
            {
                try
                {
                    (var fileNumber, var hash) = ProcessFemFile(file);
                    sesamModelsFEMFiles.Add((fileNumber, hash));
                }
                catch (Exception)
                {
                    // ignored as the list output prepared by this method will just be compared this data to another list
                }
            }

            return sesamModelsFEMFiles;
        }

		/// <summary>
		/// Strips the date, product info, computer name and user from a FEM to make a hash. 
		/// Hence, any identical FEMs will give the same hash value.
		/// </summary>
		/// <returns>Hashcode for file as well as the file number</returns>
		private static (int, int) ProcessFemFile(string file)
        {
            var sb = new StringBuilder();
            using var sr = new StreamReader(file);
            var line = sr.ReadLine();
            while (line != null)
            {
                // Matching is a case-sensitive substring test anywhere in the line, so any data
                // line containing one of these markers is dropped too.
                if (line.Contains("DATE:") || line.Contains("PROGRAM:") || line.Contains("COMPUTER:") ||
                    line.Contains("USER:"))
                {
                    line = sr.ReadLine();
                    continue;
                }

                // ReadLine strips the terminators and AppendLine re-adds the platform one, so the
                // hash does not depend on the file's CRLF or LF endings.
                sb.AppendLine(line);
                line = sr.ReadLine();
            }

            var fileNumber = FemFileUtilities.FindSesamFileNumber(file);
            // The hash covers only the filtered text; the file number is found separately from the
            // path.
            int hash = sb.ToString().GetHashCode(true).Int;
            return (fileNumber, hash);
        }

		#endregion
	}
}
