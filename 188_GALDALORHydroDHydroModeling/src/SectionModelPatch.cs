/*
 * Models one patch of a section model as a composite concept whose PatchSection children define
 * its shape. It holds a patch type, mesh parameters and an optional display color. After SetValue
 * reports a change, the public setters for type and mesh values push the patch to the owning
 * SectionModel for syncing. The internal Direct methods write the fields with less or no
 * notification. The static constructor registers two actions: reversing every section's point
 * order, and sorting sections by decreasing X of their last point. Both run with change
 * notification suspended and one undo scope per patch. Rendering is delegated to
 * SectionModelRenderHelper.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Graphics;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Core;
using GALDALOR.HydroD.GraphicsModel;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using GALDALOR.Sesam.Commons.IO;
using QuantityTypes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Threading;
using System.Xml.Serialization;
using GALDALOR.Sesam.Commons.ElementModel;
using Color = GALDALOR.Sesam.Commons.ConceptCore.Color;
using GraphicsColor = GALDALOR.Commons.Graphics.Color;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// This class is used to represent a Patch in a sectionmodel
    /// </summary>
    [RequiredParent(typeof(PatchesFolder))]
    [RenderableImplementation(RenderableImplementationKind.InControl)]
    [ThreeStateVisibility(false)]
    public class SectionModelPatch : CompositeConcept, IRenderable
    {
        /// <summary>
        /// Runs once for the type. The registered lambdas receive the patch and the concept
        /// collection c, so each action works over the whole collection passed in and not only the
        /// receiving patch.
        /// </summary>
        static SectionModelPatch()
        {
            ConceptAction.Register<SectionModelPatch>(
                LocalizationKeys.ReverseSectionPoints,
                (x, c) => x.ReverseSectionPoints(c),
                (x, c) => x.CanReverseSectionPoints(c),
                true);
            ConceptAction.Register<SectionModelPatch>(
                LocalizationKeys.SortSectionsByDecreasingX,
                (x, c) => x.SortSectionsByDecreasingX(c),
                (x, c) => x.CanSortSectionsByDecreasingX(c),
                true);
        }

        private PatchType patchType;
        private int elementsAcross;
        private int elementsAlong;
        /// <summary>
        /// Growth factors start at 1.0, while element counts start at 0 until
        /// InitializeDefaultMeshParameters or a setter assigns them.
        /// </summary>
        private double growthAcross = 1.0;
        private double growthAlong = 1.0;
        private bool curveIntersection;
        private Color patchColor;

        public SectionModelPatch()
        {
            // Both constructors default the type to Submerged.
            patchType = PatchType.Submerged;
        }

        public SectionModelPatch(CompositeConcept parent, string name)
            : base(parent, name)
        {
            patchType = PatchType.Submerged;
        }

        public string Name
        {
            get => base.Name;
            // After storing the name, an update is requested so anything showing the patch can
            // refresh.
            set
            {
                base.Name = value;
                RequestUpdate();
            }
        }

        [XmlIgnore]
        public string Type => PatchType.ToString();

        [XmlIgnore]
        [DataMember]
        [Scriptable(false)]
        public int Index
        {
            // Gives the 1-based position of this patch among the children of every composite child
            // of the section model, taken in order. Example: with folders holding 2 and 3
            // children, the first child of the second folder gets 3. It returns 0 when there is no
            // section model, and also when the patch is not found, because IndexOf gives -1.
            get
            {
                var newIndexList = new List<Concept>();
                var getsection = GetSectionModel();
                if (getsection == null) return 0;
                foreach (var subset in getsection.Children)
                {
                    if (subset is CompositeConcept sub)
                    {
                        newIndexList.AddRange(sub.Children);
                    }
                }

                return newIndexList.IndexOf(this) + 1;
            }
        }

        /// <summary>
        /// Gets or sets patch type, which is typically used with marine computations.
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        public PatchType PatchType
        {
            get => patchType;
            set
            {
                // The section model is synced only when SetValue reports that the value changed,
                // and only if the patch has a section model ancestor.
                if (SetValue(ref patchType, value, PropertyChangedFlags.AffectsResults))
                {
                    GetSectionModel()?.SyncPatchTypeInfo(this);
                }
            }
        }

        /// <summary>
        /// Gets or sets an specified nr of elements across vessel.
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        [GreaterThan(0)]
        public int ElementsAcross
        {
            get => elementsAcross;
            set
            {
                // Any change to a mesh parameter, here and in the setters below, resends the whole
                // patch mesh info to the section model.
                if (SetValue(ref elementsAcross, value, PropertyChangedFlags.AffectsResults))
                {
                    GetSectionModel()?.SyncPatchMeshInfo(this);
                }
            }
        }

        /// <summary>
        /// Gets or sets an specified nr of elements along patch.
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        [GreaterThan(0)]
        public int ElementsAlong
        {
            get => elementsAlong;
            set
            {
                if (SetValue(ref elementsAlong, value, PropertyChangedFlags.AffectsResults))
                {
                    GetSectionModel()?.SyncPatchMeshInfo(this);
                }
            }
        }

        /// <summary>
        /// Gets or sets the across growth factor for the element edge lengths.
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        public double GrowthAcross
        {
            get => growthAcross;
            set
            {
                if (SetValue(ref growthAcross, value, PropertyChangedFlags.AffectsResults))
                {
                    GetSectionModel()?.SyncPatchMeshInfo(this);
                }
            }
        }

        /// <summary>
        /// Gets or sets the along growth factor for the element edge lengths.
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        public double GrowthAlong
        {
            get => growthAlong;
            set
            {
                if (SetValue(ref growthAlong, value, PropertyChangedFlags.AffectsResults))
                {
                    GetSectionModel()?.SyncPatchMeshInfo(this);
                }
            }
        }

        /// <summary>
        /// Gets or sets whether curve intersection is used when meshing the patch.
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        public bool CurveIntersection
        {
            get => curveIntersection;
            set
            {
                if (SetValue(ref curveIntersection, value, PropertyChangedFlags.AffectsResults))
                {
                    GetSectionModel()?.SyncPatchMeshInfo(this);
                }
            }
        }

        /// <summary>
        /// Fills the element counts from CalculateElementGridParameters. It writes the fields
        /// directly, so no change notification is raised and no sync happens. It does nothing when
        /// the patch is not under a section model.
        /// </summary>
        public void InitializeDefaultMeshParameters()
        {
            var sectionModel = GetSectionModel();
            if (sectionModel == null)
            {
                return;
            }

            var (elementsAcross, elementsAlong) = this.CalculateElementGridParameters(sectionModel);
            this.elementsAcross = elementsAcross;
            this.elementsAlong = elementsAlong;
        }

        /// <summary>
        /// Gets the list of sections in the patch.
        /// </summary>
        public IList<PatchSection> PatchSections
        {
            get
            {
                // A new list is built on each call, in child order, with any non-section children
                // filtered out. Changing the returned list does not change the patch.
                var sections = new List<PatchSection>();
                sections.AddRange(Children.OfType<PatchSection>());

                return sections;
            }
        }

        public SectionModel GetSectionModel() => this.GetAncestor<SectionModel>();

        public bool CanReverseSectionPoints() =>
            PatchSections.Any(ps => ps.CanReverseSectionPoints());

        /// <summary>
        /// Sorting is offered only with at least two sections that are not already in decreasing
        /// order.
        /// </summary>
        public bool CanSortSectionsByDecreasingX() =>
            PatchSections?.Count > 1 && !IsSortedListMatchingOriginalOrder();

        /// <summary>
        /// Reverses the order of the points in all sections of the patch.
        /// </summary>
        public void ReverseSectionPoints()
        {
            // Goes through the same path as the registered action, with this patch as the only
            // concept.
            ExecuteWithChangeNotificationSuspended(
                () => ReverseAllPatchSections(new[] { this }));
        }

        /// <summary>
        /// Reverses the order of all points in the section.
        /// </summary>
        public void InvertSectionPointsOrder()
        {
            // Unlike ReverseSectionPoints, this inverts the points with no undo scope and without
            // suspending change notification.
            PatchSections.ForEach(ps => ps.InvertSectionPointsOrder());
        }

        /// <summary>
        /// Sorts the sections in the patch by decreasing X-coordinate.
        /// </summary>
        public void SortSectionsByDecreasingX()
        {
            ExecuteWithChangeNotificationSuspended(
                () => SortSections(new[] { this }));
        }

        public void Render(IGraphicsFactory factory, RenderContext context, RenderOptions options)
        {
            // Draws with 20 segments, no XZ symmetry and the default key.
            SectionModelRenderHelper.RenderPatch(factory, context, this, 20);
        }

        /// <summary>
        /// Gets or sets the patch color.
        /// </summary>
        [DataMember]
        [Scriptable(false)]
        [Browsable(false)]
        public Color PatchColor
        {
            get => patchColor;
            set
            {
                // A color change affects only the drawing, so it is flagged for render and not
                // sent to the section model.
                SetValue(ref patchColor, value, PropertyChangedFlags.AffectsRender);
            }
        }

        protected override IEnumerable<object> GetDependencies()
        {
            // Dependencies are the patch's PatchSection descendants.
            return this.GetDescendants<PatchSection>(false);
        }

        /// <summary>
        /// Same reordering as the action, but with no undo scope or notification suspension. It
        /// returns early when the order is already decreasing.
        /// </summary>
        internal void SortAllSectionsByDecreasingX()
        {
            if (!IsSortedListMatchingOriginalOrder())
            {
                var sortedSections = GetSortedSectionsByDecreasingX();

                MoveSectionsToNewOrder(sortedSections);
            }
        }

        internal void SetMeshInfoDirect(PatchMeshInfo patchMeshInfo)
        {
            // The backing fields are passed by reference, so each property name is given
            // explicitly for the change notification.
            SetValue(ref elementsAcross, patchMeshInfo.ElementsAcross, nameof(ElementsAcross), PropertyChangedFlags.AffectsResults);
            SetValue(ref elementsAlong, patchMeshInfo.ElementsAlong, nameof(ElementsAlong), PropertyChangedFlags.AffectsResults);
            SetValue(ref growthAcross, patchMeshInfo.GrowthAcross, nameof(GrowthAcross), PropertyChangedFlags.AffectsResults);
            SetValue(ref growthAlong, patchMeshInfo.GrowthAlong, nameof(GrowthAlong), PropertyChangedFlags.AffectsResults);
            SetValue(ref curveIntersection, patchMeshInfo.CurveIntersection, nameof(CurveIntersection), PropertyChangedFlags.AffectsResults);
            // Syncs once after all five fields are set, instead of once per field as the public
            // setters would.
            GetSectionModel()?.SyncPatchMeshInfo(this);
        }

        internal void SetPatchTypeDirect(PatchType type)
        {
            // Writes the field with no change notification and no sync back to the section model.
            patchType = type;
        }

        internal void SetPatchColorDirect(GraphicsColor color)
        {
            // The graphics color is cast to the concept color type stored in the field.
            patchColor = (Color)color;
        }

        /// <summary>
        /// When there is no own color, GetPatchColors takes one from the section model's palette.
        /// </summary>
        internal bool HasPatchColor => patchColor != null;

        /// <summary>
        /// These names are used both as action keys and, through nameof, as undo scope names.
        /// </summary>
        private enum LocalizationKeys
        {
            ReverseSectionPoints,
            SortSectionsByDecreasingX
        }

        private bool CanReverseSectionPoints(IEnumerable<Concept> concepts)
        {
            // True when any patch in the collection has at least one section that can be reversed.
            // A null collection gives false.
            return concepts != null && concepts.OfType<SectionModelPatch>().Select(patch =>
                patch.PatchSections.Any(ps => ps.CanReverseSectionPoints())).Any(canReverse => canReverse);
        }

        public void ReverseSectionPoints(IEnumerable<Concept> concepts)
        {
            ExecuteWithChangeNotificationSuspended(
                () => ReverseAllPatchSections(concepts));
        }

        /// <summary>
        /// Concepts that are not patches are skipped. Each patch gets its own undo scope around
        /// inverting all of its sections.
        /// </summary>
        private void ReverseAllPatchSections(IEnumerable<Concept> concepts)
        {
            foreach (var concept in concepts)
            {
                if (concept is SectionModelPatch sectionModelPatch)
                {
                    sectionModelPatch.ExecuteWithUndoScope(
                        () => sectionModelPatch.PatchSections.ForEach(ps => ps.InvertSectionPointsOrder()),
                        nameof(LocalizationKeys.ReverseSectionPoints));
                }
            }
        }

        /// <summary>
        /// Enabled when any patch in the collection has more than one section and is not already in
        /// decreasing order.
        /// </summary>
        private bool CanSortSectionsByDecreasingX(IEnumerable<Concept> concepts) =>
            concepts.OfType<SectionModelPatch>().Any(patch =>
                patch.PatchSections?.Count > 1 && !patch.IsSortedListMatchingOriginalOrder());

        /// <summary>
        /// Despite its name, this checks whether the sections are already in non-increasing order
        /// by the X of their last point. Equal X values count as ordered. A section with no points
        /// counts as double.MinValue, so it belongs at the end. Example: last X values 10, 5, 7
        /// fail at the pair 5 and 7.
        /// </summary>
        private bool IsSortedListMatchingOriginalOrder()
        {
            var sections = PatchSections;
            if (sections.Count <= 1)
                return true;

            for (var i = 0; i < sections.Count - 1; i++)
            {
                var sectionI = sections[i];
                var sectionNext = sections[i + 1];

                var lastPointI = sectionI.SectionPoints.Count > 0
                    ? sectionI.SectionPoints[sectionI.SectionPoints.Count - 1]
                    : null;
                var lastPointNext = sectionNext.SectionPoints.Count > 0
                    ? sectionNext.SectionPoints[sectionNext.SectionPoints.Count - 1]
                    : null;

                var xi = lastPointI?.X ?? new Length(double.MinValue);
                var xNext = lastPointNext?.X ?? new Length(double.MinValue);

                // Length values are compared with the type's own less-than operator.
                if (xi < xNext)
                    return false; // Should be in decreasing order
            }

            return true;
        }

        private void SortSectionsByDecreasingX(IEnumerable<Concept> concepts) => ExecuteWithChangeNotificationSuspended(
            () => SortSections(concepts));

        private void SortSections(IEnumerable<Concept> concepts)
        {
            foreach (var concept in concepts)
            {
                if (concept is SectionModelPatch sectionModelPatch)
                {
                    // Patches already in order are skipped, so they get no undo scope.
                    if (sectionModelPatch.IsSortedListMatchingOriginalOrder()) continue;

                    concept.ExecuteWithUndoScope(
                        () => SortAndMoveSections(sectionModelPatch),
                        nameof(LocalizationKeys.SortSectionsByDecreasingX));
                }
            }
        }

        private void SortAndMoveSections(SectionModelPatch sectionModelPatch)
        {
            //Sort sections
            var sortedSections = sectionModelPatch.GetSortedSectionsByDecreasingX();

            //Move sections to new order
            sectionModelPatch.MoveSectionsToNewOrder(sortedSections);
        }

        private List<PatchSection> GetSortedSectionsByDecreasingX()
        {
            // Sorts by the raw double value of the last point's X. OrderByDescending is a stable
            // sort, so sections with equal X keep their relative order. Empty sections use
            // double.MinValue and end up last.
            var sections = PatchSections
                .Select(section => new
                {
                    Section = section,
                    LastX = section.SectionPoints.Count > 0
                        ? section.SectionPoints[section.SectionPoints.Count - 1].X
                        : new Length(double.MinValue)
                })
                .OrderByDescending(item => item.LastX.Value)
                .Select(item => item.Section)
                .ToList();

            return sections;
        }

        private void MoveSectionsToNewOrder(List<PatchSection> sortedSections)
        {
            // Each section in sorted order is moved to position i in turn, starting from 0.
            for (var i = 0; i < sortedSections.Count; i++)
            {
                sortedSections[i].MoveTo(this, i);
                // Invoking an empty action at Background priority blocks until the dispatcher has
                // processed its higher-priority queued work, such as rendering, between moves. It
                // is skipped when there is no WPF application.
                Application.Current?.Dispatcher?.Invoke(() => { }, DispatcherPriority.Background);
            }
        }
    }
}
