/*
 * Draws one stiffener cross-section as a filled polygon in a 2D drawing. The constructor and
 * Update look up a StiffenerProfile from the library, and MakeGeometryPoints turns its outline
 * into local points. UpdateVisual then adds Position to those points and writes physical
 * coordinates into the collection the shape draws. Snapshots of panel, stiffener and plate
 * properties are taken on each build so that IsGraphicsModelOutOfDate can compare them with fresh
 * ones. The style switches between valid, invalid, colour-coded and hover looks, and an optional
 * label figure is added to or removed from the drawing as ShowName changes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Xml;
using System.Xml.Linq;
using GALDALOR.Nauticus.HullGeometry.Styles;
using GALDALOR.Nauticus.HullGeometry.Figures.Interfaces;
using GALDALOR.Nauticus.Hull.CommonModels;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.HullGeometry;
using DynamicGeometry;
using GALDALOR.Brix.Units;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Obrezo.Commons.PresentationCore.Utils;
using GALDALOR.Obrezo.Hull.CrossSection;

namespace GALDALOR.Obrezo.HullGeometry.Figures
{
    public sealed class GrStiffener2D : PolygonBase, IModel2D, IStiffenerLabelDisplay, ILabelDisplay, IResultDisplay,
        IColorCodeDisplay, IHoverDisplay, IReferencable<Guid>
    {
        private static readonly ShapeStyle StiffStyle = StyleCache.StiffenerStyle;
        private static readonly ShapeStyle InvalidateStiffStyle = StyleCache.StiffStyleInvalid;

        /// <summary>
        /// Update sets this to false when the intersection is null or invalid. The Visible setter
        /// ANDs with it, so the figure stays hidden until a later valid Update.
        /// </summary>
        private bool _canBeVisible = true;

        /// <summary>
        /// Profile outline relative to Position. MakeGeometryPoints rebuilds it and UpdateVisual
        /// reads it.
        /// </summary>
        private readonly PointCollection _symbolDef = new PointCollection();
        /// <summary>
        /// Has the same length as _symbolDef. UpdateVisual overwrites each entry with the physical
        /// coordinate of the matching _symbolDef point.
        /// </summary>
        private readonly PointCollection _pointCache = new PointCollection();

        /// <summary>
        /// The three snapshots below are replaced on every Update, and IsGraphicsModelOutOfDate
        /// compares them against properties built fresh from the model.
        /// </summary>
        private PanelModelProperties _panelProperties;
        private StiffenerModelProperties _stiffenerProperties;
        private PlateModelProperties _plateProperties;
        private StiffenerProfile _profile;
        private StiffenerOrientationType _orientation = StiffenerOrientationType.VerticalLeftLF;
        /// <summary>
        /// String.Empty marks the content as not yet computed. DefaultLabelContent fills it on
        /// first read.
        /// </summary>
        private string _defaultLabelContent = String.Empty;
        private ProfileOffset _profileOffset;
        private FlangeOrientations _flangeOrientation;
        private GrLabel _label;

        /// <summary>
        /// Gets or sets the M stiffener.
        /// </summary>
        /// <value>The M stiffener.</value>
        public Stiffener2DIntersect Stiffener { get; private set; }

        /// <summary>
        /// The intersection and its stiffener must be non-null, because the panel lookup reads
        /// Stiffener.Stiffener without a null check. When stiffProfile is null, the profile is
        /// built from the stiffener.
        /// </summary>
        public GrStiffener2D(Stiffener2DIntersect stiffener2DIntersection, StiffenerProfile stiffProfile = null)
        {
            _profileOffset = stiffener2DIntersection?.Stiffener?.ProfileOffset 
                ?? new ProfileOffset(0.0, 0.0);

            Stiffener = stiffener2DIntersection;

            // Set Panel and StiffenerModel properties
            _panelProperties = new PanelModelProperties(Stiffener.Stiffener.GetAncestor<Panel>());
            _stiffenerProperties = new StiffenerModelProperties(stiffener2DIntersection.Stiffener);
            _plateProperties = new PlateModelProperties(stiffener2DIntersection.ConnectedPlate);
            _flangeOrientation = stiffener2DIntersection?.Stiffener?.FlangeOrientationValue ?? default(FlangeOrientations);

            Shape.Stroke = null;

            ScriptId = Stiffener.Stiffener.ScriptableName;
            Position = new Point(Stiffener.ActualPoint.X, Stiffener.ActualPoint.Y);
            EffSpanBend = 50;
            Side = MEnumSegmentSide.Port;
            _profile = stiffProfile ?? MakeProfileFromMStiffener(Stiffener);

            ZIndex = 57;

            // Must run after _profileOffset, _flangeOrientation and Stiffener are set, since
            // MakeGeometryPoints reads all three.
            MakeGeometryPoints(_profile);
            RepresentsResult = false;
            Style = IsStiffenerValid() ? StiffStyle : InvalidateStiffStyle;
        }

        /// <summary>
        /// When cross-section stiffeners correspond to this one, all of them must be valid. For
        /// example, two candidates with one invalid gives false. A null or empty candidate list
        /// falls back to the stiffener's own validity.
        /// </summary>
        private bool IsStiffenerValid()
        {
            var candidates = Stiffener.Stiffener.GetCorrespondingCrossSectionStiffenersIfExisting();

            if (candidates?.Count > 0)
            {
                return candidates.All(s => s.Validity == EnumValidation.Valid);
            }

            return Stiffener.Stiffener.Validity == EnumValidation.Valid;
        }

        /// <summary>
        /// A null argument keeps the previous Stiffener, but the snapshots are still rebuilt from
        /// null. The figure is then hidden and nothing is redrawn.
        /// </summary>
        public void Update(Stiffener2DIntersect stiffener2DIntersection)
        {
            if (stiffener2DIntersection != null)
            {
                Stiffener = stiffener2DIntersection;
            }

            // Set Panel and StiffenerModel properties
            _panelProperties = new PanelModelProperties(stiffener2DIntersection?.Stiffener?.GetAncestor<Panel>());
            _stiffenerProperties = new StiffenerModelProperties(stiffener2DIntersection?.Stiffener);
            _plateProperties = new PlateModelProperties(stiffener2DIntersection?.ConnectedPlate);
            
            // This check uses only the stiffener's own Validity, not the cross-section candidates
            // that IsStiffenerValid looks at.
            if (stiffener2DIntersection == null
                || stiffener2DIntersection.Stiffener.Validity != EnumValidation.Valid)
            {
                _canBeVisible = false;
                if (Visible)
                {
                    Visible = false;
                }

                return;
            }

            _canBeVisible = true;

            Position = new Point(Stiffener.ActualPoint.X, Stiffener.ActualPoint.Y);

            // The profile is always rebuilt here, so a profile passed to the constructor is not
            // kept after the first valid Update.
            _profile = MakeProfileFromMStiffener(stiffener2DIntersection);

            MakeGeometryPoints(_profile);
            // The style is settled first, and then the new points are placed and converted for
            // display.
            UpdateValidationGraphics();
            UpdateVisual();
        }

        /// <summary>
        /// Skipped while the figure shows results, so a colour-coded style is left alone. Otherwise
        /// any style that is not the target validity style is replaced, including custom or hover
        /// styles.
        /// </summary>
        public void UpdateValidationGraphics()
        {
            if (!RepresentsResult)
            {
                var isValid = IsStiffenerValid();
                if (Style != InvalidateStiffStyle && !isValid)
                {
                    Style = InvalidateStiffStyle;
                    return;
                }

                if (Style != StiffStyle && isValid)
                {
                    Style = StiffStyle;
                }
            }
        }

        /// <summary>
        /// Shifts every outline point by the profile's gravity centre (millimetres divided by 1000)
        /// plus the flange-direction offset. For example, a gravity centre Y of 120 mm with offsetX
        /// 0.01 gives x = 0.13.
        /// </summary>
        private void MakeGeometryPoints(StiffenerProfile profile)
        {
            _profileOffset.GetOffsetInFlangeDirection(_flangeOrientation, 
                out double offsetX, out double offsetY);

            var x = profile.ResultsFromCalculation.GravityCentreGlobalAxisYInMillimeter / 1000 + offsetX;
            var y = profile.ResultsFromCalculation.GravityCentreGlobalAxisZInMillimeter / 1000 + offsetY;

            // Offset from web centre line
            if (Stiffener.Stiffener.PanelSideValue == PanelSides.BothSides)
            {
                // The web vector is the web direction scaled by web height / 1000, and half of it
                // is subtracted. For example, direction (0,1) with height 200 gives (0, 0.2), so y
                // drops by 0.1.
                var web = Stiffener.WebDirection * Stiffener.Stiffener.WebHeight() / 1000;
                x -= 0.5 * web.X;
                y -= 0.5 * web.Y;
            }

            var tmp = new List<Point>();

            // Do not read first point in the list of outer points as it is placed in the origin
            for (int i = 1; i < profile.Geometry.NumberOfOuterPoints; i++)
            {
                var point = profile.Geometry.OuterCircumferencialPoints[i];
                tmp.Add(new Point(point.PosX + x, point.PosY + y));
            }

            // Both collections get the same points so that their counts match for the index writes
            // in UpdateVisual.
            _symbolDef.Clear();
            _symbolDef.AddRange(tmp);

            _pointCache.Clear();
            _pointCache.AddRange(tmp);

            // The shape's points are set to the cache that UpdateVisual later fills with physical
            // coordinates.
            Shape.Points = _pointCache;
        }

        /// <summary>
        /// Reads only the first profile property entry and passes its type and four dimensions in
        /// millimetres to the library lookup.
        /// </summary>
        public static StiffenerProfile MakeProfileFromMStiffener(Stiffener2DIntersect stiffener)
        {
            StiffenerProfile profile = Library.GetProfile(
                new IdentificationData(
                    (ProfileType) stiffener.Stiffener.ProfilePropertyEntries[0].Properties.ProfileType, String.Empty,
                    stiffener.Stiffener.ProfilePropertyEntries[0].Properties.WebHeight.ValueInMillimeter,
                    stiffener.Stiffener.ProfilePropertyEntries[0].Properties.FlangeBreadth.ValueInMillimeter,
                    stiffener.Stiffener.ProfilePropertyEntries[0].Properties.WebThickness.ValueInMillimeter,
                    stiffener.Stiffener.ProfilePropertyEntries[0].Properties.FlangeThickness.ValueInMillimeter));

            profile.FlangeToWebAngleInDegrees = stiffener.FlangeAngle();

            // Example: WebDirection (0,1) gives alpha = π/2, so the web slope is π/2 and the plate
            // slope is 0. Without a direction, the library profile's angles are left as returned.
            if (stiffener.WebDirection != null)
            {
                var angleAlpha =
                    System.Math.Atan2(stiffener.WebDirection.Y, stiffener.WebDirection.X);
                profile.PlateSlopeAngleInRadians = angleAlpha - System.Math.PI / 2.0;
                profile.WebSlopeAngleInRadians = angleAlpha;
            }

            return profile;
        }

        /// <summary>
        /// Check if the model has been modified
        /// </summary>
        /// <returns>
        /// true - if the model has been modified
        /// false - if no changes in model
        /// </returns>
        public bool IsGraphicsModelOutOfDate()
        {
            // Check whether panel properties changed
            if (!_panelProperties.Equals(new PanelModelProperties(Stiffener.Stiffener.GetAncestor<Panel>())))
            {
                return true;
            }

            // Check whether stiffener properties changed
            if (!_stiffenerProperties.Equals(new StiffenerModelProperties(Stiffener.Stiffener)))
            {
                return true;
            }

            // A visible label whose non-empty text differs from the default content also counts as
            // a change.
            if (_label != null && _label.Visible && !String.IsNullOrEmpty(_label.Text) &&
                DefaultLabelContent != _label.Text)
            {
                return true;
            }

            if (!_plateProperties.Equals(new PlateModelProperties(Stiffener.ConnectedPlate)))
            {
                return true;
            }

            // False only when all three snapshots equal fresh ones and the label check does not
            // apply.
            return false;
        }
        /// <summary>
        /// False when either side is null. Otherwise true for the stiffener's own panel.
        /// </summary>
        public bool BelongsToPanel(Panel panel)
        {
            if (panel == null || Stiffener?.Stiffener == null)
            {
                return false;
            }

            if (Stiffener.Stiffener.Panel == panel)
            {
                return true;
            }

            // Local x-form stiffeners belong to one other panel
            var stiffeners = Stiffener.Stiffener.GetReferrers().OfType<Stiffener>();

            // Also true when a referring stiffener whose GlobalModelReference points back to this
            // stiffener sits on the given panel.
            return stiffeners.Any(s => s.GlobalModelReference.Value == Stiffener.Stiffener && s.Panel == panel);
        }

        /// <summary>
        /// Checks whether the stiffener in the model is the same stiffener as graphics stiffener (including x-form stiffeners)
        /// </summary>
        /// <param name="stiffener">Stiffener from the model</param>
        /// <returns>whether the stiffeners are the same</returns>
        public bool ModelStiffenerEquals(Stiffener stiffener)
        {
            // Matches either the stiffener itself or a referring stiffener whose
            // GlobalModelReference points back to it. False when either side is null.
            if (stiffener == null || Stiffener?.Stiffener == null)
            {
                return false;
            }

            if (Stiffener.Stiffener == stiffener)
            {
                return true;
            }

            // Check for local x-form stiffeners
            var stiffeners = Stiffener.Stiffener.GetReferrers().OfType<Stiffener>();

            return stiffeners.Any(s => s.GlobalModelReference.Value == Stiffener.Stiffener && s == stiffener);
        }

        protected override void OnDependenciesChanged()
        {
        }

        /// <summary>
        /// Offset added to every _symbolDef point in UpdateVisual. It is set from ActualPoint or
        /// read from XML.
        /// </summary>
        public Point Position
        {
            get;
            set;
        }


        /// <summary>
        /// Gets angle between web and plate in degrees
        /// </summary>
        [PropertyGridVisible]
        public double AngleFlange
        {
            get
            {
                return _profile.FlangeToWebAngleInDegrees;
            }
        }

        /// <summary>
        /// Gets angle between web and horizontal plane in radians
        /// </summary>
        public double AngleRad
        {
            get
            {
                // Degrees to radians. For example, 90 gives π/2.
                return _profile.WebSlopeAngleInDegrees / 180.0 * System.Math.PI;
            }
        }

        /// <summary>
        /// Gets angle between web and plate in radians
        /// </summary>
        public double AngleFlangeRad
        {
            get
            {
                return _profile.FlangeToWebAngleInDegrees / 180.0 * System.Math.PI;
            }
        }

        [PropertyGridVisible]
        public double WebSpacing { get; set; }

        [PropertyGridVisible]
        public double EffSpanBend { get; set; }

        [PropertyGridVisible]
        public double Yield { get; set; }

        [PropertyGridVisible]
        public double MaterialFactor { get; set; }

        [PropertyGridVisible]
        public MEnumSegmentSide Side { get; set; }

        /// <summary>
        /// When true, UpdateValidationGraphics leaves the current style untouched.
        /// </summary>
        public bool RepresentsResult { get; set; }

        /// <summary>
        /// A point hits when it is within 0.1 of any vertex, within the bounding box widened by
        /// 0.05 on each side, or inside the polygon. Example: a box spanning x 1.0 to 1.2 still
        /// catches x = 1.24 if Y is in range.
        /// </summary>
        public override IFigure HitTest(Point point)
        {
            var minX = Double.MaxValue;
            var minY = Double.MaxValue;
            var maxX = Double.MinValue;
            var maxY = Double.MinValue;
            var effectiveWidth = 0.05;

            foreach (var vertex in vertexCoordinates)
            {
                if (vertex.X < minX) minX = vertex.X;
                if (vertex.X > maxX) maxX = vertex.X;
                if (vertex.Y < minY) minY = vertex.Y;
                if (vertex.Y > maxY) maxY = vertex.Y;

                // Check for proximity to vertices
                // Vertices are too small to hightlight
                if (point.Distance(vertex) < 0.1)
                {
                    return this;
                }
            }

            // If vertexCoordinates is empty, the bounds stay at their initial extremes and this
            // test fails.
            if (point.X >= minX - effectiveWidth && point.X <= maxX + effectiveWidth &&
                point.Y >= minY - effectiveWidth && point.Y <= maxY + effectiveWidth)
            {
                return this;
            }

            // Regular hit test
            if (!DynamicGeometry.Math.IsPointInPolygon(vertexCoordinates, point))
                return null;

            return this;
        }

        public override string ToString()
        {
            // Produces "Name/IdNo - PanelName" only when the whole chain up to the parent panel
            // name is present.
            if (Stiffener?.Stiffener?.ParentGroup?.ParentPanel?.Name != null)
            {
                return Stiffener.Stiffener.Name + "/" + Stiffener.Stiffener.IdNo.ToString() + " - " +
                        Stiffener.Stiffener.ParentGroup.ParentPanel.Name;
            }

            return base.ToString();
        }

        public override bool Visible
        {
            get { return base.Visible; }
            // For example, with _canBeVisible false, setting true still leaves the figure hidden.
            set { base.Visible = _canBeVisible & value; }
        }

        /// <summary>
        /// Without a Drawing nothing is updated. Otherwise the vertices are recomputed, the cache
        /// is filled, and every dependent is redrawn.
        /// </summary>
        public override void UpdateVisual()
        {
            if (Drawing == null)
            {
                return;
            }

            // Reallocates when a rebuilt profile changes the point count.
            if (vertexCoordinates == null || vertexCoordinates.Length != _symbolDef.Count)
            {
                vertexCoordinates = new Point[_symbolDef.Count];
            }

            for (int i = 0; i < _symbolDef.Count; i++)
            {
                var pt = _symbolDef[i];
                VertexCoordinates[i] = new Point(pt.X + Position.X, pt.Y + Position.Y);

                // Relies on _pointCache holding at least as many entries as _symbolDef, which
                // MakeGeometryPoints keeps.
                _pointCache[i] = ToPhysical(VertexCoordinates[i]);
            }

            foreach (var dep in Dependents)
            {
                dep.UpdateVisual();
            }
        }

        /// <summary>
        /// A new style object is made on each call, with the fill using the same colour as the
        /// outline.
        /// </summary>
        private void CreateStyle(Color elementColor, double strokeWidth)
        {
            Style = new ShapeStyle
            {
                Color = elementColor, 
                Name = "StiffenerStyle",
                Fill = new SolidColorBrush(elementColor),
                StrokeWidth = strokeWidth
            };
        }

        /// <summary>
        /// The stroke width is the base stiffener width plus the optional increment. For example,
        /// base w and increment 2 gives w + 2.
        /// </summary>
        public void AssignStyle(Color elementColor, double? incrementStrokeWidth = null)
        {
            var thickness = StiffStyle.StrokeWidth;
            if (incrementStrokeWidth != null)
            {
                thickness += (double)incrementStrokeWidth;
            }

            CreateStyle(elementColor, thickness);
        }

        /// <summary>
        /// Colour saved on mouse-over so that leaving the figure restores it.
        /// </summary>
        private Color _restoreHoverColor;

        public void AssignHoverStyle(bool isMouseOver)
        {
            Color hoverColor;
            if (isMouseOver)
            {
                // The current colour is saved and its inverse is shown. The stroke width is kept
                // from the current style in both directions.
                _restoreHoverColor = (Style as ShapeStyle)?.Color ?? StiffStyle.Color;
                hoverColor = _restoreHoverColor.InvertColor();
            }
            else
            {
                hoverColor = _restoreHoverColor;
            }

            var strokeWidth = (Style as ShapeStyle)?.StrokeWidth ?? StiffStyle.StrokeWidth;
            CreateStyle(hoverColor, strokeWidth);
        }

        /// <summary>
        /// Falls back to the default stiffener colour when the style is not a ShapeStyle.
        /// </summary>
        public Color GetElementColor()
        {
            return (Style as ShapeStyle)?.Color ?? StiffStyle.Color;
        }

        public string ToolTipInfo { get; set; }

        /// <summary>
        /// Example: panel "Deck" with display name "L1" gives "Deck\nL1\n". A null or empty panel
        /// name leaves only the display-name line.
        /// </summary>
        public string GetElementInfo()
        {
            var info = Stiffener.Stiffener.Panel.Name ?? String.Empty;
            if (info != String.Empty)
            {
                info += "\n";
            }

            info = info + Stiffener.Stiffener.DisplayName + "\n";
            return info;
        }

        #region Serialization Members

        /// <summary>
        /// Position is written with two decimals in invariant culture, so 1.234 becomes "1.23". The
        /// angle is written in radians at full precision.
        /// </summary>
        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);

            writer.WriteAttributeString(
                    "PosX", 
                    Position.X.ToString("F2", CultureInfo.InvariantCulture));
            writer.WriteAttributeString(
                    "PosY", 
                    Position.Y.ToString("F2", CultureInfo.InvariantCulture));
            writer.WriteAttributeString(
                    "Angle", 
                    AngleRad.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Only the position is read back. The angle is derived from the profile instead.
        /// </summary>
        public override void ReadXml(XElement element)
        {
            base.ReadXml(element);

            var x = element.ReadDouble("PosX");
            var y = element.ReadDouble("PosY");

            Position = new Point(x, y);
        }

        #endregion Serialization Members

        #region Label Members

        [PropertyGridVisible]
        [PropertyGridName("Show name")]
        public bool ShowName
        {
            // Reports false while no label exists.
            get { return _label?.ShowName ?? false; }
            set
            {
                // A label is created if needed, its flag is set, and it is removed again when the
                // name is hidden. Without a Drawing, no label is made and ShowName stays false.
                if (ShowName == value)
                {
                    return;
                }

                AddLabelIfNecessary();

                if (_label != null)
                {
                    _label.ShowName = value;
                }

                RemoveLabelIfNecessary();
            }
        }

        [PropertyGridVisible]
        [PropertyGridName("Orientation")]
        [PropertyGridCustomValueProvider(typeof(StiffenerOrientationPropertyValueProvider))]
        public StiffenerOrientationType OrientationDisplay 
        {
            get
            {
                return _orientation;
            }
            set
            {
                _orientation = value;
                // Changing the orientation rebuilds the profile and outline and redraws at once.
                _profile = MakeProfileFromMStiffener(Stiffener);
                MakeGeometryPoints(_profile);
                UpdateVisual();
            }
        }

        public Guid GetReference()
        {
            return Stiffener.Stiffener.Id;
        }

        private void RemoveLabelIfNecessary()
        {
            // The label is kept while it shows the name. Otherwise it leaves the drawing and the
            // reference is dropped.
            if (_label == null || _label.ShowName)
            {
                return;
            }

            // Remove _label from drawing
            Drawing.Figures.Remove(_label);

            _label = null;
        }

        private void AddLabelIfNecessary()
        {
            // No label can be made before the figure is placed in a drawing.
            if (_label != null || Drawing == null)
            {
                return;
            }

            _label = new GrLabel
            {
                Drawing = drawing,
                Text = DefaultLabelContent
            };

            // The label is registered as depending on this stiffener figure.
            _label.Dependencies.Add(this);

            Drawing.Figures.Add(_label);
        }

        /// <summary>
        /// Computed lazily in Panel mode and cached. Setting String.Empty forces it to be
        /// recomputed on the next read.
        /// </summary>
        public string DefaultLabelContent
        {
            get
            {
                if (_defaultLabelContent == String.Empty)
                {
                    _defaultLabelContent = GrStiffenerLabelHelper.GetDefaultLabelContent(LabelVisisbilityMode.Panel, Stiffener.Stiffener);
                }

                return _defaultLabelContent;
            }
            set
            {
                _defaultLabelContent = value;
            }
        }

        [PropertyGridVisible]
        public double Angle
        {
            get
            {
                // Web slopes whose amount is below the snap tolerance are reported as 0.
                if (System.Math.Abs(_profile.WebSlopeAngle.Amount) >= GALDALOR.Commons.SurfaceGeometry.Tolerance.Snap)
                {
                    return _profile.WebSlopeAngleInDegrees;
                }

                return 0.0;
            }
        }

        public void RestoreDefaultLabelContent()
        {
            // Does nothing when no label exists, and the same holds for SetLabelContent.
            _label?.SetStiffenerLabel(DefaultLabelContent, false, true);
        }

        public void SetLabelContent(string content)
        {
            _label?.SetStiffenerLabel(content, true, false);
        }

        public void AddToFigureList(List<IFigure> figures)
        {
            // The label, if any, is added after the stiffener.
            figures.Add(this);

            if (_label != null)
            {
                figures.Add(_label);
            }
        }

        public void UpdateLabelVisibility(LabelVisisbilityMode labelVisisbilityMode)
        {
            if (_label == null)
            {
                return;
            }

            // The label is recalculated only when the helper leaves it visible.
            GrStiffenerLabelHelper.UpdateStiffenerLabel(this, Stiffener.Stiffener, _label, labelVisisbilityMode);

            if (_label.Visible)
            {
                _label.RecalculateAndUpdateVisual();
            }
        }

        #endregion Label Members
    }
}
