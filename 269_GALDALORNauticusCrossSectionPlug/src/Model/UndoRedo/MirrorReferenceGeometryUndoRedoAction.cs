/*
 * Adapts the referential-list change undo action to lists of surface concepts. The target list,
 * change kind, new and old items and both starting indexes go straight to the base.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.UndoRedo;
using GALDALOR.Commons.SurfaceConcepts;
using System.Collections;
using System.Collections.Specialized;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Model.UndoRedo
{
    public class MirrorReferenceGeometryUndoRedoAction : ReferentialListChangeUndoRedoActionNoCommand<SurfaceConceptBase>
    {
        public MirrorReferenceGeometryUndoRedoAction(CrossSectionPart part, ReferentialList<SurfaceConceptBase> target, NotifyCollectionChangedAction action, IList newItems, IList oldItems, int newStartingIndex, int oldStartingIndex)
            : base(target, action, newItems, oldItems, newStartingIndex, oldStartingIndex)
        {
        }
    }
}
