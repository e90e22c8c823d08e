/*
 * Registers the standard geometry, compartment, import and mesh view cases by name through
 * ViewCaseHelper, and leaves any case already present untouched. Geometry and Mesh are flagged as
 * default. Cell Topology is added only while DisplayOptions.ShowTopology is set. Import
 * Diagnostics gets an Ok/Not Ok palette.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases
{
    public class GeometryViewCaseHelper
    {
        public static void AddGeometryAndCompartmentViewCasesIfNotExisting(ICollection<IViewCase> viewCases)
        {
            // Geometry is added first, so on an empty collection it receives Index 0 and
            // Compartments Index 1.
            AddGeometryViewCasesIfNotExisting(viewCases);
            AddCompartmentViewCasesIfNotExisting(viewCases);
        }

        public static void AddGeometryViewCasesIfNotExisting(ICollection<IViewCase> viewCases)
        {
            ViewCaseHelper.AddIfNotExistingPalette(viewCases, ViewCaseNameEnum.Geometry.ToString(), "Geometry", ViewCaseCategoryEnum.Geometry.ToString(), true);
        }

        public static void AddCompartmentViewCasesIfNotExisting(ICollection<IViewCase> viewCases)
        {
            ViewCaseHelper.AddIfNotExistingPalette(viewCases, ViewCaseNameEnum.Compartments.ToString(), "Compartments", ViewCaseCategoryEnum.Geometry.ToString());

            // The flag is read on each call, so topology can be added by a later call after it is
            // switched on.
            if (DisplayOptions.ShowTopology)
            {
                ViewCaseHelper.AddIfNotExistingPalette(viewCases, ViewCaseNameEnum.CellTopology.ToString(), "   Cell Topology", ViewCaseCategoryEnum.Geometry.ToString());
            }
        }

        public static void AddImportResultViewCases(ICollection<IViewCase> viewCases)
        {
            ViewCaseHelper.AddIfNotExistingOkNotOk(viewCases, ViewCaseNameEnum.ImportDiagnostics.ToString(), "Import Diagnostics", ViewCaseCategoryEnum.Geometry.ToString());
        }

        public static void AddFEMDataSourceViewCases(ICollection<IViewCase> viewCases, bool areResultsAvailable)
        {
            ViewCaseHelper.AddIfNotExistingPalette(viewCases, ViewCaseNameEnum.FiniteElementMesh.ToString(), "Mesh", ViewCaseCategoryEnum.FiniteElements.ToString(), true);
        }
    }
}
