/*
 * Base for an import diagnosis result: it names the result, records the parent element's Guid and
 * points back to its ImportDiagnostics. Its methods are virtual hooks for adding warnings, setting
 * a version and building data sets. In this class they do nothing and both queries report false,
 * so a plain instance always reads as having no diagnostics.
 */
using System;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.SurfaceConcepts.Diagnostics
{
    /// <summary>  
    /// Class to store import Diagnostics result information.  
    /// </summary>  
    /// <see cref="ImportDiagnostics"/>  
    public class ImportDiagnosticsResult
    {
        #region Properties

        public string Name { get; set; }
        public Guid ParentElementId { get; set; }
        public ImportDiagnostics Diagnostics { get; set; }
        #endregion

        #region Public Methods

        public virtual void AddImportWarning(IImportWarning importWarning) { }

        public virtual void SetVersion(double version) { }

        public virtual void AddImportWarningsFromMeshing(IGeometryPartConcept partConcept) { }

        public virtual void CreateImportDiagnosticsDataSets(IGeometryPartConcept partConcept)
        { }

        public virtual bool HasImportDiagnostics()
        {
            return false;
        }

        public virtual bool HasAnyWarningsOrErrors()
        {
            return false;
        }
        #endregion
    }
}
