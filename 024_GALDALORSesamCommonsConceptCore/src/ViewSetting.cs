/*
 * Holds one saved 3D view: camera, background, grid, coordinate-system and label options, plus the
 * set of concepts shown in that view. Property setters go through SetValue or SetReference to
 * raise change notifications, and some setters also re-raise the derived enable flags that UI and
 * validation attributes read. VisibleConcepts is the serialized visibility list, and
 * visibleConceptHashSet mirrors it for fast lookups. VisibleConceptsCollectionChanged keeps the
 * mirror in step, and OnDeserialized rebuilds it after loading. SetVisibility, ToggleVisibility
 * and the Show/Hide helpers change visibility only by editing the list, and each edit publishes a
 * ConceptVisibilityChangedMessage. Once attached, the setting listens for workspace messages so it
 * can hide deleted concepts and open itself after a load.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ModelCore;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// The attribute names ViewSettingsFolder as the parent type a view setting must sit under.
    /// </summary>
    [RequiredParent(typeof(ViewSettingsFolder))]
    public class ViewSetting : CompositeConcept, IOpenable, IPictureProvider, IVisualizationSettings
    {
        /// <summary>
        /// Membership mirror of the values in VisibleConcepts, used by IsConceptVisible,
        /// SetVisibility and ToggleVisibility. It is not serialized, so it must be rebuilt after
        /// load (OnDeserialized) and updated on each list change
        /// (VisibleConceptsCollectionChanged).
        /// </summary>
        private readonly System.Collections.Generic.HashSet<Concept> visibleConceptHashSet = new System.Collections.Generic.HashSet<Concept>();

        /// <summary>
        /// Backs the obsolete ShowViewCube property; nothing else in this class reads it.
        /// </summary>
        private bool showViewCube;
        /// <summary>
        /// Stored reference that is resolved on each read of GlobalCoordinateSystemProvider.
        /// </summary>
        private Reference<IProvidesGlobalTransform> globalCoordinateSystemProvider;
        /// <summary>
        /// Null until the VisibleConcepts getter first runs; always read it through that property
        /// so the change handler is attached.
        /// </summary>
        private ReferentialList<Concept> visibleConcepts;
        private bool openWhenLoaded;
        private string viewTitle;
        private string viewSubtitle;
        private Color viewTitleColor;
        private bool backgroundGradient;
        private Color backgroundColor;
        private Color backgroundTopColor;
        private Color backgroundBottomColor;
        private bool showInputCoordinateSystem;
        private string inputCoordinateSystemLabel;
        private Length inputCoordinateSystemSize;
        private Length inputCoordinateSystemDiameter;
        private Color coordinateSystemLabelColor;
        private Color coordinateSystemLabelBackground;
        private bool showGrid;
        private Color gridColor;
        private Length gridWidth;
        private Length gridLength;
        private Length gridMajorInterval;
        private Length gridMinorInterval;
        private Length gridThickness;
        private bool showCoordinateSystem;
        private Position3D cameraPosition;
        private Direction3D lookDirection;
        private Vector3D upDirection;
        private CameraType cameraType;
        private Angle fieldOfView;
        private Length orthographicWidth;
        private Length nearPlaneDistance;
        private Length farPlaneDistance;
        private Length lineThicknessScale;
        private Color labelColor;
        private Color labelBackground;
        private Color labelBorderColor;
        private Length spatialLabelHeight;
        /// <summary>
        /// A plain double, unlike the Length-typed label sizes around it.
        /// </summary>
        private double billboardLabelHeight;
        private Length billboardLabelDepthOffset;
        private Color labelPinColor;
        private int maxNumberOfLabels;

        static ViewSetting()
        {
        }

        /// <summary>
        /// Applies no defaults, unlike the parent/name constructor, so every field keeps its CLR
        /// default (null, false or zero) until it is set.
        /// </summary>
        public ViewSetting()
        {
        }

        /// <summary>
        /// Sets every display default, so a new view starts with a perspective camera, a black
        /// background, the input system shown and the grid hidden.
        /// </summary>
        public ViewSetting(CompositeConcept parent, string name)
            : base(parent, name)
        {
            cameraPosition = new Position3D(PreferenceDefaults.DefaultCameraPosition.X, PreferenceDefaults.DefaultCameraPosition.Y, PreferenceDefaults.DefaultCameraPosition.Z, Length.Metre);
            // Each look-direction component is built as a Length in metres, matching how
            // Convert(Direction3D) reads it back.
            lookDirection = new Direction3D(PreferenceDefaults.DefaultLookDirection.X, PreferenceDefaults.DefaultLookDirection.Y, PreferenceDefaults.DefaultLookDirection.Z, Length.Metre);
            upDirection = PreferenceDefaults.DefaultUpDirection;
            cameraType = GALDALOR.Sesam.Commons.ConceptCore.CameraType.Perspective;
            fieldOfView = PreferenceDefaults.DefaultFieldOfView * Angle.Degree;
            orthographicWidth = PreferenceDefaults.DefaultOrthographicWidth * Length.Metre;
            // The far plane at 1e6 m and the near plane at 0.1 m satisfy FarPlaneDistance's rule
            // that it exceed NearPlaneDistance.
            farPlaneDistance = 1e+06 * Length.Metre;
            nearPlaneDistance = 0.1 * Length.Metre;
            viewTitleColor = (Color)Colors.Automatic;
            backgroundGradient = false;
            backgroundColor = (Color)Colors.Black;
            backgroundTopColor = (Color)Colors.DarkGray;
            backgroundBottomColor = (Color)Colors.Black;
            showCoordinateSystem = true;
            showInputCoordinateSystem = true;
            inputCoordinateSystemLabel = "Input system";
            inputCoordinateSystemSize = 3.0 * Length.Metre;
            inputCoordinateSystemDiameter = 0.5 * Length.Metre;
            coordinateSystemLabelColor = (Color)Colors.Automatic;
            coordinateSystemLabelBackground = (Color)Colors.Transparent;
            showGrid = false;
            gridColor = (Color)Colors.Automatic;
            gridWidth = 100.0 * Length.Metre;
            gridLength = 100.0 * Length.Metre;
            gridMajorInterval = 10.0 * Length.Metre;
            gridMinorInterval = 1.0 * Length.Metre;
            gridThickness = 0.04 * Length.Metre;
            lineThicknessScale = 0.1 * Length.Metre;
            labelColor = (Color)Colors.Black;
            // Null means no label background or border; both properties are marked Optional and
            // nullable in XML.
            labelBackground = null;
            labelBorderColor = null;
            billboardLabelHeight = 10.0;
            billboardLabelDepthOffset = 0.1 * Length.Metre;
            labelPinColor = (Color)Colors.Black;
            spatialLabelHeight = 1.0 * Length.Metre;
            maxNumberOfLabels = 10000;
        }

        /// <summary>
        /// The candidate list for GlobalCoordinateSystemProvider, named by its ItemsSourceProperty.
        /// It is rebuilt on every read.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public IEnumerable<IProvidesGlobalTransform> GlobalCoordinateSystemProviders
        {
            get
            {
                var providers = new List<IProvidesGlobalTransform>();

                var workspace = GetWorkspace();
                if (workspace != null)
                {
                    // Gathers the workspace descendants that implement IProvidesGlobalTransform;
                    // with no workspace, this step is skipped.
                    providers.AddRange(workspace.GetDescendants<IProvidesGlobalTransform>(false));
                }

                // A null entry is always appended last, so the choices include an empty option
                // even when no provider exists.
                providers.Add(null);

                return providers;
            }
        }

        [XmlArray]
        [XmlArrayItem("Reference")]
        [DataMember]
        [Scriptable(false, true)]
        public ReferentialList<Concept> VisibleConcepts
        {
            // The list is created once, and the handler is attached only at creation, so it is
            // never subscribed twice.
            get
            {
                if (visibleConcepts == null)
                {
                    visibleConcepts = new ReferentialList<Concept>(this, "VisibleConcepts");
                    ((System.Collections.ObjectModel.ObservableCollection<Reference<Concept>>)visibleConcepts).CollectionChanged += VisibleConceptsCollectionChanged;
                }

                return visibleConcepts;
            }
        }

        [Obsolete]
        [DataMember]
        [Scriptable(false, true)]
        [XmlIgnore]
        public bool ShowViewCube
        {
            get => showViewCube;
            set => SetValue(ref showViewCube, value);
        }

        [DataMember]
        [ItemsSourceProperty("GlobalCoordinateSystemProviders")]
        [Scriptable(false, true)]
        public Reference<IProvidesGlobalTransform> GlobalCoordinateSystemProvider
        {
            get
            {
                // ResolveReference receives the field by ref, so it can replace the stored
                // reference before it is returned.
                ResolveReference(ref globalCoordinateSystemProvider);
                return globalCoordinateSystemProvider;
            }
            // Raises the change with PropertyChangedFlags.Visual, like the label and
            // line-thickness setters.
            set => SetReference(ref globalCoordinateSystemProvider, value, PropertyChangedFlags.Visual, "GlobalCoordinateSystemProvider");
        }

        /// <summary>
        /// These three flags are derived only from BackgroundGradient and are never serialized. The
        /// BackgroundGradient setter raises their change notifications.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public bool IsBackgroundBottomColorEnabled
        {
            get
            {
                return BackgroundGradient;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool IsBackgroundColorEnabled
        {
            get
            {
                return !BackgroundGradient;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool IsBackgroundTopColorEnabled
        {
            get
            {
                return BackgroundGradient;
            }
        }

        [DataMember]
        [Scriptable(true, true)]
        public bool OpenWhenLoaded
        {
            get => openWhenLoaded;
            set => SetValue(ref openWhenLoaded, value);
        }

        [DataMember]
        [Scriptable(true, true)]
        public string ViewTitle
        {
            get => viewTitle;
            set => SetValue(ref viewTitle, value);
        }

        [DataMember]
        [Scriptable(true, true)]
        public string ViewSubtitle
        {
            get => viewSubtitle;
            set => SetValue(ref viewSubtitle, value);
        }

        [DataMember]
        [NotTransparentColor]
        [NotUndefinedColor]
        [Scriptable(true, true)]
        public Color ViewTitleColor
        {
            get => viewTitleColor;
            set => SetValue(ref viewTitleColor, value);
        }

        [DataMember]
        [Scriptable(true, true)]
        public bool BackgroundGradient
        {
            get => backgroundGradient;
            set
            {
                // The extra notifications are raised only when SetValue reports that the value
                // actually changed.
                if (SetValue(ref backgroundGradient, value))
                {
                    RaisePropertyChanged("IsBackgroundColorEnabled");
                    RaisePropertyChanged("IsBackgroundTopColorEnabled");
                    RaisePropertyChanged("IsBackgroundBottomColorEnabled");
                }
            }
        }

        [DataMember]
        [Scriptable(true, true)]
        public Color BackgroundColor
        {
            get => backgroundColor;
            set => SetValue(ref backgroundColor, value);
        }

        [DataMember]
        [Scriptable(true, true)]
        public Color BackgroundTopColor
        {
            get => backgroundTopColor;
            set => SetValue(ref backgroundTopColor, value);
        }

        [DataMember]
        [Scriptable(true, true)]
        public Color BackgroundBottomColor
        {
            get => backgroundBottomColor;
            set => SetValue(ref backgroundBottomColor, value);
        }

        [DataMember]
        [Scriptable(true, true)]
        public bool ShowInputCoordinateSystem
        {
            get => showInputCoordinateSystem;
            set => SetValue(ref showInputCoordinateSystem, value);
        }

        [DataMember]
        [Scriptable(true, true)]
        public string InputCoordinateSystemLabel
        {
            get => inputCoordinateSystemLabel;
            set => SetValue(ref inputCoordinateSystemLabel, value);
        }

        [DataMember]
        [GreaterThanZero]
        [Scriptable(true, true)]
        public Length InputCoordinateSystemSize
        {
            get => inputCoordinateSystemSize;
            set => SetValue(ref inputCoordinateSystemSize, value);
        }

        [DataMember]
        [GreaterThanZero]
        [Scriptable(true, true)]
        public Length InputCoordinateSystemDiameter
        {
            get => inputCoordinateSystemDiameter;
            set => SetValue(ref inputCoordinateSystemDiameter, value);
        }

        [DataMember]
        [NotTransparentColor]
        [NotUndefinedColor]
        [Scriptable(true, true)]
        public Color CoordinateSystemLabelColor
        {
            get => coordinateSystemLabelColor;
            set => SetValue(ref coordinateSystemLabelColor, value);
        }

        [DataMember]
        [NotUndefinedColor]
        [Scriptable(true, true)]
        public Color CoordinateSystemLabelBackground
        {
            get => coordinateSystemLabelBackground;
            set => SetValue(ref coordinateSystemLabelBackground, value);
        }

        [DataMember]
        [Scriptable(true, true)]
        public bool ShowGrid
        {
            get => showGrid;
            set => SetValue(ref showGrid, value);
        }

        [DataMember]
        [NotTransparentColor]
        [NotUndefinedColor]
        [Scriptable(true, true)]
        public Color GridColor
        {
            get => gridColor;
            set => SetValue(ref gridColor, value);
        }

        [DataMember]
        [GreaterThanZero]
        [Scriptable(true, true)]
        public Length GridWidth
        {
            get => gridWidth;
            set => SetValue(ref gridWidth, value);
        }

        [DataMember]
        [GreaterThanZero]
        [Scriptable(true, true)]
        public Length GridLength
        {
            get => gridLength;
            set => SetValue(ref gridLength, value);
        }

        [DataMember]
        [GreaterThanZero]
        [Scriptable(true, true)]
        public Length GridMajorInterval
        {
            get => gridMajorInterval;
            set => SetValue(ref gridMajorInterval, value);
        }

        [DataMember]
        [GreaterThanZero]
        [Scriptable(true, true)]
        public Length GridMinorInterval
        {
            get => gridMinorInterval;
            set => SetValue(ref gridMinorInterval, value);
        }

        [DataMember]
        [GreaterThanZero]
        [Scriptable(true, true)]
        public Length GridThickness
        {
            get => gridThickness;
            set => SetValue(ref gridThickness, value);
        }

        [DataMember]
        [Scriptable(true, true)]
        public bool ShowCoordinateSystem
        {
            get => showCoordinateSystem;
            set => SetValue(ref showCoordinateSystem, value);
        }

        [DataMember]
        [Scriptable(true, true)]
        public Position3D CameraPosition
        {
            get => cameraPosition;
            set => SetValue(ref cameraPosition, value);
        }

        [DataMember]
        [Scriptable(true, true)]
        [ValidationMethod("ValidateLookDirection")]
        public Direction3D LookDirection
        {
            get => lookDirection;
            set => SetValue(ref lookDirection, value);
        }

        /// <summary>
        /// Rejects a look direction whose three components are all below 1e-4 in magnitude, or one
        /// that is Undefined. For example, (0, 0, 0) fails, while (1, 0, 0) and (-1, -1, -1) pass.
        /// </summary>
        ValidationResult ValidateLookDirection(string propertyName, object value)
        {
            // The epsilon and each look-direction component are converted to metres before they
            // are compared.
            var epsilon = new Length(0.0001);
            var eps = epsilon.ConvertTo(Length.Metre);
            if ((Math.Abs(LookDirection.X.ConvertTo(Length.Metre)) < eps && Math.Abs(LookDirection.Y.ConvertTo(Length.Metre)) < eps && Math.Abs(LookDirection.Z.ConvertTo(Length.Metre)) < eps) || LookDirection.Equals(Direction3D.Undefined))
            {
                // The localization key comes from the private LocalizationKeys enum at the end of
                // the class.
                return this.CreateLocalizedValidationResult(LocalizationKeys.InvalidLookDirection);
            }
            return ValidationResult.Success;
        }

        [DataMember]
        [Scriptable(true, true)]
        public Vector3D UpDirection
        {
            get => upDirection;
            set => SetValue(ref upDirection, value);
        }

        [DataMember]
        [Scriptable(true, true)]
        public CameraType CameraType
        {
            get => cameraType;
            set
            {
                if (SetValue(ref cameraType, value))
                {
                    // Re-raises the camera-dependent enable flags and the two properties whose
                    // validation names them, so FieldOfView and OrthographicWidth are checked
                    // again after a switch.
                    RaisePropertyChanged("IsFieldOfViewEnabled");
                    RaisePropertyChanged("IsOrthographicWidthEnabled");
                    RaisePropertyChanged("OrthographicWidth");
                    RaisePropertyChanged("IsFieldOfViewEnabled");
                    RaisePropertyChanged("FieldOfView");
                }
            }
        }

        /// <summary>
        /// True only for a perspective camera. The FieldOfView range attribute refers to this flag.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public bool IsFieldOfViewEnabled
        {
            get
            {
                return CameraType == GALDALOR.Sesam.Commons.ConceptCore.CameraType.Perspective;
            }
        }

        /// <summary>
        /// True only for an orthographic camera. OrthographicWidth's positivity check is tied to
        /// this flag.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public bool IsOrthographicWidthEnabled
        {
            get
            {
                return CameraType == GALDALOR.Sesam.Commons.ConceptCore.CameraType.Orthographic;
            }
        }

        /// <summary>
        /// The range attribute bounds the angle to 10–180 degrees and names IsFieldOfViewEnabled as
        /// the flag it depends on.
        /// </summary>
        [DataMember]
        [QuantityRange(typeof(Angle), "10 deg", "180 deg", "IsFieldOfViewEnabled")]
        [Scriptable(true, true)]
        public Angle FieldOfView
        {
            get => fieldOfView;
            set => SetValue(ref fieldOfView, value);
        }

        [DataMember]
        [EnabledAndGreaterThanZero("IsOrthographicWidthEnabled")]
        [Scriptable(true, true)]
        public Length OrthographicWidth
        {
            get => orthographicWidth;
            set => SetValue(ref orthographicWidth, value);
        }

        [DataMember]
        [GreaterThanZero]
        [Scriptable(true, true)]
        public Length NearPlaneDistance
        {
            get => nearPlaneDistance;
            set
            {
                // Notifies FarPlaneDistance too, because its GreaterThanValueOf rule compares
                // against this value. For example, raising near from 0.1 m to 2e6 m makes the
                // default far plane of 1e6 m invalid.
                if (SetValue(ref nearPlaneDistance, value))
                {
                    RaisePropertyChanged("FarPlaneDistance");
                }
            }
        }

        [DataMember]
        [GreaterThanValueOf("NearPlaneDistance")]
        [GreaterThanZero]
        [Scriptable(true, true)]
        public Length FarPlaneDistance
        {
            get => farPlaneDistance;
            set => SetValue(ref farPlaneDistance, value);
        }

        /// <summary>
        /// Fixed at metres. Every Convert overload and GetDiameter work in this unit.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Length LengthUnit
        {
            get
            {
                return Length.Metre;
            }
        }

        [DataMember]
        [GreaterThanZero]
        [Scriptable(true, true)]
        public Length LineThicknessScale
        {
            get => lineThicknessScale;
            // From here on, the label and line setters pass PropertyChangedFlags.Visual; the
            // camera, grid and background setters above do not.
            set => SetValue(ref lineThicknessScale, value, PropertyChangedFlags.Visual);
        }

        [DataMember]
        [ColorRequired]
        [Scriptable(true, true)]
        public Color LabelColor
        {
            get => labelColor;
            set => SetValue(ref labelColor, value, PropertyChangedFlags.Visual);
        }

        [DataMember]
        [Scriptable(true, true)]
        [Optional]
        [XmlElement(IsNullable = true)]
        public Color LabelBackground
        {
            get => labelBackground;
            set => SetValue(ref labelBackground, value, PropertyChangedFlags.Visual);
        }

        [DataMember]
        [Scriptable(true, true)]
        [Optional]
        [XmlElement(IsNullable = true)]
        public Color LabelBorderColor
        {
            get => labelBorderColor;
            set => SetValue(ref labelBorderColor, value, PropertyChangedFlags.Visual);
        }

        [DataMember]
        [GreaterThanZero]
        [Scriptable(true, true)]
        [ValidNumber]
        public Length SpatialLabelHeight
        {
            get => spatialLabelHeight;
            set => SetValue(ref spatialLabelHeight, value, PropertyChangedFlags.Visual);
        }

        [DataMember]
        [GreaterThanZero]
        [Scriptable(true, true)]
        [ValidNumber]
        public double BillboardLabelHeight
        {
            // The value is stored with no unit conversion.
            get => billboardLabelHeight;
            set => SetValue(ref billboardLabelHeight, value, PropertyChangedFlags.Visual);
        }

        [DataMember]
        [Scriptable(true, true)]
        public Length BillboardLabelDepthOffset
        {
            get => billboardLabelDepthOffset;
            set => SetValue(ref billboardLabelDepthOffset, value, PropertyChangedFlags.Visual);
        }

        [DataMember]
        [Scriptable(true, true)]
        [Optional]
        [XmlElement(IsNullable = true)]
        public Color LabelPinColor
        {
            get => labelPinColor;
            set => SetValue(ref labelPinColor, value, PropertyChangedFlags.Visual);
        }

        [DataMember]
        [GreaterThanZero]
        [Scriptable(true, true)]
        public int MaxNumberOfLabels
        {
            get => maxNumberOfLabels;
            set => SetValue(ref maxNumberOfLabels, value, PropertyChangedFlags.Visual);
        }

        /// <summary>
        /// Always true, so Open can be called at any time.
        /// </summary>
        public bool CanOpen()
        {
            return true;
        }

        /// <summary>
        /// An undefined position maps to the origin instead of failing. A defined one is read in
        /// metres, so (2 km, 0, 0) becomes (2000, 0, 0).
        /// </summary>
        public OBBEBEX.One.Geometry.Point3D Convert(Position3D point)
        {
            if (Position3D.IsUndefined(point))
            {
                return new OBBEBEX.One.Geometry.Point3D(0.0, 0.0, 0.0);
            }
            double num = point.X.ConvertTo(LengthUnit);
            double y = point.Y.ConvertTo(LengthUnit);
            double z = point.Z.ConvertTo(LengthUnit);
            return new OBBEBEX.One.Geometry.Point3D(num, y, z);
        }

        /// <summary>
        /// An undefined direction becomes the zero vector. Otherwise each component is read as a
        /// length in metres.
        /// </summary>
        public Vector3D Convert(Direction3D dir)
        {
            if (Direction3D.IsUndefined(dir))
            {
                return new Vector3D(0.0, 0.0, 0.0);
            }
            double x = dir.X.ConvertTo(LengthUnit);
            double y = dir.Y.ConvertTo(LengthUnit);
            double z = dir.Z.ConvertTo(LengthUnit);
            return new Vector3D(x, y, z);
        }

        /// <summary>
        /// The reverse of the Position3D overload: each raw double is taken as metres.
        /// </summary>
        public Position3D Convert(OBBEBEX.One.Geometry.Point3D point)
        {
            return new Position3D(point.X * LengthUnit, point.Y * LengthUnit, point.Z * LengthUnit);
        }

        /// <summary>
        /// 0.0 is passed to ConvertOrDefault as the fallback value for this nullable length.
        /// </summary>
        public double Convert(Length? length)
        {
            return length.ConvertOrDefault(LengthUnit, 0.0);
        }

        public double Convert(Length length)
        {
            return length.ConvertTo(LengthUnit);
        }

        public Direction3D Convert(Vector3D dir)
        {
            return new Direction3D(dir.X * LengthUnit, dir.Y * LengthUnit, dir.Z * LengthUnit);
        }

        /// <summary>
        /// Returns degrees, not radians; for example, a right angle yields 90.
        /// </summary>
        public double Convert(Angle angle)
        {
            return angle.ConvertTo(Angle.Degree);
        }

        /// <summary>
        /// Picks white on a dark background and black on a light one, using the same test as
        /// IsBackgroundDark.
        /// </summary>
        public Color GetBackgroundContrastColor()
        {
            return (Color)(IsBackgroundDark() ? Colors.White : Colors.Black);
        }

        /// <summary>
        /// Scales a unitless thickness by LineThicknessScale and returns metres. With the default
        /// 0.1 m scale, a thickness of 2 gives 0.2.
        /// </summary>
        public double GetDiameter(double thickness)
        {
            return Convert(thickness * LineThicknessScale);
        }

        /// <summary>
        /// Compares the HSV Value (brightness) against 0.5. With a gradient, the top and bottom
        /// values are averaged, so 0.8 and 0.1 average 0.45 and count as dark.
        /// </summary>
        public bool IsBackgroundDark()
        {
            if (BackgroundGradient)
            {
                var topColorHsv = ((OBBEBEX.One.Graphics.Color)BackgroundTopColor).ToHsv();
                var bottomColorHsv = ((OBBEBEX.One.Graphics.Color)BackgroundBottomColor).ToHsv();
                return (topColorHsv.Value + bottomColorHsv.Value) / 2.0 < 0.5;
            }
            var hsv = ((OBBEBEX.One.Graphics.Color)BackgroundColor).ToHsv();
            return hsv.Value < 0.5;
        }

        /// <summary>
        /// Returns a tri-state answer: true if every concept Find visits is visible, false if every
        /// one is hidden, and null when they differ or nothing is visited.
        /// </summary>
        public bool? IsCompositeConceptVisible(CompositeConcept concept)
        {
            bool? state = null;

            concept.Find((c) =>
            {
                bool result = this.IsConceptVisible(c);

                // On the first disagreement the state is reset to null, and returning true stops
                // the search. For example, visible, visible, hidden ends at the third concept with
                // null.
                if (state.HasValue && state.Value != result)
                {
                    state = null;
                    return true;
                }

                state = result;
                return false;
            }, null);
            return state;
        }

        /// <summary>
        /// Checks the hash-set mirror, not the serialized list. Concepts that are not IRenderable
        /// always report false.
        /// </summary>
        public bool IsConceptVisible(Concept concept)
        {
            return concept is IRenderable && visibleConceptHashSet.Contains(concept);
        }

        public void Open()
        {
            OpenVisualizationView();
        }

        public void OpenVisualizationView()
        {
            // Opening only publishes a message; whatever subscribes to
            // OpenVisualizationViewMessage builds the view.
            EventAggregator.Publish(new OpenVisualizationViewMessage(this));
        }

        /// <summary>
        /// Non-renderable concepts are ignored silently. A request that matches the current state
        /// changes nothing and publishes nothing.
        /// </summary>
        public void SetVisibility(Concept concept, bool isVisible)
        {
            if (!(concept is IRenderable))
                return;

            bool isCurrentlyVisible = visibleConceptHashSet.Contains(concept);

            if (!isVisible && isCurrentlyVisible)
            {
                // Edits go through VisibleConcepts, so the collection handler updates the mirror
                // and publishes the change.
                VisibleConcepts.Remove(concept);
            }

            if (isVisible && !isCurrentlyVisible)
            {
                VisibleConcepts.Add(concept);
            }
        }

        public void SetVisibility(IEnumerable<Concept> concepts, bool isVisible)
        {
            // The filtered input is copied to an array before the loop starts changing
            // VisibleConcepts.
            foreach (var concept in concepts.Where(c => c is IRenderable).ToArray())
                this.SetVisibility(concept, isVisible);
        }

        public void ToggleVisibility(Concept concept)
        {
            // Unlike SetVisibility, a non-renderable concept here throws instead of being ignored.
            if (!(concept is IRenderable))
                throw new InvalidOperationException("Visibility can only be set for IRenderable concepts.");

            bool isCurrentlyVisible = visibleConceptHashSet.Contains(concept);

            if (isCurrentlyVisible)
            {
                VisibleConcepts.Remove(concept);
            }
            else
            {
                VisibleConcepts.Add(concept);
            }
            // This message is published in addition to the one VisibleConceptsCollectionChanged
            // sends for the same list edit.
            EventAggregator.Publish(new ConceptVisibilityChangedMessage()
            {
                Sender = this,
                Concept = concept,
                IsVisible = !isCurrentlyVisible
            });
        }

        public void ShowAll()
        {
            // Needs an attached workspace, since GetWorkspace() is used without a null check. The
            // same holds for HideAll, ShowComplement and ShowSelectionOnly.
            GetWorkspace().ForAll<IRenderable>(c => SetVisibility((Concept)c, true));
        }

        public void HideAll()
        {
            GetWorkspace().ForAll<IRenderable>(c => SetVisibility((Concept)c, false));
        }

        public void ShowComplement()
        {
            // Toggles every renderable, so what was shown becomes hidden and what was hidden
            // becomes shown.
            GetWorkspace().ForAll<IRenderable>(c => ToggleVisibility((Concept)c));
        }

        public void ShowSelectionOnly(IEnumerable<IConcept> selection)
        {
            // The selection is copied into a set, so each renderable's membership test is a hash
            // lookup. Selected items that are not renderable workspace concepts have no effect.
            HashSet<IConcept> selectionSet = new HashSet<IConcept>(selection);

            GetWorkspace().ForAll<IRenderable>(c => SetVisibility((Concept)c, selectionSet.Contains((IConcept)c)));
        }

        public override void OnReferenceStateChanged(WorkspaceObject source)
        {
            base.OnReferenceStateChanged(source);
            // When a global-transform provider's reference state changes, its Id is parsed into a
            // fresh reference and assigned. That goes through the setter, so a Visual change is
            // raised.
            if (source is IProvidesGlobalTransform)
            {
                GlobalCoordinateSystemProvider = Reference<IProvidesGlobalTransform>.Parse(((RelationalObject)source).Id);
            }
        }

        public IProvidesGlobalTransform GetGlobalTransformProvider()
        {
            // GlobalCoordinateSystemProvider resolves the reference before Value is read. Update
            // treats a null result as no provider.
            return GlobalCoordinateSystemProvider.Value;
        }

        protected override IEnumerable<object> GetDependencies()
        {
            // Reports the selected global-transform provider as this setting's only dependency.
            yield return GlobalCoordinateSystemProvider.Value;
        }

        void IPictureProvider.Export(Stream stream, int width, int height, int resolution)
        {
            // The export service is looked up by the key "WPF". If none is registered, nothing is
            // written to the stream.
            var modulator = GetVisualizationService().GetPictureExportService("WPF");
            if (modulator == null)
            {
                return;
            }
            modulator.ExportPng(stream, this, width, height, resolution);
        }

        protected override void OnAttachedOverride()
        {
            base.OnAttachedOverride();
            // Subscriptions start only once the setting is attached, so a detached instance does
            // not react to these messages.
            this.Subscribe<ConceptAddedMessage>(HandleConceptAdded);
            this.Subscribe<DeletingConceptMessage>(HandleDeletingConcept);
            this.Subscribe<WorkspaceChangedMessage>(HandleWorkspaceChanged);
        }

        protected override void OnDeserialized()
        {
            base.OnDeserialized();
            // Rebuilds the mirror from the loaded list and skips references that have no value.
            // The change handler does nothing until services are initialized, so it cannot be
            // relied on here.
            foreach (var reference in VisibleConcepts)
            {
                if (reference.HasValue)
                {
                    visibleConceptHashSet.Add(reference.Value);
                }
            }
        }

        protected virtual void HandleDeletingConcept(DeletingConceptMessage message)
        {
            var concept = (Concept)message.Concept;
            // Hides every renderable that FindAll returns for the concept being deleted, before it
            // leaves the workspace.
            foreach (var visibleConcept in concept.FindAll<IRenderable>(null))
            {
                this.SetVisibility((Concept)visibleConcept, false);
            }
            // If the deleted concept is the selected global-transform provider, the visualization
            // view is opened again.
            if (GlobalCoordinateSystemProvider.HasValue && GlobalCoordinateSystemProvider.Value.Equals(concept))
            {
                this.OpenVisualizationView();
            }
        }

        /// <summary>
        /// Does nothing here; derived classes can override it to react to added concepts.
        /// </summary>
        protected virtual void HandleConceptAdded(ConceptAddedMessage message)
        {
        }

        protected override void Update(CancellationToken cancellationToken)
        {
            base.Update(cancellationToken);
            // After the base update, the global-transform provider, if one is set, is announced as
            // visible.
            var global = GetGlobalTransformProvider();
            if (global != null)
            {
                EventAggregator.Publish(new ConceptVisibilityChangedMessage()
                {
                    Sender = this,
                    Concept = (Concept)global,
                    IsVisible = true
                });
            }
        }

        void VisibleConceptsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Changes made before services are initialized neither update the mirror nor publish
            // messages.
            if (!this.AreServicesInitialized())
            {
                return;
            }

            // Replace falls into both branches: its new items are added and announced first, then
            // its old items are removed.
            if (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Replace)
            {
                foreach (Reference<Concept> reference in e.NewItems)
                {
                    visibleConceptHashSet.Add(reference.Value);
                    EventAggregator.Publish(new ConceptVisibilityChangedMessage()
                    {
                        Sender = this,
                        Concept = reference.Value,
                        IsVisible = true
                    });
                }
            }

            if (e.Action == NotifyCollectionChangedAction.Remove || e.Action == NotifyCollectionChangedAction.Replace)
            {
                foreach (Reference<Concept> removedConcept in e.OldItems)
                {
                    Concept value = removedConcept.Value;
                    visibleConceptHashSet.Remove(value);
                    EventAggregator.Publish(new ConceptVisibilityChangedMessage()
                    {
                        Sender = this,
                        Concept = removedConcept.Value,
                        IsVisible = false
                    });
                }
            }
        }

        void HandleWorkspaceChanged(WorkspaceChangedMessage message)
        {
            // Opens the view only when a workspace finishes loading and OpenWhenLoaded is set;
            // other change actions are ignored.
            if (message.Action == ChangeAction.Loaded && OpenWhenLoaded)
            {
                OpenVisualizationView();
            }
        }

        /// <summary>
        /// Keys for localized validation messages. InvalidLookDirection is used by
        /// ValidateLookDirection.
        /// </summary>
        private enum LocalizationKeys
        {
            InvalidLookDirection,
        }
    }
}
