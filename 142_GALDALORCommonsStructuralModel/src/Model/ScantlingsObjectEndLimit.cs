/*
 * Bounds one end of a scantlings object, either by a coordinate with an expression or by a
 * reference to a surface. The XmlInclude attributes let XML serialization read and write both
 * subclasses through the abstract base. Callers tell the two apart with IsSurfaceLimit, which also
 * returns the surface when there is one. After loading, the surface variant binds its reference
 * again against the surfaces of its GeometryPartConceptModel ancestor.
 */
using System.Xml.Serialization;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.StructuralModel.Model
{
    [XmlInclude(typeof(ScantlingsObjectEndLimit_Coordinate))]
    [XmlInclude(typeof(ScantlingsObjectEndLimit_Surface))]
    public abstract class ScantlingsObjectEndLimit : WorkspaceObject
    {
        protected ScantlingsObjectEndLimit()
        {
            _registerInDataFlow = false;
        }
        internal abstract bool IsSurfaceLimit(out SurfaceConceptBase surface);
    }

    public class ScantlingsObjectEndLimit_Coordinate : ScantlingsObjectEndLimit
    {
        public EnumCoordinate Coordinate { get; set; }
        public string Expression { get; set; }
        /// <summary>
        /// A coordinate limit has no surface, so the out value is null and the result is false.
        /// </summary>
        internal override bool IsSurfaceLimit(out SurfaceConceptBase surface)
        {
            surface = null;
            return false;
        }
    }

    public class ScantlingsObjectEndLimit_Surface : ScantlingsObjectEndLimit
    {
        private Reference<SurfaceConceptBase> _surface;
        public Reference<SurfaceConceptBase> Surface
        {
            set => SetReference(ref _surface, value, nameof(Surface));
            get => _surface;
        }
        /// <summary>
        /// Returns true even when no surface has been assigned, so callers should check the out
        /// value.
        /// </summary>
        internal override bool IsSurfaceLimit(out SurfaceConceptBase surface)
        {
            surface = _surface;
            return true;
        }
        protected override void OnDeserialized()
        {
            // Resolves the loaded reference against the ancestor's surfaces, and the callback
            // assigns through the Surface setter so SetReference runs again.
            var surfaces = this.GetAncestor<GeometryPartConceptModel>(false).Surfaces;
            ResolveReference(
                ref _surface,
                surfaces,
                s => Surface = s);
        }
    }
}
