/*
 * Declares a structural part that also provides standard spans. It deletes failed objects, checks
 * per panel whether stiffener spans can be created automatically, and toggles connection graphics.
 */
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface IStructuralPart : IRelationalObject, IScriptableObject, IDataFlowObject, IStandardSpanProvider
    {
        void DeleteFailedObjects();
        bool CanCreateStiffenerSpansAutomatically(IPanel panel);
        bool ShouldCreateConnections3DGraphics { get; set; }
    }
}
