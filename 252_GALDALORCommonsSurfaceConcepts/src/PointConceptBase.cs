/*
 * Shared base for point concepts: it owns a lazily created CurvePoint and leaves BuildGeometry,
 * GetSources and the deletion handling to subclasses. A data-flow PerformAction call triggers
 * BuildGeometry, which subclasses use to replace _point. The class also supplies a browser node
 * and squared-distance helpers for sorting.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.DataFlow;


namespace GALDALOR.Commons.SurfaceConcepts
{
    [XmlInclude(typeof(PointConcept))]
    [XmlInclude(typeof(PointConceptSimple))]
    public abstract class PointConceptBase : Concept, IBrowserNodeProvider, IGeometryConcept, IPointConcept
    {
        /// <summary>
        /// Protected so that subclass BuildGeometry methods can replace the CurvePoint outright.
        /// </summary>
        protected CurvePoint _point = null;
        public abstract void BuildGeometry();

        public abstract void OnDeletingReferencedGeometryConcept(IGeometryConcept geometryConceptToDelete, List<SurfaceConceptBase> combinedTargetsOfSurfaceToDelete, bool keepShape, out bool deleteThis, out bool updateTargets);

        public abstract IEnumerable<ISortableObject> GetSources();

        protected PointConceptBase()
        {

        }
        protected PointConceptBase(CompositeConcept parent, string name)
            : base(parent, name)
        { }

        public string Name { get; set; }

        [XmlIgnore]
        public CurvePoint Point
        {
            // The getter creates an empty CurvePoint on first access, so Point never returns null.
            get
            {
                if (_point == null)
                {
                    _point = new CurvePoint();
                }

                return _point;
            }
        }

        [XmlIgnore]
        public object TagForGraphicsModel { get; set; }

        protected virtual void SetProperties()
        {

        }
        /// <summary>
        /// Every data-flow update rebuilds the geometry; the source array is not used.
        /// </summary>
        public override void PerformAction(IDataFlowSource[] sourceArray)
        {
            BuildGeometry();
        }

        public virtual IBrowserNode GetBrowserNode()
        {
            var gpart = this.GetAncestor<GeometryPartConcept>();

            BrowserNode node = new BrowserNode
            {
                Name = Name,
                Object = this,
                WorkspaceItem = gpart,

                // test icon for browser tree
                ImageUri = "pack://application:,,,/GALDALOR.Commons.SurfaceConcepts;component/ResourceFolder/Images/blank.png"
            };

            return node;
        }

        // distance to another point (for sorting)
        public double DistanceToSquared(PointConcept point)
        {
            // A null point gives double.MaxValue, so in an ascending sort it comes after every
            // real point.
            if (point == null)
            {
                return double.MaxValue;
            }
            
            return Point.DistanceToSquared(point.Point);
        }

        public double DistanceToSquared(IPointConcept point)
        {
            // Same as the PointConcept overload, used when the argument's static type is
            // IPointConcept.
            if (point == null)
            {
                return double.MaxValue;
            }

            return Point.DistanceToSquared(point.Point);
        }

    }
}
