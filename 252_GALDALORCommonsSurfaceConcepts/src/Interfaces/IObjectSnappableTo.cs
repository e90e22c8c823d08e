/*
 * A base contract for snap targets: relational, sortable, a data-flow source, with a scriptable
 * name.
 */
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.SurfaceConcepts.Interfaces
{
    public interface IObjectSnappableTo : IRelationalObject, ISortableObject, IDataFlowSource
    {
        string ScriptableName { get; }
    }
}
