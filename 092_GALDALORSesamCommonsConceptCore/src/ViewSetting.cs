/*
 * Holds one saved setup for a 3D visualization: camera, background, grid, coordinate systems,
 * label style and which renderable concepts are shown. Each setting is a serializable property
 * that raises change notifications through SetValue. Visibility is kept twice: VisibleConcepts is
 * the persisted reference list, and a private hash set mirrors it for fast lookups. Changes go
 * through the list, whose CollectionChanged handler updates the set and publishes
 * ConceptVisibilityChangedMessage, and OnDeserialized rebuilds the set from the list. Convert
 * overloads turn unit-carrying quantities into plain doubles in metres or degrees for rendering,
 * and OnAttached subscribes to workspace messages so that deleted concepts are hidden and the view
 * can open when a workspace loads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Xml.Serialization;
using GALDALOR.BRIX;
using GALDALOR.Commons.ComponentModel.Autofac;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Geometry;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Graphics;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.Quantities;
using GALDALOR.Sesam.Commons.Core;
using GALDALOR.Sesam.Commons.ElementModel.Graphics;
using PropertyTools.DataAnnotations;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// A view setting must sit under a ViewSettingsFolder; as a composite concept it has Children,
    /// which GetModelSettingValue searches.
    /// </summary>
    [RequiredParent(typeof(ViewSettingsFolder))]
    public class ViewSetting :
        CompositeConcept,
        IOpenable,
        IPictureProvider,
        IVisualizationSettings
    {
        /// <summary>
        /// Registers, once for the type, the action that opens the visualization view, with
        /// OpenVisualizationView as the command and CanOpen as its availability check; CanOpen
        /// returns true unconditionally.
        /// </summary>
        static ViewSetting()
        {
            ConceptAction.Register<ViewSetting>(LocalizationKeys.OpenVisualizationView,
                x => x.OpenVisualizationView(),
                x => x.CanOpen(), true);
        }

        /// <summary>
        /// Ctor needed for serialization
        /// </summary>
        public ViewSetting()
        {
        }

        /// <summary>
        /// Builds a new setting with defaults from PreferenceDefaults and fixed values, all lengths
        /// in metres. The parameterless constructor sets none of these, so a deserialized instance
        /// gets its values only from the stored data.
        /// </summary>
        public ViewSetting(CompositeConcept parent, string name)
            : base(parent, name)
        {
            // Preference defaults carry no unit and are read as metres here, the same unit
            // LengthUnit uses when converting back.
            cameraPosition = PreferenceDefaults.DefaultCameraPosition.ToPosition3D(Length.Metre);
            lookDirection = PreferenceDefaults.DefaultLookDirection.ToDirection3D(Length.Metre);
            upDirection = PreferenceDefaults.DefaultUpDirection;
            cameraType = CameraType.Perspective;
            fieldOfView = PreferenceDefaults.DefaultFieldOfView * Angle.Degree;
            orthographicWidth = PreferenceDefaults.DefaultOrthographicWidth * Length.Metre;
            // Near and far clipping planes default to 0.1 m and 1,000,000 m.
            farPlaneDistance = 1000000 * Length.Metre;
            nearPlaneDistance = 0.1 * Length.Metre;

            viewTitleColor = Colors.Automatic;

            backgroundGradient = false;
            backgroundColor = Colors.Black;
            backgroundTopColor = Colors.DarkGray;
            backgroundBottomColor = Colors.Black;

            showViewCube = true;
            showCoordinateSystem = true;

            showInputCoordinateSystem = true;
            inputCoordinateSystemLabel = "Input system";
            inputCoordinateSystemSize = 3 * Length.Metre;
            // 500.0 / 1000.0 gives 0.5 m; the same divide-by-1000 pattern below gives a grid
            // thickness of 0.04 m, a line thickness scale of 0.1 m and a billboard depth offset of
            // 0.1 m.
            inputCoordinateSystemDiameter = 500.0 / 1000.0 * Length.Metre;

            coordinateSystemLabelColor = Colors.Automatic;
            coordinateSystemLabelBackground = Colors.Transparent;

            showGrid = false;
            gridColor = Colors.Automatic;
            gridWidth = 100 * Length.Metre;
            gridLength = 100 * Length.Metre;
            gridMajorInterval = 10 * Length.Metre;
            gridMinorInterval = 1 * Length.Metre;
            gridThickness = 40.0 / 1000.0 * Length.Metre;

            lineThicknessScale = 100.0 / 1000.0 * Length.Metre;
            labelColor = Colors.Black;
            // A null label background or border means no colour: GetLabelStyle passes the null on
            // for billboards, and SetLabelStyle then leaves the text model's own value unchanged.
            labelBackground = null;
            labelBorderColor = null;
            // Billboard height is a plain double rather than a Length, so GetLabelStyle uses it as
            // the size without unit conversion.
            billboardLabelHeight = 10;
            billboardLabelDepthOffset = 100.0 / 1000.0 * Length.Metre;
            labelPinColor = Colors.Black;
            spatialLabelHeight = 1 * Length.Metre;
            maxNumberOfLabels = 10000;
        }

        /// <summary>
        /// Choices for GlobalCoordinateSystemProvider: every IProvidesGlobalTransform under the
        /// workspace, or none if there is no workspace, followed by a null entry so that having no
        /// provider is also a choice. The list is rebuilt on every read.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public IEnumerable<IProvidesGlobalTransform> GlobalCoordinateSystemProviders
        {
            get
            {
                var list = new List<IProvidesGlobalTransform>();

                var workspace = GetWorkspace();
                if (workspace != null)
                {
                    list.AddRange(workspace.GetDescendants<IProvidesGlobalTransform>());
                }

                list.Add(null);

                return list;
            }
        }

        /// <summary>
        /// Mirror of VisibleConcepts used for fast Contains checks. Only
        /// VisibleConceptsCollectionChanged and OnDeserialized fill it, so code that changes
        /// visibility must go through VisibleConcepts and never touch this set directly.
        /// </summary>
        private readonly HashSet<Concept> visibleConceptHashSet = new HashSet<Concept>();

        /// <summary>
        /// Persisted list of references to the visible concepts. It is created on first read, and
        /// the change handler is attached then, exactly once.
        /// </summary>
        [XmlArray]
        [FillTab]
        [List(false, false)]
        [Scriptable(false, true)]
        [HeaderPlacement(HeaderPlacement.Collapsed)]
        [XmlArrayItem("Reference")]
        [DataMember]
        public ReferentialList<Concept> VisibleConcepts
        {
            get
            {
                if (visibleConcepts == null)
                {
                    visibleConcepts = new ReferentialList<Concept>(
                        this,
                        () => VisibleConcepts);
                    visibleConcepts.CollectionChanged += VisibleConceptsCollectionChanged;
                }
                return visibleConcepts;
            }
        }

        #region Background

        /// <summary>
        /// With the gradient on, the top and bottom colours are editable and the single
        /// BackgroundColor is not; with it off, the reverse. The BackgroundGradient setter raises
        /// change notifications for all three flags.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public bool IsBackgroundBottomColorEnabled
        {
            get
            {
                return BackgroundGradient;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public bool IsBackgroundColorEnabled
        {
            get
            {
                return !BackgroundGradient;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public bool IsBackgroundTopColorEnabled
        {
            get
            {
                return BackgroundGradient;
            }
        }

        #endregion

        #region Camera

        /// <summary>
        /// Only the camera parameter that matches CameraType is enabled: field of view for
        /// perspective, width for orthographic. For any other camera type both flags are false.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public bool IsFieldOfViewEnabled
        {
            get { return CameraType == CameraType.Perspective; }
        }

        [Browsable(false)]
        [XmlIgnore]
        public bool IsOrthographicWidthEnabled
        {
            get { return CameraType == CameraType.Orthographic; }
        }

        /// <summary>
        /// The unit every length Convert overload uses, so every plain length double that leaves
        /// this class is in metres.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public Length LengthUnit
        {
            get { return Length.Metre; }
        }

        #endregion

        public bool CanOpen()
        {
            return true;
        }

        /// <summary>
        /// Turns a unit-carrying position into a plain point in metres, for example 2500 mm along X
        /// gives 2.5. An undefined position becomes the origin rather than failing.
        /// </summary>
        public Point3D Convert(Position3D point)
        {
            if (Position3D.IsUndefined(point))
            {
                return new Point3D(0, 0, 0);
            }

            var x = point.X.ConvertTo(LengthUnit);
            var y = point.Y.ConvertTo(LengthUnit);
            var z = point.Z.ConvertTo(LengthUnit);
            return new Point3D(x, y, z);
        }

        /// <summary>
        /// Works like the position overload but for directions; an undefined direction becomes the
        /// zero vector.
        /// </summary>
        public Vector3D Convert(Direction3D dir)
        {
            if (Direction3D.IsUndefined(dir))
            {
                return new Vector3D(0, 0, 0);
            }

            var x = dir.X.ConvertTo(LengthUnit);
            var y = dir.Y.ConvertTo(LengthUnit);
            var z = dir.Z.ConvertTo(LengthUnit);
            return new Vector3D(x, y, z);
        }

        /// <summary>
        /// Inverse of the position overload: each plain coordinate is read as metres.
        /// </summary>
        public Position3D Convert(Point3D point)
        {
            return new Position3D(point.X * LengthUnit, point.Y * LengthUnit, point.Z * LengthUnit);
        }

        /// <summary>
        /// A null length gives 0 instead of failing.
        /// </summary>
        public double Convert(Length? length)
        {
            return length.ConvertOrDefault(LengthUnit, 0);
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
        /// Angles leave in degrees, so a right angle gives 90.
        /// </summary>
        public double Convert(Angle angle)
        {
            return angle.ConvertTo(Angle.Degree);
        }

        /// <summary>
        /// Picks white on a dark background and black on a light one, using the brightness test in
        /// IsBackgroundDark.
        /// </summary>
        public Color GetBackgroundContrastColor()
        {
            return IsBackgroundDark() ? Colors.White : Colors.Black;
        }

        /// <summary>
        /// Reads a value from the model's own view setting of type <typeparamref name="TSetting"/> held under this one,
        /// or gives <paramref name="defaultValue"/> where there is none.
        /// </summary>
        public TValue GetModelSettingValue<TSetting, TValue>(TValue defaultValue, Func<TSetting, TValue> getValue)
        {
            // Only the first matching child is used; any further children of that type are
            // ignored.
            var setting = Children.OfType<TSetting>().FirstOrDefault();
            return setting == null ? defaultValue : getValue(setting);
        }

        /// <summary>
        /// Scales a unit-free thickness by LineThicknessScale and returns metres. With the default
        /// scale of 0.1 m, a thickness of 2 gives 0.2.
        /// </summary>
        public double GetDiameter(double thickness)
        {
            return Convert(thickness * LineThicknessScale);
        }

        /// <summary>
        /// Billboard labels use BillboardLabelHeight as their size together with the configured
        /// background and border. Spatial labels use SpatialLabelHeight in metres and get a
        /// transparent background and border. Without a pin colour the pin is gray and the
        /// billboard offset is zero; with one, the offset is (10, 10). WorldDepthOffset comes from
        /// BillboardLabelDepthOffset in metres, while DepthOffset is always 0.
        /// </summary>
        public LabelStyle GetLabelStyle(bool renderAsBillboard)
        {
            var labelStyle = new LabelStyle
            {
                RenderAsBillboard = renderAsBillboard,
                Foreground = LabelColor,
                Background =
                    renderAsBillboard ? LabelBackground : Colors.Transparent,
                BorderColor =
                    renderAsBillboard ? LabelBorderColor : Colors.Transparent,
                Size =
                    renderAsBillboard ? BillboardLabelHeight : Convert(SpatialLabelHeight),
                DepthOffset = 0.0,
                PinColor = LabelPinColor.HasValue
                        ? LabelPinColor.Value
                        : Colors.Gray,
                BillboardOffset = LabelPinColor == null
                        ? new Vector(0, 0)
                        : new Vector(10, 10),
                WorldDepthOffset = Convert(BillboardLabelDepthOffset),
                MaxNumberOfLabels = MaxNumberOfLabels
            };

            return labelStyle;
        }

        /// <summary>
        /// Compares the HSV value (brightness) with 0.5, and exactly 0.5 counts as light. With a
        /// gradient the two ends are averaged: a top of 0.8 and a bottom of 0.1 give 0.45, which
        /// counts as dark.
        /// </summary>
        public bool IsBackgroundDark()
        {
            if (BackgroundGradient)
            {
                var top = BackgroundTopColor.ToHsv();
                var bottom = BackgroundBottomColor.ToHsv();
                return (top.Value + bottom.Value) / 2.0 < 0.5;
            }

            return BackgroundColor.ToHsv().Value < 0.5;
        }

        /// <summary>
        /// Returns true when every concept that Find visits is visible, false when every one is
        /// hidden, and null when they disagree or Find visits none. At the first disagreement the
        /// predicate sets state to null and reports a match, which relies on Find stopping at its
        /// first match. Non-renderable concepts count as hidden, because IsConceptVisible gives
        /// false for them.
        /// </summary>
        public bool? IsCompositeConceptVisible(CompositeConcept concept)
        {
            bool? state = null;
            concept.Find(
                c =>
                {
                    var visible = IsConceptVisible(c);
                    if (state.HasValue && state.Value != visible)
                    {
                        state = null;
                        return true;
                    }
                    state = visible;
                    return false;
                });
            return state;
        }

        /// <summary>
        /// Only IRenderable concepts can be visible; the check reads the mirror set, not the
        /// reference list.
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
            // Publishes a message carrying this setting; whoever handles OpenDocumentViewMessage
            // does the actual opening.
            EventAggregator.Publish(new OpenDocumentViewMessage(this));
        }

        /// <summary>
        /// Applies the billboard or spatial style to a text model and returns its foreground
        /// colour. A null background or border leaves the model's existing value in place.
        /// </summary>
        public Color SetLabelStyle(bool renderAsBillboard, TextModel model)
        {
            var labelStyle = GetLabelStyle(renderAsBillboard);
            model.Foreground = labelStyle.Foreground;
            if (labelStyle.Background.HasValue)
                model.Background = labelStyle.Background.Value;
            if (labelStyle.BorderColor.HasValue)
                model.BorderColor = labelStyle.BorderColor.Value;
            model.Size = labelStyle.Size;
            return labelStyle.Foreground;
        }

        /// <summary>
        /// Changes only the reference list; the collection handler then updates the mirror set and
        /// publishes the visibility message. Non-renderable concepts are silently ignored, and
        /// asking for the state a concept already has does nothing, so no duplicate entries or
        /// messages arise.
        /// </summary>
        public void SetVisibility(Concept concept, bool isVisible)
        {
            var visibleConcept = concept as IRenderable;
            if (visibleConcept == null)
            {
                return;
            }

            bool isCurrentlyVisible = visibleConceptHashSet.Contains(concept);
            if (!isVisible)
            {
                if (isCurrentlyVisible)
                {
                    VisibleConcepts.Remove(concept);
                }
                return;
            }

            if (isVisible && !isCurrentlyVisible)
            {
                VisibleConcepts.Add(concept);
            }
        }

        public void SetVisibility(IEnumerable<Concept> concepts, bool isVisible)
        {
            // The filtered sequence is copied with ToArray first, so the loop never enumerates a
            // sequence that SetVisibility changes, such as VisibleConcepts itself.
            foreach (var concept in concepts.Where(c => c is IRenderable).ToArray())
            {
                SetVisibility(concept, isVisible);
            }
        }

        /// <summary>
        /// Unlike SetVisibility, this throws for a non-renderable concept. After flipping the list
        /// entry it also publishes its own ConceptVisibilityChangedMessage with the new state, in
        /// addition to the one the collection handler publishes.
        /// </summary>
        public void ToggleVisibility(Concept concept)
        {
            var visibleConcept = concept as IRenderable;
            if (visibleConcept == null)
            {
                throw new InvalidOperationException("Visibility can only be set for IRenderable concepts.");
            }

            bool isCurrentlyVisible = visibleConceptHashSet.Contains(concept);

            if (isCurrentlyVisible)
            {
                VisibleConcepts.Remove(concept);
            }
            else
            {
                VisibleConcepts.Add(concept);
            }


            EventAggregator.Publish(new ConceptVisibilityChangedMessage
            {
                Sender = this,
                Concept = concept,
                IsVisible = !isCurrentlyVisible
            });
        }

        /// <summary>
        /// ShowAll and HideAll walk every IRenderable in the workspace through SetVisibility, so
        /// concepts already in the requested state are left alone.
        /// </summary>
        public void ShowAll()
        {
            GetWorkspace().ForAll<IRenderable>(c => SetVisibility((Concept)c, true));
        }

        public void HideAll()
        {
            GetWorkspace().ForAll<IRenderable>(c => SetVisibility((Concept)c, false));
        }

        /// <summary>
        /// Flips every renderable concept, so visible ones are hidden and hidden ones shown. Each
        /// flip goes through ToggleVisibility and publishes its messages.
        /// </summary>
        public void ShowComplement()
        {
            GetWorkspace().ForAll<IRenderable>(c => ToggleVisibility((Concept)c));
        }

        /// <summary>
        /// The selection is copied into a hash set for constant-time lookups. Every renderable in
        /// the workspace is then shown if selected and hidden otherwise, so selected concepts that
        /// are not IRenderable have no effect.
        /// </summary>
        public void ShowSelectionOnly(IEnumerable<IConcept> selection)
        {
            HashSet<IConcept> selectionSet = new HashSet<IConcept>(selection);
            GetWorkspace().ForAll<IRenderable>(c => SetVisibility((Concept)c, selectionSet.Contains(c)));
        }

        /// <summary>
        /// When a referenced concept that provides a global transform changes state, the provider
        /// reference is rebuilt from that concept's Id.
        /// </summary>
        public override void OnReferenceStateChanged(Concept source)
        {
            base.OnReferenceStateChanged(source);
            if (source is IProvidesGlobalTransform)
            {
                GlobalCoordinateSystemProvider = Reference<IProvidesGlobalTransform>.Parse(source.Id);
            }
        }

        public IProvidesGlobalTransform GetGlobalTransformProvider()
        {
            // Reads the Value of the reference, which the property getter resolves first.
            return GlobalCoordinateSystemProvider.Value;
        }

        /// <summary>
        /// Explicit interface member: picture export renders this view setting as a PNG through the
        /// export service at the requested size and resolution.
        /// </summary>
        void IPictureProvider.Export(Stream stream, int width, int height, int resolution)
        {
            GetPictureExportService().ExportPng(stream, this, width, height, resolution);
        }

        /// <summary>
        /// Message subscriptions are made only once the concept is attached. HandleConceptAdded is
        /// an empty virtual hook for subclasses to override.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            Subscribe<ConceptAddedMessage>(HandleConceptAdded);
            Subscribe<DeletingConceptMessage>(HandleDeletingConcept);
            Subscribe<WorkspaceChangedMessage>(HandleWorkspaceChanged);
        }

        /// <summary>
        /// Rebuilds the mirror set from the stored references, because the set itself is not
        /// serialized and the collection handler does nothing until AreServicesInitialized is true.
        /// References without a value are skipped.
        /// </summary>
        protected override void OnDeserialized()
        {
            base.OnDeserialized();

            foreach (var item in VisibleConcepts)
            {
                if (item.HasValue)
                {
                    visibleConceptHashSet.Add(item.Value);
                }
            }
        }

        /// <summary>
        /// Hides every renderable found under the deleted concept, so VisibleConcepts keeps no
        /// references into the deleted branch.
        /// </summary>
        protected virtual void HandleDeletingConcept(DeletingConceptMessage message)
        {
            var deletedConcept = (Concept)message.Concept;
            var visibleChildren = deletedConcept.FindAll<IRenderable>();
            foreach (var child in visibleChildren)
            {
                SetVisibility((Concept)child, false);
            }
        }

        protected virtual void HandleConceptAdded(ConceptAddedMessage message)
        {
        }

        /// <summary>
        /// Keeps the mirror set in step with VisibleConcepts and publishes one message per changed
        /// item. Nothing happens until AreServicesInitialized is true, which is why OnDeserialized
        /// rebuilds the set itself. Replace is handled by both switches: new items are added and
        /// announced as visible first, then old items are removed and announced as hidden.
        /// </summary>
        private void VisibleConceptsCollectionChanged(object sender,
                                                      System.Collections.Specialized.NotifyCollectionChangedEventArgs
                                                          e)
        {
            if (!AreServicesInitialized())
            {
                return;
            }

            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
                case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
                    {
                        // List items arrive as Reference<Concept>, so the concept is taken from
                        // Value.
                        foreach (Reference<Concept> reference in e.NewItems)
                        {
                            visibleConceptHashSet.Add(reference.Value);
                            EventAggregator.Publish(new ConceptVisibilityChangedMessage
                            {
                                Sender = this,
                                Concept = reference.Value,
                                IsVisible = true
                            });
                        }
                    }
                    break;
            }

            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
                case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
                    {
                        foreach (Reference<Concept> reference in e.OldItems)
                        {
                            var concept = reference.Value;
                            visibleConceptHashSet.Remove(concept);
                            EventAggregator.Publish(new ConceptVisibilityChangedMessage
                            {
                                Sender = this,
                                Concept = concept,
                                IsVisible = false
                            });
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Opens the view when a workspace finishes loading, but only for settings with
        /// OpenWhenLoaded set.
        /// </summary>
        private void HandleWorkspaceChanged(WorkspaceChangedMessage message)
        {
            if (message.Action == WorkspaceChangeAction.Loaded && OpenWhenLoaded)
            {
                OpenVisualizationView();
            }
        }

        #region Title

        /// <summary>
        /// Skal visning ved åpning av reportet
        /// </summary>
        [Scriptable]
        [DataMember]
        public bool OpenWhenLoaded
        {
            get { return openWhenLoaded; }
            set { SetValue(ref openWhenLoaded, value, "OpenWhenLoaded"); }
        }

        [Scriptable]
        [DataMember]
        public string ViewTitle
        {
            get { return viewTitle; }
            set { SetValue(ref viewTitle, value, "ViewTitle"); }
        }

        [Scriptable]
        [DataMember]
        public string ViewSubtitle
        {
            get { return viewSubtitle; }
            set { SetValue(ref viewSubtitle, value, "ViewSubtitle"); }
        }

        [Scriptable]
        [DataMember]
        [NotTransparentColor]
        [NotUndefinedColor]
        public Color ViewTitleColor
        {
            get { return viewTitleColor; }
            set { SetValue(ref viewTitleColor, value, "ViewTitleColor"); }
        }

        #endregion

        #region Background

        [Scriptable]
        [DataMember]
        public bool BackgroundGradient
        {
            get { return backgroundGradient; }
            set
            {
                // The three enabled flags are raised only when SetValue reports a real change, so
                // assigning the same value again sends no further notifications.
                if (SetValue(ref backgroundGradient, value, "BackgroundGradient"))
                {
                    RaisePropertyChanged(() => IsBackgroundColorEnabled);
                    RaisePropertyChanged(() => IsBackgroundTopColorEnabled);
                    RaisePropertyChanged(() => IsBackgroundBottomColorEnabled);
                }
            }
        }

        [Scriptable]
        [DataMember]
        public Color BackgroundColor
        {
            get { return backgroundColor; }
            set { SetValue(ref backgroundColor, value, "BackgroundColor"); }
        }

        [Scriptable]
        [DataMember]
        public Color BackgroundTopColor
        {
            get { return backgroundTopColor; }
            set { SetValue(ref backgroundTopColor, value, "BackgroundTopColor"); }
        }

        [Scriptable]
        [DataMember]
        public Color BackgroundBottomColor
        {
            get { return backgroundBottomColor; }
            set { SetValue(ref backgroundBottomColor, value, "BackgroundBottomColor"); }
        }

        #endregion

        #region Input

        [Scriptable]
        [DataMember]
        public bool ShowInputCoordinateSystem
        {
            get { return showInputCoordinateSystem; }
            set { SetValue(ref showInputCoordinateSystem, value, "ShowInputCoordinateSystem"); }
        }

        [Scriptable]
        [DataMember]
        public string InputCoordinateSystemLabel
        {
            get { return inputCoordinateSystemLabel; }
            set { SetValue(ref inputCoordinateSystemLabel, value, "InputCoordinateSystemLabel"); }
        }

        [Scriptable]
        [DataMember]
        [GreaterThanZero]
        public Length InputCoordinateSystemSize
        {
            get { return inputCoordinateSystemSize; }
            set { SetValue(ref inputCoordinateSystemSize, value, "InputCoordinateSystemSize"); }
        }

        [Scriptable]
        [DataMember]
        [GreaterThanZero]
        public Length InputCoordinateSystemDiameter
        {
            get { return inputCoordinateSystemDiameter; }
            set { SetValue(ref inputCoordinateSystemDiameter, value, "InputCoordinateSystemDiameter"); }
        }

        [Scriptable]
        [DataMember]
        [NotTransparentColor]
        [NotUndefinedColor]
        public Color CoordinateSystemLabelColor
        {
            get { return coordinateSystemLabelColor; }
            set { SetValue(ref coordinateSystemLabelColor, value, "CoordinateSystemLabelColor"); }
        }

        [Scriptable]
        [DataMember]
        [NotUndefinedColor]
        public Color CoordinateSystemLabelBackground
        {
            get { return coordinateSystemLabelBackground; }
            set { SetValue(ref coordinateSystemLabelBackground, value, "CoordinateSystemLabelBackground"); }
        }

        [Scriptable]
        [DataMember]
        public bool ShowGrid
        {
            get { return showGrid; }
            set { SetValue(ref showGrid, value, "ShowGrid"); }
        }

        [Scriptable]
        [DataMember]
        [NotTransparentColor]
        [NotUndefinedColor]
        public Color GridColor
        {
            get { return gridColor; }
            set { SetValue(ref gridColor, value, "GridColor"); }
        }

        [Scriptable]
        [DataMember]
        [GreaterThanZero]
        public Length GridWidth
        {
            get { return gridWidth; }
            set { SetValue(ref gridWidth, value, "GridWidth"); }
        }

        [Scriptable]
        [DataMember]
        [GreaterThanZero]
        public Length GridLength
        {
            get { return gridLength; }
            set { SetValue(ref gridLength, value, "GridLength"); }
        }

        [Scriptable]
        [DataMember]
        [GreaterThanZero]
        public Length GridMajorInterval
        {
            get { return gridMajorInterval; }
            set { SetValue(ref gridMajorInterval, value, "GridMajorInterval"); }
        }

        [Scriptable]
        [DataMember]
        [GreaterThanZero]
        public Length GridMinorInterval
        {
            get { return gridMinorInterval; }
            set { SetValue(ref gridMinorInterval, value, "GridMinorInterval"); }
        }

        [Scriptable]
        [DataMember]
        [GreaterThanZero]
        public Length GridThickness
        {
            get { return gridThickness; }
            set { SetValue(ref gridThickness, value, "GridThickness"); }
        }

        [Scriptable]
        [DataMember]
        public bool ShowCoordinateSystem
        {
            get { return showCoordinateSystem; }
            set { SetValue(ref showCoordinateSystem, value, "ShowCoordinateSystem"); }
        }

        [Scriptable]
        [DataMember]
        public bool ShowViewCube
        {
            get { return showViewCube; }
            set { SetValue(ref showViewCube, value, "ShowViewCube"); }
        }

        [Scriptable]
        [DataMember]
        public Position3D CameraPosition
        {
            get { return cameraPosition; }
            set { SetValue(ref cameraPosition, value, "CameraPosition"); }
        }

        [Scriptable]
        [DataMember]
        public Direction3D LookDirection
        {
            get { return lookDirection; }
            set { SetValue(ref lookDirection, value, "LookDirection"); }
        }

        [Scriptable]
        [DataMember]
        public Vector3D UpDirection
        {
            get { return upDirection; }
            set { SetValue(ref upDirection, value, "UpDirection"); }
        }

        [Scriptable]
        [DataMember]
        public CameraType CameraType
        {
            get { return cameraType; }
            set
            {
                // As with BackgroundGradient, the dependent enabled flags are notified only on a
                // real change.
                if (SetValue(ref cameraType, value, "CameraType"))
                {
                    RaisePropertyChanged(() => IsFieldOfViewEnabled);
                    RaisePropertyChanged(() => IsOrthographicWidthEnabled);
                }
            }
        }

        [Scriptable]
        [DataMember]
        [QuantityRange(typeof(Angle), "10 deg", "180 deg")]
        public Angle FieldOfView
        {
            get { return fieldOfView; }
            set { SetValue(ref fieldOfView, value, "FieldOfView"); }
        }

        [Scriptable]
        [DataMember]
        [GreaterThanZero]
        public Length OrthographicWidth
        {
            get { return orthographicWidth; }
            set { SetValue(ref orthographicWidth, value, "OrthographicWidth"); }
        }

        [Scriptable]
        [DataMember]
        [GreaterThanZero]
        public Length NearPlaneDistance
        {
            get { return nearPlaneDistance; }
            set { SetValue(ref nearPlaneDistance, value, "NearPlaneDistance"); }
        }

        [Scriptable]
        [DataMember]
        [GreaterThanZero]
        public Length FarPlaneDistance
        {
            get { return farPlaneDistance; }
            set { SetValue(ref farPlaneDistance, value, "FarPlaneDistance"); }
        }

        [Scriptable]
        [DataMember]
        [GreaterThanZero]
        public Length LineThicknessScale
        {
            get { return lineThicknessScale; }
            // The line and label properties from here on pass PropertyChangedFlags.Serializable to
            // SetValue, unlike the properties above.
            set { SetValue(ref lineThicknessScale, value, "LineThicknessScale", PropertyChangedFlags.Serializable); }
        }

        [Scriptable]
        [DataMember]
        [ColorRequired]
        public Color LabelColor
        {
            get { return labelColor; }
            set { SetValue(ref labelColor, value, "LabelColor", PropertyChangedFlags.Serializable); }
        }

        [Optional]
        [Scriptable]
        [DataMember]
        public Color? LabelBackground
        {
            get { return labelBackground; }
            set { SetValue(ref labelBackground, value, "LabelBackground", PropertyChangedFlags.Serializable); }
        }

        [Optional]
        [Scriptable]
        [DataMember]
        public Color? LabelBorderColor
        {
            get { return labelBorderColor; }
            set { SetValue(ref labelBorderColor, value, "LabelBorderColor", PropertyChangedFlags.Serializable); }
        }

        [Scriptable]
        [DataMember]
        [ValidNumber]
        [GreaterThanZero]
        public Length SpatialLabelHeight
        {
            get { return spatialLabelHeight; }
            set { SetValue(ref spatialLabelHeight, value, "SpatialLabelHeight", PropertyChangedFlags.Serializable); }
        }

        [Scriptable]
        [DataMember]
        [GreaterThanZero]
        [ValidNumber]
        public double BillboardLabelHeight
        {
            get { return billboardLabelHeight; }
            set { SetValue(ref billboardLabelHeight, value, "BillboardLabelHeight", PropertyChangedFlags.Serializable); }
        }

        [Scriptable]
        [DataMember]
        public Length BillboardLabelDepthOffset
        {
            get { return billboardLabelDepthOffset; }
            set { SetValue(ref billboardLabelDepthOffset, value, "BillboardLabelDepthOffset", PropertyChangedFlags.Serializable); }
        }

        /// <summary>
        /// A null pin colour makes GetLabelStyle use a gray pin and also sets the billboard offset
        /// to zero.
        /// </summary>
        [Optional]
        [Scriptable]
        [DataMember]
        public Color? LabelPinColor
        {
            get { return labelPinColor; }
            set { SetValue(ref labelPinColor, value, "LabelPinColor", PropertyChangedFlags.Serializable); }
        }

        [Scriptable]
        [DataMember]
        [GreaterThanZero]
        public int MaxNumberOfLabels
        {
            get { return maxNumberOfLabels; }
            set { SetValue(ref maxNumberOfLabels, value, "MaxNumberOfLabels", PropertyChangedFlags.Serializable); }
        }

        /// <summary>
        /// Serialized reference whose choices come from GlobalCoordinateSystemProviders. The getter
        /// resolves the reference on every read before returning it.
        /// </summary>
        [ItemsSourceProperty("GlobalCoordinateSystemProviders")]
        [DataMember]
        public Reference<IProvidesGlobalTransform> GlobalCoordinateSystemProvider
        {
            get
            {
                ResolveReference(ref globalCoordinateSystemProvider);
                return globalCoordinateSystemProvider;
            }
            set { SetReference(ref globalCoordinateSystemProvider, value, "GlobalCoordinateSystemProvider", PropertyChangedFlags.Serializable); }
        }



        #endregion

        #region Fields

        /// <summary>
        /// Created lazily by the VisibleConcepts getter, so always read it through that property.
        /// </summary>
        private GALDALOR.Commons.ModelCore.ReferentialList<Concept> visibleConcepts;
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
        private bool showViewCube;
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
        private Color? labelBackground;
        private Color? labelBorderColor;
        private Length spatialLabelHeight;
        private double billboardLabelHeight;
        private Length billboardLabelDepthOffset;
        private Color? labelPinColor;
        private int maxNumberOfLabels;
        private Reference<IProvidesGlobalTransform> globalCoordinateSystemProvider;

        /// <summary>
        /// Key used to register the open action in the static constructor.
        /// </summary>
        private enum LocalizationKeys
        {
            OpenVisualizationView
        }
        #endregion
    }
}
