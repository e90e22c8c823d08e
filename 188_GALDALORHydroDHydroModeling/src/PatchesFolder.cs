/*
 * Folder concept under a SectionModel that offers two bulk actions on its SectionModelPatch
 * children: reversing section point order and sorting sections by decreasing X. The static
 * constructor registers both as concept actions that accept multiple selected folders. Each action
 * can execute when at least one patch among the selected folders' children reports it can do that
 * operation. The public parameterless methods apply the same operation to this folder's own
 * children only. Every run wraps the loop in suspended change notification and a single named undo
 * scope, and children that are not patches are skipped.
 */
using GALDALOR.Commons.Graphics;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ElementModel;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.HydroD.HydroModeling
{
    [RequiredParent(typeof(SectionModel))]
    [RenderableImplementation(RenderableImplementationKind.None)]
    [ThreeStateVisibility(false)]
    public class PatchesFolder : CompositeConcept, IRenderable
    {
        /// <summary>
        /// Runs once per type. skipUndo is set for both actions, while the operations below open
        /// their own undo scope with ExecuteWithUndoScope.
        /// </summary>
        static PatchesFolder()
        {
            ConceptAction.Register<PatchesFolder>(LocalizationKeys.ReverseSectionPoints,
                (x, c) => x.ReverseSectionPoints(c),
                canExecute: (x, c) => x.CanReverseSectionPoints(c),
                skipUndo: true,
                multipleSelection: true);

            ConceptAction.Register<PatchesFolder>(LocalizationKeys.SortSectionsByDecreasingX,
                (x, c) => x.SortSectionsByDecreasingX(c),
                canExecute: (x, c) => x.CanSortSectionsByDecreasingX(c),
                skipUndo: true,
                multipleSelection: true);
        }

        public PatchesFolder() : base() { }

        public PatchesFolder(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        /// <summary>
        /// The member names serve as the localization keys passed to ConceptAction.Register.
        /// </summary>
        private enum LocalizationKeys
        {
            ReverseSectionPoints,
            SortSectionsByDecreasingX
        }

        /// <summary>
        /// Nothing is drawn for the folder itself.
        /// </summary>
        public void Render(IGraphicsFactory factory, RenderContext context, RenderOptions options)
        {
        }

        /// <summary>
        /// Returns true at the first capable patch found. It returns false for an empty selection,
        /// for folders without patch children, or when no patch can reverse.
        /// </summary>
        private bool CanReverseSectionPoints(IEnumerable<Concept> selectedPatchFolders)
        {
            foreach (Concept folder in selectedPatchFolders)
            {
                foreach (IRelationalObject child in folder.GetChildren())
                {
                    if (child is SectionModelPatch patch && patch.CanReverseSectionPoints())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Works on this folder's children only, unlike the private overload the action uses for
        /// every selected folder.
        /// </summary>
        public void ReverseSectionPoints()
        {
            ExecuteReverseSectionPointsOperation(GetChildren());
        }

        public void SortSectionsByDecreasingX()
        {
            ExecuteSortSectionsByDecreasingXOperation(GetChildren());
        }

        private void ReverseSectionPoints(IEnumerable<Concept> selectedPatchFolders)
        {
            // SelectMany is lazy, so the children of all selected folders are enumerated inside
            // the undo scope by the loop.
            ExecuteReverseSectionPointsOperation(selectedPatchFolders.SelectMany(folder => folder.GetChildren()));
        }

        private void ExecuteReverseSectionPointsOperation(IEnumerable<IRelationalObject> childrenToProcess)
        {
            // Notification suspension encloses the undo scope, so both span the whole loop. The
            // name "ReverseSectionPoints" labels the undo step.
            ExecuteWithChangeNotificationSuspended(() =>
            {
                ExecuteWithUndoScope(() =>
                {
                    foreach (IRelationalObject child in childrenToProcess)
                    {
                        if (child is SectionModelPatch patch)
                        {
                            patch.InvertSectionPointsOrder();
                        }
                    }
                }, "ReverseSectionPoints");
            });
        }

        /// <summary>
        /// Same rule as CanReverseSectionPoints, asking each patch whether it can sort by
        /// decreasing X.
        /// </summary>
        private bool CanSortSectionsByDecreasingX(IEnumerable<Concept> selectedPatchFolders)
        {
            foreach (Concept folder in selectedPatchFolders)
            {
                foreach (IRelationalObject child in folder.GetChildren())
                {
                    if (child is SectionModelPatch patch && patch.CanSortSectionsByDecreasingX())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private void SortSectionsByDecreasingX(IEnumerable<Concept> selectedPatchFolders)
        {
            ExecuteSortSectionsByDecreasingXOperation(selectedPatchFolders.SelectMany(folder => folder.GetChildren()));
        }

        /// <summary>
        /// Same wrapping as the reverse operation, with the undo step named
        /// "SortSectionsByDecreasingX".
        /// </summary>
        private void ExecuteSortSectionsByDecreasingXOperation(IEnumerable<IRelationalObject> childrenToProcess)
        {
            ExecuteWithChangeNotificationSuspended(() =>
            {
                ExecuteWithUndoScope(() =>
                {
                    foreach (IRelationalObject child in childrenToProcess)
                    {
                        if (child is SectionModelPatch patch)
                        {
                            patch.SortAllSectionsByDecreasingX();
                        }
                    }
                }, "SortSectionsByDecreasingX");
            });
        }
    }
}
