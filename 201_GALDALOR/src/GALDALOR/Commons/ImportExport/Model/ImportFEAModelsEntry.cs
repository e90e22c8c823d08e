/*
 * Describes FEM import for files matching the FEM and Sin masks. Import reads the chosen file into
 * the target structural part through FEAModelsFile.
 */
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using OBBEBEX.Sigma.ModelCore;
using GALDALOR.Commons.StructuralModel;
using System.Threading.Tasks;

namespace GALDALOR.Commons.ImportExport.Model
{
	public class ImportFEAModelsEntry : IImportEntryConcept
	{
		public string FileMask
		{
			get { return "*.FEM;*.Sin"; }
		}

		/// <summary>
		/// Contains no await, so the read runs synchronously before the returned task completes.
		/// </summary>
		public async Task<bool> Import(string fileNamePath, object geometryPart)
		{
			StructuralPartModel structuralTarget = geometryPart as StructuralPartModel;
			if( structuralTarget == null )
			{
				// A target that is not a structural part is skipped but still reported as a
				// success.
				return true;
			}

			FEAModelsImport.Model.FEAModelsFile importer = new FEAModelsImport.Model.FEAModelsFile();
			importer.Read(fileNamePath, structuralTarget);
			return true;
		}

		public string Name
		{
			get { return "FEM"; }
		}

		public string LogServiceCategory
		{
			get { return "FEM import"; }
		}

		public bool GeometryOnly
		{
			get { return false; }
		}

		public IEnumerable<ImportType> SupportedImportTypes
		{
			// Builds a fresh list on each call, with Resources as the only supported import type.
			get { return new List<ImportType>() { ImportType.Resources }; }
		}
	}
}
