/*
 * Holds the inputs, results and 3D drawing of a wind heeling moment found from the projected area
 * of a structure, and it must sit under a HeelingForceModel parent. UpdateCore reads the
 * referenced loading condition and builds a load case from it. It samples hydrostatic equilibrium
 * at the single RotationAngle about the axis given by RotationAxisAzimuthAngle, then hands the
 * structure model and that sample to the context made by CreateContext, which returns the moment,
 * arm, areas, area centers and a rasterized bitmap. These results live in protected-set properties
 * that raise change notifications, and on any failure they are cleared while CalculatorStatus gets
 * the error text. Render draws whatever the last update stored, together with
 * CalculatorCaseTransform, and attaching or detaching re-validates the heeling force model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Graphics;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Core;
using GALDALOR.HydroD.GraphicsModel;
using GALDALOR.Sesam.Commons;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ExecutionModel;
using GALDALOR.Sesam.Commons.Hydro.Analysis;
using GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using GALDALOR.Sesam.Commons.IO;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;
using Color = GALDALOR.Sesam.Commons.ConceptCore.Color;
using Point3D = OBBEBEX.One.Geometry.Point3D;
using ProjectedAreaWindHeelingMomentResult = GALDALOR.Sesam.Commons.Hydro.ExecutionModel.ProjectedAreaWindHeelingMomentResult;
using StructureModel = GALDALOR.Sesam.Commons.Hydro.ExecutionModel.StructureModel;
using Vector3D = OBBEBEX.One.Geometry.Vector3D;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// The concept represents a projected area wind heeling moment.
    /// </summary>
    [RequiredParent(typeof(HeelingForceModel))]
    [ConceptMultiplicity(0, 1)]
    public class ProjectedAreaWindHeelingMoments : ResultsConcept, IWindHeelingMoments
    {
        #region Non-serialized properties

        /// <summary>
        /// Gets the <see cref="HydroModel"/> that contains this element and its descendants.
        /// This property will look for a parent in the parent to child hierarchy and return the closest 
        /// <see cref="HydroModel"/>.
        /// </summary>
        [Scriptable(false)]
        public Reference<HydroModel> HydroModel => new Reference<HydroModel>(this.FindParent<HydroModel>());

        /// <summary>
        /// Forwarded from the parent heeling force model. It has no value when there is no such
        /// parent, so UpdateCore, CreateContext and Render each test HasValue before using it.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Reference<IElementModelConcept> ElementModel =>
            this.GetHeelingForceModel() == null ? default(Reference<IElementModelConcept>) : this.GetHeelingForceModel().ElementModel;

        /// <summary>
        /// Get the Global to Structure model transformation (which is based on the Global center of origin and the
        /// heeling/trim/yaw angles for the structure model).
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Direction3D? Translation =>
            this.GetHeelingForceModel() == null ? null : this.GetHeelingForceModel().Translation;

        /// <summary>
        /// Read-only alias of ColorAboveWaterline. Render passes it to AddModel for the structure
        /// model, both area-center spheres, the rotation axis and the wind arrow.
        /// </summary>
        public Color Color
        {
            get { return ColorAboveWaterline; }
        }

        /// <summary>
        /// Supplies the choices for the LoadingCondition property through its ItemsSourceProperty
        /// attribute. A new list is built on each read.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<LoadingCondition> LoadingConditions
        {
            get
            {
                var areas = new List<LoadingCondition>();

                // FindParent returns the closest HydroModel ancestor. With none, only the trailing
                // null entry is returned.
                HydroModel model = FindParent<HydroModel>();
                if (model != null)
                {
                    areas.AddRange(model.GetDescendants<LoadingCondition>(false));
                }

                // A null entry is always appended last, so the list holds at least one item even
                // when no HydroModel parent is found.
                areas.Add(null);
                return areas;
            }
        }

        #endregion Non-serialized properties

        #region Overrides

        /// <summary>
        /// The base handler runs first. When the changed object is a LoadingCondition, the
        /// reference is rebuilt from its Id and assigned through the property setter, so
        /// SetReference runs again with the Serializable flag.
        /// </summary>
        public override void OnReferenceStateChanged(WorkspaceObject source)
        {
            base.OnReferenceStateChanged(source);
            if (source is LoadingCondition)
            {
                LoadingCondition = Reference<LoadingCondition>.Parse(source.Id);
            }
        }

        /// <summary>
        /// After the base attach logic, the parent heeling force model is validated. This is
        /// skipped while the workspace service reports a workspace being opened.
        /// </summary>
        protected override void OnAttachedOverride()
        {
            base.OnAttachedOverride();
            if (!this.GetWorkspaceService().IsOpeningWorkspace)
            {
                HeelingForceModel heelingForceModel = GetHeelingForceModel();
                if (heelingForceModel != null)
                {
                    heelingForceModel.Validate();
                }
            }
        }

        /// <summary>
        /// The former parent is validated before the base detach logic runs. When the former parent
        /// is not a HeelingForceModel, nothing is validated.
        /// </summary>
        protected override void OnDetachedOverride(IWorkspaceObject oldParent)
        {
            var heelingForceModel = oldParent as HeelingForceModel;
            if (heelingForceModel != null)
            {
                heelingForceModel.Validate();
            }
            base.OnDetachedOverride(oldParent);
        }

        #endregion Overrides

        #region Restricted properties

        /// <summary>
        /// Backing fields for the calculated results. UpdateCore fills them, and ResetResults sets
        /// all of them to null except the status, the bitmap and the bitmap transform, so those
        /// three keep their last values after a failed update.
        /// </summary>
        private Mass? _hfmDisplacement;
        private Acceleration? _hfmGravity;
        private string _hfmStatus;
        private Length? _hfmGmLever;
        private Area? _projectedAreaAbove;
        private Position3D? _projectedAreaAboveCenter;
        private Position3D? _projectedAreaAboveCenterGlobal;
        private Area? _projectedAreaBelow;
        private Position3D? _projectedAreaBelowCenter;
        private Position3D? _projectedAreaBelowCenterGlobal;
        private Bitmap _projectedAreaBitmap;
        private Matrix3D _projectedAreaBitmapToInputTransform;
        private Length? _windHeelingArm;
        private Torque? _windHeelingMoment;

        /// <summary>
        /// Gets the calculator's <see cref="Mass"/> displacement result. This is the displacement used in the calculator,
        /// as copied from the loading condition in the previous update. This property is used by the report generator.
        /// </summary>
        [XmlIgnore]
        public Mass? CalculatorDisplacement
        {
            get { return _hfmDisplacement; }
            // Each result setter stores the value without checks and raises a change notification
            // under the property's own name.
            protected set
            {
                _hfmDisplacement = value;
                RaisePropertyChanged(nameof(CalculatorDisplacement));
            }
        }

        /// <summary>
        /// Gets the calculator's <see cref="Acceleration"/> gravity result. This property is used by the report generator.
        /// </summary>
        [XmlIgnore]
        public Acceleration? CalculatorGravity
        {
            get { return _hfmGravity; }
            protected set
            {
                _hfmGravity = value;
                RaisePropertyChanged(nameof(CalculatorGravity));
            }
        }

        /// <summary>
        /// Gets the calculator's <see cref="string"/> status.
        /// </summary>
        [XmlIgnore]
        public string CalculatorStatus
        {
            get { return _hfmStatus; }
            protected set
            {
                _hfmStatus = value;
                RaisePropertyChanged(nameof(CalculatorStatus));
            }
        }

        /// <summary>
        /// Gets the calculator's <see cref="Length"/> vertical distance to lateral center of resistance (GM lever).
        /// </summary>
        [XmlIgnore]
        public Length? CalculatorVerticalDistanceToLateralCenterOfResistance
        {
            get { return _hfmGmLever; }
            protected set
            {
                _hfmGmLever = value;
                RaisePropertyChanged(nameof(CalculatorVerticalDistanceToLateralCenterOfResistance));
            }
        }

        /// <summary>
        /// Gets the <see cref="Area"/> used as part for determining this <see cref="WindHeelingMoment"/>.
        /// </summary>
        [XmlIgnore]
        public Area? ProjectedAreaAbove
        {
            get { return _projectedAreaAbove; }
            protected set
            {
                _projectedAreaAbove = value;
                RaisePropertyChanged(nameof(ProjectedAreaAbove));
            }
        }

        /// <summary>
        /// Gets the <see cref="Position3D"/> of the center of <see cref="ProjectedAreaAbove"/>.
        /// The position is expressed relative to the input coordinate system (global) for the structure model.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Position3D? ProjectedAreaAboveCenter
        {
            get { return _projectedAreaAboveCenter; }
            protected set
            {
                _projectedAreaAboveCenter = value;
                // The X, Y and Z notifications are raised as well, because those properties are
                // computed from this value and have no setters of their own.
                RaisePropertyChanged(nameof(ProjectedAreaAboveCenter));
                RaisePropertyChanged(nameof(ProjectedAreaAboveCenterX));
                RaisePropertyChanged(nameof(ProjectedAreaAboveCenterY));
                RaisePropertyChanged(nameof(ProjectedAreaAboveCenterZ));
            }
        }

        /// <summary>
        /// Gets the <see cref="Position3D"/> of the center of <see cref="ProjectedAreaAbove"/>.
        /// The position is expressed in the deployed global coordinate system.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Position3D? ProjectedAreaAboveCenterGlobal
        {
            get { return _projectedAreaAboveCenterGlobal; }
            protected set
            {
                _projectedAreaAboveCenterGlobal = value;
                // Same pattern as the input-system center: changing the global position also
                // notifies the three computed component properties.
                RaisePropertyChanged(nameof(ProjectedAreaAboveCenterGlobal));
                RaisePropertyChanged(nameof(ProjectedAreaAboveCenterGlobalX));
                RaisePropertyChanged(nameof(ProjectedAreaAboveCenterGlobalY));
                RaisePropertyChanged(nameof(ProjectedAreaAboveCenterGlobalZ));
            }
        }

        /// <summary>
        /// Gets the <see cref="Length"/> X-component of the calculated <see cref="ProjectedAreaAboveCenterGlobal"/>.
        /// </summary>
        [XmlIgnore]
        public Length? ProjectedAreaAboveCenterGlobalX =>
            ProjectedAreaAboveCenterGlobal?.X;

        /// <summary>
        /// Gets the <see cref="Length"/> Y-component of the calculated <see cref="ProjectedAreaAboveCenterGlobal"/>.
        /// </summary>
        [XmlIgnore]
        public Length? ProjectedAreaAboveCenterGlobalY =>
            ProjectedAreaAboveCenterGlobal?.Y;

        /// <summary>
        /// Gets the <see cref="Length"/> Z-component of the calculated <see cref="ProjectedAreaAboveCenterGlobal"/>.
        /// </summary>
        [XmlIgnore]
        public Length? ProjectedAreaAboveCenterGlobalZ =>
            ProjectedAreaAboveCenterGlobal?.Z;

        /// <summary>
        /// Gets the <see cref="Length"/> X-component of the calculated <see cref="ProjectedAreaAboveCenter"/>.
        /// </summary>
        [XmlIgnore]
        public Length? ProjectedAreaAboveCenterX =>
            ProjectedAreaAboveCenter?.X;

        /// <summary>
        /// Gets the <see cref="Length"/> Y-component of the calculated <see cref="ProjectedAreaAboveCenter"/>.
        /// </summary>
        [XmlIgnore]
        public Length? ProjectedAreaAboveCenterY =>
            ProjectedAreaAboveCenter?.Y;

        /// <summary>
        /// Gets the <see cref="Length"/> Z-component of the calculated <see cref="ProjectedAreaAboveCenter"/>.
        /// </summary>
        [XmlIgnore]
        public Length? ProjectedAreaAboveCenterZ =>
            ProjectedAreaAboveCenter?.Z;

        /// <summary>
        /// Gets the calculator's <see cref="Area"/> below water line.
        /// </summary>
        [XmlIgnore]
        public Area? ProjectedAreaBelow
        {
            get { return _projectedAreaBelow; }
            protected set
            {
                _projectedAreaBelow = value;
                RaisePropertyChanged(nameof(ProjectedAreaBelow));
            }
        }

        /// <summary>
        /// Gets the <see cref="Position3D"/> of the center of <see cref="ProjectedAreaBelow"/>.
        /// The position is expressed relative to the input coordinate system (global) for the structure model.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Position3D? ProjectedAreaBelowCenter
        {
            get { return _projectedAreaBelowCenter; }
            protected set
            {
                _projectedAreaBelowCenter = value;
                // The three component properties derive from this value, so they are notified with
                // it.
                RaisePropertyChanged(nameof(ProjectedAreaBelowCenter));
                RaisePropertyChanged(nameof(ProjectedAreaBelowCenterX));
                RaisePropertyChanged(nameof(ProjectedAreaBelowCenterY));
                RaisePropertyChanged(nameof(ProjectedAreaBelowCenterZ));
            }
        }

        /// <summary>
        /// Gets the <see cref="Position3D"/> of the center of <see cref="ProjectedAreaBelowCenter"/>.
        /// The position is expressed in the deployed global coordinate system.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Position3D? ProjectedAreaBelowCenterGlobal
        {
            get { return _projectedAreaBelowCenterGlobal; }
            protected set
            {
                _projectedAreaBelowCenterGlobal = value;
                // The three global component properties derive from this value, so they are
                // notified with it.
                RaisePropertyChanged(nameof(ProjectedAreaBelowCenterGlobal));
                RaisePropertyChanged(nameof(ProjectedAreaBelowCenterGlobalX));
                RaisePropertyChanged(nameof(ProjectedAreaBelowCenterGlobalY));
                RaisePropertyChanged(nameof(ProjectedAreaBelowCenterGlobalZ));
            }
        }

        /// <summary>
        /// Gets the <see cref="Length"/> X-component of the calculated <see cref="ProjectedAreaBelowCenterGlobal"/>.
        /// </summary>
        [XmlIgnore]
        public Length? ProjectedAreaBelowCenterGlobalX =>
            ProjectedAreaBelowCenterGlobal?.X;

        /// <summary>
        /// Gets the <see cref="Length"/> Y-component of the calculated <see cref="ProjectedAreaBelowCenterGlobal"/>.
        /// </summary>
        [XmlIgnore]
        public Length? ProjectedAreaBelowCenterGlobalY =>
            ProjectedAreaBelowCenterGlobal?.Y;

        /// <summary>
        /// Gets the <see cref="Length"/> Z-component of the calculated <see cref="ProjectedAreaBelowCenterGlobal"/>.
        /// </summary>
        [XmlIgnore]
        public Length? ProjectedAreaBelowCenterGlobalZ =>
            ProjectedAreaBelowCenterGlobal?.Z;

        /// <summary>
        /// Gets the <see cref="Length"/> X-component of the calculated <see cref="ProjectedAreaBelowCenter"/>.
        /// </summary>
        [XmlIgnore]
        public Length? ProjectedAreaBelowCenterX =>
            ProjectedAreaBelowCenter?.X;

        /// <summary>
        /// Gets the <see cref="Length"/> Y-component of the calculated <see cref="ProjectedAreaBelowCenter"/>.
        /// </summary>
        [XmlIgnore]
        public Length? ProjectedAreaBelowCenterY =>
            ProjectedAreaBelowCenter?.Y;

        /// <summary>
        /// Gets the <see cref="Length"/> Z-component of the calculated <see cref="ProjectedAreaBelowCenter"/>.
        /// </summary>
        [XmlIgnore]
        public Length? ProjectedAreaBelowCenterZ =>
            ProjectedAreaBelowCenter?.Z;

        /// <summary>
        /// Gets the <see cref="Bitmap"/> of the projected area.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Bitmap ProjectedAreaBitmap
        {
            get { return _projectedAreaBitmap; }
            protected set
            {
                // Render reads Bits, Width and Height from this bitmap. A null bitmap skips the
                // above- and below-waterline meshes.
                _projectedAreaBitmap = value;
                RaisePropertyChanged(nameof(ProjectedAreaBitmap));
            }
        }

        /// <summary>
        /// Gets the <see cref="Matrix3D"/> that transforms local bitmap coordinates (x, y, z) to input coordinate system
        /// (i.e. structure model relevant coordinates).
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Matrix3D ProjectedAreaBitmapToInputTransform
        {
            get { return _projectedAreaBitmapToInputTransform; }
            protected set
            {
                // Render multiplies this matrix by CalculatorCaseTransform and maps each pixel,
                // taken as the point (0, column, row), through the product.
                _projectedAreaBitmapToInputTransform = value;
                RaisePropertyChanged(nameof(ProjectedAreaBitmapToInputTransform));
            }
        }

        /// <summary>
        /// Gets the <see cref="Length"/> heeling arm.
        /// </summary>
        [XmlIgnore]
        public Length? WindHeelingArm
        {
            get { return _windHeelingArm; }
            protected set
            {
                _windHeelingArm = value;
                RaisePropertyChanged(nameof(WindHeelingArm));
            }
        }

        /// <summary>
        /// Gets the <see cref="Torque"/> wind heeling moment.
        /// </summary>
        [XmlIgnore]
        public Torque? WindHeelingMoment
        {
            get { return _windHeelingMoment; }
            protected set
            {
                _windHeelingMoment = value;
                RaisePropertyChanged(nameof(WindHeelingMoment));
            }
        }

        /// <summary>
        /// Gets or sets the calculator case <see cref="Matrix3D"/> transform that is used
        /// to convert points in global coordinates into input coordinates.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        protected Matrix3D CalculatorCaseTransform { get; set; }

        #endregion Restricted properties

        #region Serialized properties

        /// <summary>
        /// Set to 1000 by the parented constructor but left at 0 by the parameterless one until
        /// deserialization assigns it. CreateContext rejects any value below 1.
        /// </summary>
        private int resolution;

        /// <summary>
        /// Gets or sets the resolution of the rasterization that is used to calculate the
        /// projected area (see <see cref="ProjectedAreaWindHeelingMoments"/>).
        /// </summary>
        [DataMember]
        [GreaterThanZero]
        [ValidNumber]
        [Scriptable(true)]
        public int Resolution
        {
            get { return resolution; }
            // Serialized inputs go through SetValue with the Serializable flag. The display
            // settings further down use AffectsRender instead.
            set { SetValue(ref resolution, value, PropertyChangedFlags.Serializable, nameof(Resolution)); }
        }

        /// <summary>
        /// Defaults to 504 pascal in the parented constructor. CreateContext rejects a missing
        /// value and any value of zero or less.
        /// </summary>
        private Pressure? windPressure;

        /// <summary>
        /// Gets or sets the wind pressure to use when calculating heeling moment
        /// (see <see cref="ProjectedAreaWindHeelingMoments"/>).
        /// </summary>
        [DataMember]
        [GreaterThanZero]
        [ValidNumber]
        [Required]
        [Scriptable(true)]
        public Pressure? WindPressure
        {
            get { return windPressure; }
            set { SetValue(ref windPressure, value, PropertyChangedFlags.Serializable, nameof(WindPressure)); }
        }

        /// <summary>
        /// Copied unchanged into the calculation context by CreateContext.
        /// </summary>
        private bool constant;

        /// <summary>
        /// Gets or sets whether the wind is constant over each bitmap (see <see cref="ProjectedAreaBitmap"/>).
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        public bool Constant
        {
            get { return constant; }
            set { SetValue(ref constant, value, PropertyChangedFlags.Serializable, nameof(Constant)); }
        }

        /// <summary>
        /// Reference to the loading condition the update works on. UpdateCore throws when it has no
        /// value, and Render draws nothing in that case.
        /// </summary>
        private Reference<LoadingCondition> loadingCondition;

        /// <summary>
        /// Gets or sets the <see cref="LoadingCondition"/> considered when calculating the results.
        /// </summary>
        [DataMember]
        [DependsOn(nameof(HydroModel))]
        [ItemsSourceProperty(nameof(LoadingConditions))]
        [Scriptable(true)]
        [ValidationMethod(nameof(ValidateLoadingCondition))]
        [ValidParent(nameof(HydroModel))]
        public Reference<LoadingCondition> LoadingCondition
        {
            get
            {
                // The reference is resolved on every read, before the stored field is returned.
                ResolveReference(ref loadingCondition);
                return loadingCondition;
            }
            set
            {
                SetReference(ref loadingCondition, value, PropertyChangedFlags.Serializable, nameof(LoadingCondition));
            }
        }

        /// <summary>
        /// The one heel angle that GzSampler samples. It is also passed to the context as a
        /// one-element array, so each update yields a single result.
        /// </summary>
        private Angle rotationAngle;

        /// <summary>
        /// Gets or sets the rotation <see cref="Angle"/>.
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        public Angle RotationAngle
        {
            get { return rotationAngle; }
            set { SetValue(ref rotationAngle, value, PropertyChangedFlags.Serializable, nameof(RotationAngle)); }
        }

        /// <summary>
        /// Converted by ToAzimuthVector3D into the rotation axis for the sampler and the load case,
        /// and passed to the context. Render also uses it for the drawn axis and the wind arrow.
        /// </summary>
        private Angle rotationAxisAzimuthAngle;

        /// <summary>
        /// Gets or sets the azimuth <see cref="Angle"/> of the rotation axis/wind direction.
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        public Angle RotationAxisAzimuthAngle
        {
            get { return rotationAxisAzimuthAngle; }
            set { SetValue(ref rotationAxisAzimuthAngle, value, PropertyChangedFlags.Serializable, nameof(RotationAxisAzimuthAngle)); }
        }

        /// <summary>
        /// Used for the above-waterline mesh, the above-center sphere, the rotation axis and the
        /// wind arrow, and returned by Color.
        /// </summary>
        private Color colorAboveWaterline;

        /// <summary>
        /// Gets or sets the <see cref="Color"/> to use when rendering in 3D viewport.
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        public Color ColorAboveWaterline
        {
            get { return colorAboveWaterline; }
            set { SetValue(ref colorAboveWaterline, value, PropertyChangedFlags.AffectsRender, nameof(ColorAboveWaterline)); }
        }

        /// <summary>
        /// Used for the below-waterline mesh and the below-center sphere.
        /// </summary>
        private Color colorBelowWaterline;

        /// <summary>
        /// Gets or sets the <see cref="Color"/> to use when rendering in the 3D viewport.
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        public Color ColorBelowWaterline
        {
            get { return colorBelowWaterline; }
            set { SetValue(ref colorBelowWaterline, value, PropertyChangedFlags.AffectsRender, nameof(ColorBelowWaterline)); }
        }

        /// <summary>
        /// Defaults to true in the parented constructor. The axis and wind-direction flags are left
        /// false there.
        /// </summary>
        private bool showStructureModel;

        /// <summary>
        /// Gets or sets whether structure model is shown in the 3D viewport.
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        public bool ShowStructureModel
        {
            get { return showStructureModel; }
            set { SetValue(ref showStructureModel, value, PropertyChangedFlags.AffectsRender, nameof(ShowStructureModel)); }
        }

        private bool showRotationAxis;

        /// <summary>
        /// Gets or sets whether rotation axis is shown in the 3D viewport.
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        public bool ShowRotationAxis
        {
            get { return showRotationAxis; }
            set { SetValue(ref showRotationAxis, value, PropertyChangedFlags.AffectsRender, nameof(ShowRotationAxis)); }
        }

        private bool showWindDirection;

        /// <summary>
        /// Gets or sets whether wind direction is shown in the 3D viewport.
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        public bool ShowWindDirection
        {
            get { return showWindDirection; }
            set { SetValue(ref showWindDirection, value, PropertyChangedFlags.AffectsRender, nameof(ShowWindDirection)); }
        }

        #endregion Serialized properties

        #region Constructors

        /// <summary>
        /// Constructs a new instance of the <see cref="ProjectedAreaWindHeelingMoments"/> class without a parent
        /// (see <see cref="RelationalObject.Parent"/>). This constructor is needed for deserialization.
        /// </summary>
        public ProjectedAreaWindHeelingMoments()
        {
        }

        /// <summary>
        /// Construct a new instance of the <see cref="ProjectedAreaWindHeelingMoments"/> class.
        /// </summary>
        /// <param name="parent">The parent of this concept.</param>
        /// <param name="name">The name of the concept.</param>
        public ProjectedAreaWindHeelingMoments(CompositeConcept parent, string name)
            : base(parent, name)
        {
            // These defaults apply only when a concept is created with a parent. The parameterless
            // constructor leaves every field at its type default for deserialization to fill.
            resolution = 1000;
            windPressure = 504 * Pressure.Pascal;
            rotationAxisAzimuthAngle = 0 * Angle.Degree;
            rotationAngle = 0 * Angle.Degree;
            colorAboveWaterline = Colors.DarkOrange;
            colorBelowWaterline = Colors.PaleTurquoise;
            showStructureModel = true;
        }

        #endregion Constructors

        #region Update methods

        /// <summary>
        /// Returns null rather than throwing when the reference holds no value.
        /// </summary>
        private LoadingCondition GetLoadingCondition()
        {
            return !LoadingCondition.HasValue ? null : LoadingCondition.Value;
        }

        /// <summary>
        /// Clears the numeric and position results together so that a failed update leaves no mix
        /// of old and new values.
        /// </summary>
        private void ResetResults()
        {
            WindHeelingMoment = null;
            WindHeelingArm = null;
            ProjectedAreaAbove = null;
            ProjectedAreaBelow = null;
            ProjectedAreaAboveCenter = null;
            ProjectedAreaBelowCenter = null;
            ProjectedAreaAboveCenterGlobal = null;
            ProjectedAreaBelowCenterGlobal = null;
            CalculatorDisplacement = null;
            CalculatorGravity = null;
            CalculatorVerticalDistanceToLateralCenterOfResistance = null;
        }

        /// <summary>
        /// Steps run in a fixed order: check the loading condition, build and update the load case,
        /// sample equilibrium, store the transform, build the context and structure model,
        /// calculate, then copy the results. Any exception, whether a ConceptException from a check
        /// or an error from a library call, is caught, turned into a faulted status with its
        /// message, and clears the results. A render request is raised in both cases.
        /// </summary>
        protected override void UpdateCore(CancellationToken ct)
        {
            try
            {
                LoadingCondition loadingCondition = GetLoadingCondition();
                if (loadingCondition == null)
                {
                    // Each validation failure throws a ConceptException with a localization key.
                    // The catch block below turns its message into the status text.
                    throw new ConceptException(this, LocalizationKeys.MissingLoadingCondition);
                }
                // The same check that ValidateLoadingCondition reports in the UI is enforced here,
                // so an update cannot run against a loading condition from another hydro model.
                if (!IWindHeelingMomentsHelper.IsInSameHydroModelOfLoadingCondition(this, loadingCondition))
                {
                    throw new ConceptException(this, LocalizationKeys.LoadingConditionNotInSameHydroModel);
                }

                // A load case that cannot be created ends the update with the
                // invalid-loading-condition message.
                var loadCase = loadingCondition.CreateLoadCase();
                if (loadCase == null)
                {
                    throw new ConceptException(this, LocalizationKeys.InvalidLoadingCondition);
                }

                // Computed once and shared by the sampler and the load case, so both work about
                // the same horizontal axis.
                var rotationAxis = RotationAxisAzimuthAngle.ToAzimuthVector3D();
                // The sampler is built with a null constructor argument and runs in parallel.
                // Balance about the perpendicular axis and a fixed initial value are both turned
                // off.
                var hydrostaticsSampler = new GzSampler(null)
                {
                    Parallelize = true,
                    RotationAxis = rotationAxis,
                    FindBalanceAroundPerpendicularAxis = false,
                    UseFixedInitialValue = false,
                };
                // The load case is initialized, given the rotation axis and then updated, in that
                // order. The buoyancy-body check below therefore sees the updated analysis load
                // case.
                loadCase.Initialize(resourceLocator: null);
                loadCase.RotationAxis = rotationAxis;
                loadCase.AnalysisLoadCase.Update();

                if (!loadCase.AnalysisLoadCase.HasBuoyancyBody())
                {
                    throw new ConceptException(this, LocalizationKeys.MissingPanelModelOrMorisonModel);
                }

                // Get hydrostatic angles
                var directionAngles = new List<double> { RotationAngle.ToDegrees()};
                // Only RotationAngle converted to degrees is sampled. First() takes that single
                // sample, and an empty result set would throw and end in the catch block.
                GzSampler.ResultSet results = hydrostaticsSampler.Sample(
                    loadCase.AnalysisLoadCase,
                    directionAngles);
                GzSampler.Result result = results.Results.First();

                // Store global to structure transformation for visualization
                Matrix3D inputToGlobal = TransformationHelper.CreateInputToGlobalTransform(result.Heel, result.Trim, result.Yaw, result.Zwl);
                // Stored before the calculation runs, and not cleared by ResetResults. Render
                // keeps using this transform even when a later step fails.
                CalculatorCaseTransform = inputToGlobal;

                // Calculate
                var lengthUnit = loadCase.LengthUnit;
                var torqueUnit = loadCase.TorqueUnit;
                // The private overload throws rather than returning null, so the cast is applied
                // to a real context. Including the bitmap is what lets Render draw the projected
                // area later.
                var context = (ProjectedAreaWindHeelingMomentsContext)CreateContext();
                var rotationAngles = new[] { RotationAngle };
                // This calculation is secondary and is only done for selected load conditions, i.e. not for all
                // load conditions in the selected load condition set. Therefore, it is safe to include bitmap in results.
                context.IncludeBitmapInResults = true;

                // Unlike the other checks, a missing heeling force model throws
                // InvalidOperationException. It still ends in the same catch block.
                HeelingForceModel heelingForceModel = GetHeelingForceModel();
                if (heelingForceModel == null)
                {
                    throw new InvalidOperationException("Fail to get HeelingForceModel. It should not happen.");
                }

                if (!ElementModel.HasValue || ElementModel.Value.GetModel() == null)
                {
                    throw new ConceptException(this, LocalizationKeys.MissingElementModel);
                }
                // The structure model is built from the heeling force model's own model, together
                // with its structure-model info and translation.
                var structureModel =
                    new StructureModel(heelingForceModel.GetModel())
                    {
                        StructureModelInfo = heelingForceModel.GetStructureModelInfo(),
                        Translation = heelingForceModel.GetTranslation()
                    };
                // Index 0 is the result for the single rotation angle. The full sample set is
                // passed in as well, alongside the length and torque units of the load case.
                var result1 = (ProjectedAreaWindHeelingMomentResult)context.Calculate(
                    rotationAngles, RotationAxisAzimuthAngle, structureModel, results, lengthUnit, torqueUnit)[0];

                WindHeelingMoment = result1.HeelingMoment;
                WindHeelingArm = result1.HeelingArm;
                // The difference between the above and below area centers is taken in input
                // coordinates first, then transformed. Its Z component is multiplied by the length
                // unit. Example: with an identity transform and centers at Z = 12 and Z = -3, this
                // gives 15 length units.
                CalculatorVerticalDistanceToLateralCenterOfResistance = (inputToGlobal.Transform(
                    result1.CenterOfAreaAbove.ToPoint3D(lengthUnit) - result1.CenterOfAreaBelow.ToPoint3D(lengthUnit)).Z * lengthUnit);
                // Gravity and displacement come from the loading condition, not from the
                // calculator result, and are kept for the report.
                CalculatorGravity = loadingCondition.GetLocation().Gravity;
                CalculatorDisplacement = loadingCondition.Displacement;

                ProjectedAreaAbove = result1.ProjectedAreaAbove;
                ProjectedAreaBelow = result1.ProjectedAreaBelow;
                ProjectedAreaAboveCenter = result1.CenterOfAreaAbove;
                ProjectedAreaBelowCenter = result1.CenterOfAreaBelow;
                // Each center is converted to a point in the load-case length unit, moved into
                // global coordinates with the equilibrium transform, and converted back to a
                // position.
                ProjectedAreaAboveCenterGlobal =
                    inputToGlobal.Transform(result1.CenterOfAreaAbove.ToPoint3D(lengthUnit))
                        .ToPosition3D(lengthUnit);
                ProjectedAreaBelowCenterGlobal =
                    inputToGlobal.Transform(result1.CenterOfAreaBelow.ToPoint3D(lengthUnit))
                        .ToPosition3D(lengthUnit);

                // Bitmap result
                ProjectedAreaBitmap = result1.Bitmap;
                // The bitmap and its transform are kept as a pair, because Render needs both to
                // place the pixels.
                ProjectedAreaBitmapToInputTransform = result1.BitmapToInputTransform;

                // The status is set only after every result has been stored, so a successful
                // status always comes with a complete result set.
                CalculatorStatus = this.GetLocalizedString(LocalizationKeys.SuccessfulCalculation);
            }
            catch (Exception ex)
            {
                // Results are cleared before the status is written. The status text embeds the
                // exception's message.
                ResetResults();
                CalculatorStatus = this.FormatLocalizedString(LocalizationKeys.FaultedCalculation, ex.Message);
            }

            // Raised after both the success and failure paths, so the viewport redraws with either
            // new or cleared results.
            RaiseRenderRequest(false);
        }

        #endregion Update methods

        #region Calculate method

        /// <summary>
        /// Overload used by UpdateCore. It supplies a fixed density of 1.222 kilograms per cubic
        /// metre and keeps exception throwing on.
        /// </summary>
        private WindHeelingMomentsContext CreateContext(bool throwExceptions = true)
        {
            Density density = 1.222 * Density.KilogramPerCubicMetre;
            return CreateContext(density, throwExceptions);
        }

        /// <summary>
        /// Checks run in order: element model, then resolution, then wind pressure. The first
        /// failed check throws a ConceptException when throwExceptions is true, or else returns
        /// null. Example: with a valid element model, Resolution 0 and throwExceptions false, the
        /// result is null. On success the context carries Resolution, WindPressure and Constant.
        /// </summary>
        public WindHeelingMomentsContext CreateContext(Density airDensity, bool throwExceptions = true)
        {
            if (!ElementModel.HasValue || ElementModel.Value.GetModel() == null)
            {
                if (throwExceptions)
                {
                    throw new ConceptException(this, LocalizationKeys.MissingElementModel);
                }
                return null;
            }
            if (Resolution < 1)
            {
                if (throwExceptions)
                {
                    throw new ConceptException(this, LocalizationKeys.InvalidResolution);
                }
                return null;
            }
            if (!WindPressure.HasValue || WindPressure.Value.Value <= 0.0)
            {
                if (throwExceptions)
                {
                    throw new ConceptException(this, LocalizationKeys.WindPressureNotDefined);
                }
                return null;
            }
            var context = new ProjectedAreaWindHeelingMomentsContext
            {
                Resolution = Resolution,
                WindPressure = WindPressure.Value,
                Constant = Constant,
            };
            return context;
        }

        /// <summary>
        /// A lazy iterator that yields a single source named after the Results key. That source
        /// wraps this concept in one results item.
        /// </summary>
        public IEnumerable<DataSource> GetDataSources()
        {
            yield return new DataSource
            {
                Name = LocalizationKeys.Results.ToString(),
                Title = this.GetLocalizedString(LocalizationKeys.Results),
                Items = new List<ProjectedAreaWindHeelingMomentsResults> { new ProjectedAreaWindHeelingMomentsResults(this) }
            };
        }

        /// <summary>
        /// The tab id must match a Tabs member name, or a numeric string that Enum.TryParse
        /// accepts, such as "0" for Calculator. Any unparsed or unmatched tab gives null.
        /// </summary>
        public DataSource GetDataSourcesByTab(string tabId, string resultSet, string subResultSetTitle)
        {
            if (!Enum.TryParse(tabId, out Tabs graphType))
            {
                return null;
            }
            var dataSources = GetDataSources();
            switch (graphType)
            {
                // Table/Scalar
                case Tabs.Calculator:
                    // Looks the source up by the same name GetDataSources assigned, so the two
                    // methods must agree on the Results key.
                    return dataSources.FirstOrDefault(s => s.Name == LocalizationKeys.Results.ToString());

                default:
                    return null;
            }
        }
        #endregion Calculate method

        #region Render

        /// <summary>
        /// Each member is passed to context.Create as the key for one drawn part.
        /// </summary>
        enum RenderParts
        {
            BitmapAbove,
            BitmapBelow,
            StructureModel,
            WindDirection,
            RotationAxis,
            AreaCenterAbove,
            AreaCenterBelow
        }

        /// <summary>
        /// Draws nothing when no loading condition is referenced. Otherwise it adds, in order: the
        /// bitmap meshes, the structure model, the two area centers, the rotation axis and the wind
        /// arrow, with each optional part guarded by its data or its Show flag.
        /// </summary>
        public void Render(IGraphicsFactory factory, RenderContext context, RenderOptions options)
        {
            if (!LoadingCondition.HasValue)
            {
                return;
            }
            // The loading condition's GetGlobalToInputTransform result is used as the final model
            // transform for every drawn part.
            Matrix3D inputToGlobal = LoadingCondition.Value.GetGlobalToInputTransform();
            // Falls back to the identity matrix when no case transform has been stored.
            Matrix3D calculationTransform = CalculatorCaseTransform == null ? Matrix3D.Identity : CalculatorCaseTransform;
            var materialAboveWaterline = new ColorMaterial(factory, ColorAboveWaterline);
            var materialBelowWaterline = new ColorMaterial(factory, ColorBelowWaterline);

            // Bitmap
            var bitmap = ProjectedAreaBitmap;
            if (bitmap != null)
            {
                var builderAbove = new MeshGeometryBuilder(false, false);
                var builderBelow = new MeshGeometryBuilder(false, false);
                var bits = bitmap.Bits;
                int width = bitmap.Width;
                int height = bitmap.Height;
                // Rows and columns are sampled at a stride that keeps each direction at or under
                // about 1000 steps. Example: height 1200 gives dy = 2, so 600 rows are drawn,
                // while height 300 gives 0, which is raised to 1.
                int dy = Math.Max(bitmap.Height / 500, 1);
                int dz = Math.Max(bitmap.Width / 500, 1);
                // The bitmap transform and the case transform are combined in this multiplication
                // order. Each corner then needs only one Transform call.
                var bitmapToInputTransform = ProjectedAreaBitmapToInputTransform * calculationTransform;
                for (int row = 0; row < height; row += dy)
                {
                    for (int column = 0; column < width; column += dz)
                    {
                        // Pixels are stored row by row, so pixel (row, column) sits at row * width
                        // + column. Zero pixels add no quad.
                        if (bits[row * width + column] == 0)
                        {
                            continue;
                        }
                        // Each kept pixel becomes a quad on the local plane x = 0, spanning dz
                        // columns by dy rows, with the corners listed in the order p4, p3, p2, p1.
                        Point3D p4 = bitmapToInputTransform.Transform(new Point3D(0, column, row));
                        Point3D p3 = bitmapToInputTransform.Transform(new Point3D(0, column + dz, row));
                        Point3D p2 = bitmapToInputTransform.Transform(new Point3D(0, column + dz, row + dy));
                        Point3D p1 = bitmapToInputTransform.Transform(new Point3D(0, column, row + dy));
                        // The quad goes to the above mesh when the average Z of its four
                        // transformed corners is zero or more. Example: corner Z values 0.5, 0.5,
                        // -0.5 and -0.3 average 0.05, so the quad is drawn above.
                        double zAverage = (p1.Z + p2.Z + p3.Z + p4.Z) / 4.0;
                        if (zAverage >= 0)
                        {
                            builderAbove.AddPolygon(p4, p3, p2, p1);
                        }
                        else
                        {
                            builderBelow.AddPolygon(p4, p3, p2, p1);
                        }
                    }
                }

                // Both meshes are built and added even when one of them got no polygons.
                MeshGeometry geometryAbove = builderAbove.ToMeshGeometry(factory);
                var modelAbove = context.Create<MeshGeometryModel>(factory, RenderParts.BitmapAbove);
                modelAbove.BackMaterial = modelAbove.Material = materialAboveWaterline;
                modelAbove.Geometry = geometryAbove;
                modelAbove.Transform = inputToGlobal;
                context.AddModel(modelAbove, false);

                MeshGeometry geometryBelow = builderBelow.ToMeshGeometry(factory);
                var modelBelow = context.Create<MeshGeometryModel>(factory, RenderParts.BitmapBelow);
                modelBelow.BackMaterial = modelBelow.Material = materialBelowWaterline;
                modelBelow.Geometry = geometryBelow;
                modelBelow.Transform = inputToGlobal;
                context.AddModel(modelBelow, false);
            }

            // Dimensions
            var bounds = new Rect3D(0, -50, 0, 100, 100, 40);
            // Without an element model, a fixed 100 by 100 by 40 box and metres are used, so the
            // sizes derived below still have a scale.
            var lengthUnit = Length.Metre;
            if (ElementModel.HasValue)
            {
                bounds = ElementModel.Value.Bounds;
                lengthUnit = ElementModel.Value.GetLengthUnit();
            }

            // Structure model
            if (ShowStructureModel && ElementModel.HasValue)
            {
                // Beams are drawn as wireframe, while solids and plates are shown. Point masses
                // are hidden.
                var model = context.Create<ElementModelRenderer>(factory, RenderParts.StructureModel);
                model.ShowBeams = true;
                model.ShowBeamsAsWireframe = true;
                model.ShowSolids = true;
                model.ShowPlates = true;
                model.ShowPointMasses = false;

                // Line thickness and the beam, plate and solid styles come from the view options,
                // with hydro defaults used when no setting is present.
                model.LineThicknessScaling = options.Convert(options.ViewSettings.LineThicknessScale);
                model.BeamStyle = options.GetHydroViewSetting<BeamStyle>(
                                v => v.GetBeamStyle(),
                                HydroViewSetting.GetDefaultBeamStyle());
                model.PlateStyle = options.GetHydroViewSetting(
                                v => v.GetPlateStyle(),
                                HydroViewSetting.GetDefaultPlateStyle(options.ViewSettings));
                model.SolidStyle = options.GetHydroViewSetting(
                                    v => v.GetSolidStyle(),
                                    HydroViewSetting.GetDefaultSolidStyle(options.ViewSettings));

                // The structure translation is applied first, then the case transform, then the
                // final transform, in this multiplication order.
                model.SetLoadCase(0);
                var translationMatrix = Translation.ToTranslationMatrix3D();
                model.Transform = translationMatrix * calculationTransform * inputToGlobal;

                model.Model = ElementModel.Value.GetModel();
                context.AddModel(model, this.Color);
            }

            // The diagonal of the bounds box, in the model's length unit, sets the size of every
            // marker. Example: a 100 m diagonal gives 1 m spheres and a 1 m thick, 100 m long
            // axis.
            var lXY = (bounds.P2 - bounds.P1).Length * lengthUnit;

            // Draw the center above
            if (ProjectedAreaAboveCenter != null)
            {
                // Sphere diameter is 1 percent of the bounds diagonal, converted to display units.
                var aboveSize = options.Convert(lXY * 0.01);
                var sphereAbove = context.Create<SphereModel>(factory, RenderParts.AreaCenterAbove);
                sphereAbove.BeginInit();
                sphereAbove.Material = materialAboveWaterline;
                // The stored center is in input coordinates. It is moved by the case transform
                // here, and the sphere's own Transform then applies the final transform.
                sphereAbove.Center = calculationTransform.Transform(options.Convert(this.ProjectedAreaAboveCenter.Value));
                sphereAbove.Diameter = aboveSize;
                sphereAbove.Divisions = options.GetSphereDivisions();
                sphereAbove.Transform = inputToGlobal;
                sphereAbove.EndInit();
                context.AddModel(sphereAbove, this.Color);
            }

            // Draw the center below
            if (ProjectedAreaBelowCenter != null)
            {
                // Sized like the above sphere, so both center markers always match.
                var belowSize = options.Convert(lXY * 0.01);
                var sphereBelow = context.Create<SphereModel>(factory, RenderParts.AreaCenterBelow);
                sphereBelow.BeginInit();
                sphereBelow.Material = materialBelowWaterline;
                sphereBelow.Center = calculationTransform.Transform(options.Convert(this.ProjectedAreaBelowCenter.Value));
                sphereBelow.Diameter = belowSize;
                sphereBelow.Divisions = options.GetSphereDivisions();
                sphereBelow.Transform = inputToGlobal;
                sphereBelow.EndInit();
                context.AddModel(sphereBelow, this.Color);
            }

            // Rotation axis
            if (ShowRotationAxis)
            {
                // The axis runs through the origin along the azimuth vector, reaching half the
                // diagonal to each side, so its total length equals the diagonal.
                Length length = lXY;
                Length diameter = lXY * 0.01;
                var l = 0.5 * options.Convert(length);
                var d = options.Convert(diameter);
                var rotationAxis = RotationAxisAzimuthAngle.ToAzimuthVector3D();
                var p = new Point3D(0, 0, 0);
                var p0 = p - rotationAxis * l;
                var p1 = p + rotationAxis * l;
                var axisPipe = context.Create<PipeModel>(factory, RenderParts.RotationAxis);
                axisPipe.BeginInit();
                axisPipe.Material = materialAboveWaterline;
                axisPipe.InnerDiameter = 0.0;
                axisPipe.OuterDiameter = d;
                axisPipe.Start = p0;
                axisPipe.End = p1;
                axisPipe.Transform = inputToGlobal;
                axisPipe.EndInit();
                context.AddModel(axisPipe, this.Color);
            }

            // Wind direction
            if (ShowWindDirection)
            {
                // The wind azimuth is derived from the axis azimuth in degrees by the sampler's
                // helper, then turned into a horizontal unit direction.
                var windDirection = HeelingForceSampler<GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces.ProjectedAreaWindHeelingMomentResult>.GetWindAzimuthAngle(RotationAxisAzimuthAngle.ConvertTo(Angle.Degree)) * Angle.Degree;
                Length arrowLength = lXY * 0.1;
                Length arrowDiameter = lXY * 0.01;
                var la = 0.5 * options.Convert(arrowLength);
                var dArrow = options.Convert(arrowDiameter);
                // The arrow is placed at a fixed height of 10 metres above the origin, whatever
                // the model's bounds.
                var rotationHeight = options.Convert(10 * Length.Metre);
                var rotationDirection = new Vector3D(windDirection.Cos(), windDirection.Sin(), 0);
                var roatationPoint = new Point3D(0, 0, rotationHeight);
                // The arrow runs from 3la to la behind the point along the wind direction, so it
                // points with the wind and its length is 2la, which equals arrowLength. Example:
                // arrowLength 10 gives la 5, with the arrow from 15 back to 5 back.
                var p2 = roatationPoint + -rotationDirection * la * 3;
                var p3 = roatationPoint + -rotationDirection * la;
                var arrow = context.Create<ArrowModel>(factory, RenderParts.WindDirection);
                arrow.BeginInit();
                arrow.Start = p2;
                arrow.End = p3;
                arrow.Diameter = dArrow;
                arrow.Material = materialAboveWaterline;
                arrow.Transform = inputToGlobal;
                arrow.EndInit();
                context.AddModel(arrow, this.Color);
            }
        }

        #endregion Render

        #region Dependency graph

        /// <summary>
        /// These four objects are reported as the inputs this concept's results depend on, each
        /// read through its reference's Value.
        /// </summary>
        protected override IEnumerable<object> GetDependencies()
        {
            yield return HydroModel.Value;
            yield return LoadingCondition.Value;
            yield return ElementModel.Value;
            yield return GetHeelingForceModel();
        }

        #endregion Dependency graph

        #region Method for validation and helper

        /// <summary>
        /// Check LoadingCondition is handled by the same hydro model.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="value"></param>
        private ValidationResult ValidateLoadingCondition(string propertyName, object value)
        {
            // An empty reference passes this check. The missing case is reported by UpdateCore
            // through its status instead.
            if (!LoadingCondition.HasValue)
            {
                return ValidationResult.Success;
            }

            // The same helper as in UpdateCore, so the UI and the update agree on which loading
            // conditions are accepted.
            if(!IWindHeelingMomentsHelper.IsInSameHydroModelOfLoadingCondition(this, LoadingCondition.Value))
            {
                return new ValidationResult(this.GetLocalizedString(LocalizationKeys.LoadingConditionNotInSameHydroModel));
            }
            return ValidationResult.Success;
        }

        /// <summary>
        /// Returns the closest HeelingForceModel ancestor, or null when there is none.
        /// </summary>
        private HeelingForceModel GetHeelingForceModel()
        {
            return FindParent<HeelingForceModel>();
        }
        #endregion

        /// <summary>
        /// Member names serve as localization keys for messages and titles. Results also serves as
        /// the data source name that GetDataSourcesByTab matches.
        /// </summary>
        public enum LocalizationKeys
        {
            MissingElementModel,
            MissingLoadingCondition,
            MissingPanelModelOrMorisonModel,
            SuccessfulCalculation,
            FaultedCalculation,
            InvalidResolution,
            WindPressureNotDefined,
            InvalidLoadingCondition,
            LoadingConditionNotInSameHydroModel,

            Results
        }

        /// <summary>
        /// Member names are matched against tab ids in GetDataSourcesByTab.
        /// </summary>
        public enum Tabs
        {
            Calculator,
        }
    }
}
