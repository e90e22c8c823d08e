using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceConcepts.Interfaces
{
    /// <summary>
    /// Generic interface, indicating that the implementor(curve/surface/node) can snap to other objects.
    /// </summary>
    public interface ISnappable:IRelationalObject,IScriptableObject,ISortableObject
    {
        string ScriptableName { get; }
        /// <summary>
        /// Whether this object may snap to otherObject.
        /// </summary>
        bool AllowSnappingTo(IObjectSnappableTo otherObject);

        /// <summary>
        /// All allowed snap objects given one context.
        /// </summary>
        /// <param name="context">Typically Panel</param>
        /// <returns></returns>
        IEnumerable<IObjectSnappableTo> GetAllowedSnapObjects(IObjectSnappingContext context);


    }
}
