using System.Collections.Generic;
using System.Xml.Serialization;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;

namespace GALDALOR.Commons.StructuralModel.Model
{
    /// <summary>
    /// XmlInclude lets the XML serializer write and read the concrete cut-out subclasses through
    /// this abstract type.
    /// </summary>
    [XmlInclude(typeof(GeneralCutOut))]
    [XmlInclude(typeof(SimplifiedCutout))]
    public abstract class CutOut : ScantlingsObjectBase, IGraphicModelProvider, ICurveSnappableTo, ICutOut, IScantlingsObjectWithRubberbandSelection, ISnappable
    {
        private bool _isWaterTight;
        private Reference<CutOut> _globalModelReference;

        #region Constructor

        /// <summary>
        /// Parameterless constructor for deserialization; Faces is still initialised so it is never
        /// null after construction.
        /// </summary>
        protected CutOut()
        {
            Faces = new List<RefFace>();
        }

        protected CutOut(CompositeConcept parent, string name)
            : base(parent, name)
        {
            Faces = new List<RefFace>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Geometry is not serialized; it is rebuilt at run time.
        /// </summary>
        [XmlIgnore]
        public GALDALOR.Commons.SurfaceGeometry.Curve InternalBoundary { get; set; }

        [XmlIgnore]
        public Point3D MiddlePoint { get; set; } // This is used to set the 2D intersect refernce parametres to the right side of the panel (UV prametrisation)

        /// <summary>
        /// Set explicitly and may differ from Panel, which is found by walking up the ancestor
        /// chain.
        /// </summary>
        [XmlIgnore]
        public Panel Parent { get; set; }

        [XmlIgnore] 
        public List<RefFace> Faces { get; set; }

        [XmlIgnore]
        public Panel Panel { get { return this.GetAncestor<Panel>(); } }

        public bool IsWaterTight
        {
            get { return _isWaterTight; }
            set
            {
                // RaisePropertyChanged is also called directly, so listeners may be notified twice
                // for one change.
                SetValue(ref _isWaterTight, value, () => IsWaterTight);
                RaisePropertyChanged(() => IsWaterTight);
            }
        }

        #endregion

        #region Copying

        /// <summary>
        /// Only the global model reference is copied here; subclasses copy their own geometry and
        /// properties.
        /// </summary>
        public virtual void CopyFrom(CutOut cutout, TransformationInfo transInfo, ICopyMappings mapping = null)
        {
            // The reference is only copied when the source has a value, so an existing reference
            // on this instance is kept otherwise.
            if (cutout.GlobalModelReference.HasValue)
                GlobalModelReference = (Reference<CutOut>)cutout.GlobalModelReference.Value;
        }

        /// <summary>
        /// Copies this cut-out's own settings into copyTo; the cut-out kinds with settings of their
        /// own override it.
        /// </summary>
        public virtual void CopyTo(CutOut copyTo, TransformationInfo info)
        {
        }

        /// <summary>
        /// Sets a boundary distance of a copy: a distance to a global coordinate follows the
        /// transformation, a local distance or one along the curve is kept as it is.
        /// </summary>
        protected static void SetDistanceValue(LengthParameter from, LengthParameter to, EnumParameter<EnumDistRef> distRef, TransformationInfo info)
        {
            switch (distRef.Value)
            {
                case EnumDistRef.GLOBALX:
                    to.ValueInMeter = info.TransformCoordinate(from.ValueInMeter, EnumIntersectPlane.X);
                    break;
                case EnumDistRef.GLOBALY:
                    to.ValueInMeter = info.TransformCoordinate(from.ValueInMeter, EnumIntersectPlane.Y);
                    break;
                case EnumDistRef.GLOBALZ:
                    to.ValueInMeter = info.TransformCoordinate(from.ValueInMeter, EnumIntersectPlane.Z);
                    break;
                default:
                    to.ValueInMillimeter = from.ValueInMillimeter;
                    break;
            }
        }

        /// <summary>
        /// The parameter held in property, created on first use.
        /// </summary>
        protected T GetParameter<T>(ref RelationalProperty<T> property, string name) where T : ParameterBase
        {
            property ??= new RelationalProperty<T>(this, name, CreateParameter<T>);
            return property.Value;
        }

        #endregion

        #region Public Methods
        #region ICurveSnappableTo Implementation

        public bool AllowSnappingTo(IObjectSnappableTo otherObject)
        {
            // Cut-outs may snap only to surface concepts and plate seams.
            return otherObject is SurfaceConceptBase || otherObject is PlateSeam;
        }

        public IEnumerable<IObjectSnappableTo> GetAllowedSnapObjects(IObjectSnappingContext context)
        {
            List<IObjectSnappableTo> returnList = new List<IObjectSnappableTo>();

            // A new list is returned, so callers can modify it without affecting the context.
            returnList.AddRange(context.GetSurfacesToSnapTo());
            return returnList;
        }

        #endregion

        public GALDALOR.Commons.SurfaceGeometry.Curve GetCurve()
        {
            return InternalBoundary;
        }

        public string GetSeamName()
        {
            // The scriptable name is used as the seam name.
            return ScriptableName;
        }

        #endregion
        #region cross referencig
        /// <summary>
        /// final shell global model reference (within allowable error). This could be the workspace/project model, but normally it a to-be object in space that becomes the object assign to pcoae when placed in the global model.
        /// </summary>
        [XmlIgnore]
        // do not serialise as this is used solely as workspace variable.
        public Reference<CutOut> GlobalModelReference
        {
            get { return _globalModelReference; }
            set { SetReference(ref _globalModelReference, value, () => GlobalModelReference); }
        }

        #endregion
    }

    public class CutOutProperties
    {
        #region Constructor

        /// <summary>
        /// A null cut-out leaves StartNode and EndNode at their default values.
        /// </summary>
        public CutOutProperties(CutOut2DIntersect cutOut)
        {
            if (cutOut == null)
                return;
            StartNode = (Point2D)cutOut.StartNode;
            EndNode = (Point2D)cutOut.EndNode;
        }

        #endregion

        #region Properties

        public Point2D StartNode { get; set; }

        public Point2D EndNode { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Compares only the start and end nodes, using Point2D equality; this does not override
        /// object.Equals.
        /// </summary>
        public bool Equals(CutOutProperties otherProperties)
        {
            if (otherProperties == null)
                return false;

            return StartNode == otherProperties.StartNode &&
                    EndNode == otherProperties.EndNode;
        }

        #endregion
    }
}
