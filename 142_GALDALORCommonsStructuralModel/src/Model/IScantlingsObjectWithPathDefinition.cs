using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
namespace GALDALOR.Commons.StructuralModel.Model
{
    /// <summary>
    /// Combines snapping, relations, sorting, data flow and rubber-band selection; Path overrides
    /// every other path definition.
    /// </summary>
    public interface IScantlingsObjectWithPathDefinition :
        ICurveSnappableTo,
        IObjectSnappableTo,
        IRelationalObject,
        ISortableObject,
        IDataFlowSource,
        IDataFlowObject,
        IScantlingsObjectWithRubberbandSelection 
    {
        /// <summary>
        /// The defintion of path contains the start, end and possible curve. This overrules all other defintion of the scantling property path.
        /// </summary>
        PathDefinition Path { get; set; }

        /// <summary>
        /// Returns the path of this scantlings object
        /// </summary>
        T CreatePath<T>() where T : PathDefinition;
        
        /// <summary>
        /// The panel on which the scantlings object is based on
        /// </summary>
        Panel Panel { get; }
    }
}
