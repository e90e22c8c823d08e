/*
 * Holds one rule flag for a surface and pushes each real change of it onto the parent surface's
 * geometry as a fresh RuleParameters copy. The parent is looked up again on every access, so an
 * object without a SurfaceConceptBase parent only stores the flag.
 */
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry.Model;

namespace GALDALOR.Commons.SurfaceConcepts
{
    public class RuleParametersConcept : WorkspaceObject, IRuleParameters
    {

        private bool _isExposedPartOfMachineryCasing;
        private SurfaceConceptBase _parentSurface => GetParent() as SurfaceConceptBase;

        public bool IsExposedPartOfMachineryCasing
        {
            get { return _isExposedPartOfMachineryCasing; }
            set
            {
                // Returning early on an unchanged value skips both the change notification and the
                // copy to the surface.
                if (_isExposedPartOfMachineryCasing == value) return;
                SetValue(ref _isExposedPartOfMachineryCasing, value, () => IsExposedPartOfMachineryCasing);

                // If RuleParameters of surface are changed, update corresponding kept structural element
                if(_parentSurface != null)
                {
                    // A new RuleParameters is built from this object on every change and replaces
                    // the surface's current one.
                    _parentSurface.Surface.RuleParameters = RuleParameters.CopyFrom(this);
                }
            }
        }

        // ApplicationCore serializer use reflection to check the existance of this method
        internal bool ShouldSerialize()
        {
            // Returns true only while the flag is set, so an object in its default state reports
            // nothing to serialize.
            return IsExposedPartOfMachineryCasing;
        }

    }
}
