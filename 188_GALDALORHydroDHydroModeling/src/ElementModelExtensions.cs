using System.Collections.Generic;
using GALDALOR.Sesam.Commons.ElementModel;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;

namespace GALDALOR.HydroD.HydroModeling
{
	public static class ElementModelExtensions
	{
		public static string GetLoadCaseName(this IElementModel model, int loadCase)
		{
			// Returns null when the element model has no loaded model.
			return model.GetModel()?.GetLoadCaseName(loadCase);
		}

		/// <summary>
		/// The model file as the execution model records its source: a file URI of the full path (null for no path).
		/// </summary>
		public static string GetResourceReference(this IElementModelConcept model, string path)
		{
			return string.IsNullOrEmpty(path) ? null : new System.Uri(System.IO.Path.GetFullPath(path)).AbsoluteUri;
		}

		public static IEnumerable<int> GetLoadCases(this IElementModel model)
		{
			// Null rather than empty when no model is loaded, so callers must check before
			// enumerating.
			return model.GetModel()?.GetLoadCases();
		}

		/// <summary>
		/// Create triangular meshes representing the compartment geometries for all load cases above 1 in the elementModel.
		/// </summary>
		public static Dictionary<int, TriangularMesh3D> GetCompartmentGeometries(this IElementModel elementModel, List<int> excludedElements = null)
		{
			// An empty dictionary, never null, is returned when no model is loaded.
			var result = new Dictionary<int, TriangularMesh3D>();
			var model = elementModel.GetModel();
			if (model == null) return result;

			foreach (var loadCase in model.GetLoadCases())
			{
				// Load case 1 is skipped; only cases above 1 are turned into compartment meshes.
				if (loadCase > 1)
				{
					var mesh = global::GALDALOR.Sesam.Commons.ElementModel.SuperElementModelUtilities.CreateCompartmentGeometries(model, loadCase, excludedElements);
					// Load cases that yield no mesh are left out, so keys may have gaps.
					if (mesh != null)
					{
						result.Add(loadCase, mesh);
					}
				}
			}
			return result;
		}
	}
}
