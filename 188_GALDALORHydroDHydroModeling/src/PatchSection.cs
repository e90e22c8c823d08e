/*
 * Models one section of a SectionModelPatch as an ordered list of SectionPoints. It also provides
 * rendering, length and waterline queries, and a registered action that reverses the point order.
 * The point list is created lazily on first access. Its CollectionChanged handler requests a
 * redraw and a parent update when points are added, removed, replaced or moved. Reversal runs each
 * PatchSection in the selection inside its own undo scope, with change notifications suspended. It
 * then rebuilds the list in reverse order between SuppressNotifications and
 * NotifyCollectionChanged calls.
 */
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Quantities;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Threading;
using GALDALOR.Commons.Graphics;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.HydroD.HydroModeling;

[RequiredParent(typeof(SectionModelPatch))]
public class PatchSection : Concept, IRenderable
{
    private enum LocalizationKeys
    {
        ReverseSectionPoints
    }

    static PatchSection()
    {
        // Registers the reverse action for PatchSection concepts, with the execute and can-execute
        // callbacks defined below. The static constructor runs once, before the type is first
        // used.
        ConceptAction.Register<PatchSection>(LocalizationKeys.ReverseSectionPoints, (x, c) => x.ReverseSectionPoints(c), (x, c) => x.CanReverseSectionPoints(c), true, null, true, false);
    }

    [DataMember]
    [Scriptable(false)]
    [System.Xml.Serialization.XmlIgnore]
    public int Index
    {
        get
        {
            var parent = GetParent();
            // Gives a one-based position among the parent's children. With no parent, the
            // expression becomes null and falls back to -1. If this section is absent from the
            // children, IndexOf gives -1, so the result is 0.
            return parent?.Children.IndexOf(this) + 1 ?? -1;
        }
    }
    
    private bool active;
    [DataMember]
    [Scriptable(true)]
    public bool Active
    {
        get { return this.active; }
        set { this.SetValue(ref this.active, value); }
    }

    private RelationalList<SectionPoint> sectionPoints;
    [DataMember]
    [Scriptable(true)]
    [CoordinateSelection]
    public RelationalList<SectionPoint> SectionPoints
    {
        get
        {
            // Lazy creation attaches the handler only once, because every later read finds the
            // field already set.
            if (sectionPoints == null)
            {
                sectionPoints = new RelationalList<SectionPoint>(this, nameof(SectionPoints), true);
                sectionPoints.CollectionChanged += SectionPointsChanged;
            }
            return sectionPoints;
        }
    }

    [Scriptable(false)]
    [Browsable(false)]
    [System.Xml.Serialization.XmlIgnore]
    public string HiddenProperty { get; set; }

    public PatchSection()
    {
        this.active = true;
    }

    public PatchSection(CompositeConcept parent, string name)
        : base(parent, name)
    {
        this.active = true;
    }

    public void Render(IGraphicsFactory factory, RenderContext context, RenderOptions options)
    {
        SectionModelRenderHelper.RenderSection(factory, context, options, this);
    }

    /// <summary>
    /// Sums the straight-line distances between consecutive points, using each Length's Value. For
    /// example, (0,0,0), (3,0,0) and (3,4,0) give 3 + 4 = 7. With fewer than two points the loop
    /// does not run and 0 is returned.
    /// </summary>
    public double GetLengthOfSection()
    {
        var landWaterLineSteelShape = 0d;
        for (var i = 1; i < SectionPoints.Count; i++)
        {
            var previousPoint = SectionPoints[i - 1];
            var point = SectionPoints[i];
            var startPointOfInnerSection = new Point3D(previousPoint.X.Value, previousPoint.Y.Value, previousPoint.Z.Value);
            var endPointOfInnerSection = new Point3D(point.X.Value, point.Y.Value, point.Z.Value);
            landWaterLineSteelShape += (endPointOfInnerSection - startPointOfInnerSection).Length;
        }
        return landWaterLineSteelShape;
    }

    /// <summary>
    /// Returns true when no point lies below Z = 0 after mapping it into global coordinates with
    /// the loading condition's transform. A section with no points counts as above the waterline.
    /// </summary>
    public bool IsSectionAboveWaterline(LoadingCondition lc)
    {
        var trans = lc.GetInputToGlobalTransform();
        return !SectionPoints.Any(sp =>
        {
            var globalPos = trans.Transform(new Point3D(sp.X.Value, sp.Y.Value, sp.Z.Value));
            return globalPos.Z < 0;
        });
    }

    protected override IEnumerable<object> GetDependencies()
    {
        return this.GetDescendants<SectionPoint>();
    }

    /// <summary>
    /// Left empty; this class raises its render requests from SectionPointsChanged instead.
    /// </summary>
    protected override void RaiseRenderRequestOnUpdate(bool isChildRequest = false)
    {
    }

    #region Concept actions

    /// <summary>
    /// Public entry point that reverses only this section, wrapped in the same notification
    /// suspension as the registered action.
    /// </summary>
    public void ReverseSectionPoints()
    {
        ExecuteWithChangeNotificationSuspended(() => ReverseAllPatchSections([this]));
    }

    private void ReverseSectionPoints(IEnumerable<Concept> concepts)
    {
        ExecuteWithChangeNotificationSuspended(() => ReverseAllPatchSections(concepts));
    }

    private static void ReverseAllPatchSections(IEnumerable<Concept> concepts)
    {
        foreach (var concept in concepts)
        {
            // Concepts that are not PatchSections are skipped. Each section gets its own undo
            // scope.
            if (concept is PatchSection patchSection)
                concept.ExecuteWithUndoScope(patchSection.InvertSectionPointsOrder, nameof(ReverseSectionPoints));
        }
    }

    public void InvertSectionPointsOrder()
    {
        // Sections with fewer than two points are left untouched.
        if (!CanReverseSectionPoints())
            return;

        using (new WorkspaceObject.BatchRequestUpdateScope(this))
        {
            // Reverse clears and re-adds every point. It is bracketed by SuppressNotifications and
            // NotifyCollectionChanged so the list reports the change once rather than per point.
            sectionPoints.SuppressNotifications();
            Reverse();
            sectionPoints.NotifyCollectionChanged();

            // Synchronously invokes an empty delegate at Render priority on the UI dispatcher, so
            // queued work of higher priority runs first. It is skipped when there is no WPF
            // Application.
            Application.Current?.Dispatcher?.Invoke(() => { }, DispatcherPriority.Render);

        }
    }

    public bool CanReverseSectionPoints()
    {
        return SectionPoints.Count >= 2;
    }

    public bool CanReverseSectionPoints(IEnumerable<Concept> concepts)
    {
        // True if at least one concept is a PatchSection with two or more points; an empty
        // selection gives false.
        return concepts.Any(concept => concept is PatchSection patchSection && patchSection.CanReverseSectionPoints());
    }

    #endregion

    private void Reverse()
    {
        // Copies the points to a list first, because the collection is cleared before they are
        // re-added.
        var points = sectionPoints.ToList();
        points.Reverse();
        sectionPoints.Clear();
        foreach (var sectionPoint in points)
        {
            sectionPoints.Add(sectionPoint);
        }
    }

    private void SectionPointsChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
        // Other actions, such as Reset, fall through and are ignored here.
        switch (e.Action)
        {
            case NotifyCollectionChangedAction.Add:
            case NotifyCollectionChangedAction.Remove:
            case NotifyCollectionChangedAction.Replace:
            case NotifyCollectionChangedAction.Move:
                RaiseRenderRequest();
                RequestParentUpdate();
                break;
        }
    }
}
