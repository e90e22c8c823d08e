/*
 * Shows a stiffener's cross section as a filled polygon figure whose outline comes from a
 * StiffenerProfile, either passed in or rebuilt from the model stiffener's properties.
 * MakeGeometryPoints stores the profile outline, shifted by its gravity centre, in symbolDef and
 * copies it into pointCache, the collection the shape draws. UpdateVisual then translates each
 * symbolDef point by Position and writes its physical position back into pointCache. Setting
 * OrientationDisplay writes the orientation into the model, rebuilds the profile and outline, and
 * redraws. An optional GrLabel showing the stiffener's name is added to or removed from the
 * drawing through ShowName.
 */
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Nauticus.HullGeometry.Figures.Helpers;
using DynamicGeometry;
using GALDALOR.Nauticus.Hull.CrossSection;
using System;
using System.Windows;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using System.Xml;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Windows.Media;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public class GrStiffener : PolygonBase
    {
        public MStiffener mStiffener { get; private set; }

        /// <summary>
        /// Outline offsets relative to Position; pointCache holds the drawn physical points and
        /// must keep the same count, since UpdateVisual indexes both in one loop.
        /// </summary>
        PointCollection symbolDef = new PointCollection();
        PointCollection pointCache = new PointCollection();

        private StiffenerProfile profile;
        public GrLabel Label;
        public GrStiffener(MStiffener stiffener, StiffenerProfile stiffProfile = null)
        {
            mStiffener = stiffener;

            ((System.Windows.Shapes.Shape)base.Shape).Stroke = null;

            ScriptId = stiffener.Panel.ScriptId + stiffener.ScriptId;

            // The model's Y and Z become the 2D X and Y, divided by 1000: a stiffener at Y 2500, Z
            // 1200 is placed at (2.5, 1.2).
            Position = new Point(mStiffener.Position.Y / 1000.0, mStiffener.Position.Z / 1000.0);

            EffSpanBend = mStiffener.Direction;
            Side = mStiffener.Side;


            if (stiffProfile == null)
            {
                profile = MakeProfileFromMStiffener(mStiffener);
            }
            else
            {
                profile = stiffProfile;
            }
            MakeGeometryPoints(profile);
        }



        /// <summary>
        /// Loops from index 1, so the outline point at index 0 is not used. Each kept point is
        /// shifted by the gravity centre, whose millimetre values are divided by 1000 first: with a
        /// gravity centre at (150, 40), a point (0.01, -0.02) becomes (0.16, 0.02).
        /// </summary>
        List<Point> MakeGeometryPoints(StiffenerProfile profile)
        {
            Point GravityCentreGlobalAxis = new Point(profile.ResultsFromCalculation.GravityCentreGlobalAxisYInMillimeter / 1000,
                                                        profile.ResultsFromCalculation.GravityCentreGlobalAxisZInMillimeter / 1000);

            List<Point> plottingPoints = new List<Point>();

            for (int j = 1; j < profile.Geometry.NumberOfOuterPoints; j++)
            {
                PlottingPoint methodTestPoint = profile.Geometry.OuterCircumferencialPoints[j];
                plottingPoints.Add(new Point(methodTestPoint.PosX + GravityCentreGlobalAxis.X, methodTestPoint.PosY + GravityCentreGlobalAxis.Y));
            }

            symbolDef.Clear();
            symbolDef.AddRange(plottingPoints);

            pointCache.Clear();
            pointCache.AddRange(plottingPoints);

            // Shape.Points holds this same pointCache instance, so UpdateVisual writing
            // pointCache[i] changes the drawn polygon without reassigning it.
            Shape.Points = pointCache;
            return plottingPoints;
        }

        /// <summary>
        /// Last value set through OrientationDisplay; the getter does not read it but reads the
        /// orientation back from the model.
        /// </summary>
        private StiffenerOrientationType _orientation = StiffenerOrientationType.VerticalLeftLF;

        /// <summary>
        /// StType is cast to ProfileType, the four dimensions are copied in millimetres, and the
        /// flange angle and web slope are taken from Ang_flange and AngleWeb.
        /// </summary>
        static StiffenerProfile MakeProfileFromMStiffener(MStiffener mStiffener)
        {
            StiffenerProfile profile = new StiffenerProfile((ProfileType)mStiffener.Properties.StType);
            profile.Dimension.RussianCode = mStiffener.Properties.RussianCode;
            profile.Dimension.ProfileHeightInMillimeter = mStiffener.Properties.h;
            profile.Dimension.WebThicknessInMillimeter = mStiffener.Properties.tw;
            profile.Dimension.FlangeWidthInMillimeter = mStiffener.Properties.bf;
            profile.Dimension.FlangeThicknessInMillimeter = mStiffener.Properties.tf;

            profile.FlangeToWebAngleInDegrees = mStiffener.Ang_flange;

            profile.WebSlopeAngleInRadians = mStiffener.Properties.AngleWeb;

            return profile;
         }


        /// <summary>
        /// Copies the type and dimensions back to the model; the flange and web angles are not
        /// written back.
        /// </summary>
        static void UpdateMStiffenerFromProfile(StiffenerProfile profile, MStiffener mStiffener)
        {
            mStiffener.Properties.StType = (int)profile.ProfileType;
            mStiffener.Properties.RussianCode = profile.Dimension.RussianCode;
            mStiffener.Properties.h = profile.Dimension.ProfileHeightInMillimeter;
            mStiffener.Properties.tw = profile.Dimension.WebThicknessInMillimeter;
            mStiffener.Properties.bf = profile.Dimension.FlangeWidthInMillimeter;
            mStiffener.Properties.tf = profile.Dimension.FlangeThicknessInMillimeter;
        }

        protected override void OnDependenciesChanged()
        {
        }

        public Point Position { get; set; }

        [PropertyGridVisibleAttribute]
        public double Angle { get { return profile.WebSlopeAngleInDegrees; } }

        [PropertyGridVisibleAttribute]
        public double AngleFlange { get { return profile.FlangeToWebAngleInDegrees; } }

        /// <summary>
        /// Converts the degree value to radians: 90 gives π/2 ≈ 1.5708.
        /// </summary>
        public double AngleRad { get { return profile.WebSlopeAngleInDegrees / 180.0 * System.Math.PI; } }
        public double AngleFlangeRad { get { return profile.FlangeToWebAngleInDegrees / 180.0 * System.Math.PI; } }

        [PropertyGridVisibleAttribute]
        public double WebSpacing { get; set; }

        [PropertyGridVisibleAttribute]
        public double EffSpanBend { get; set; }


        [PropertyGridVisibleAttribute]
        public double Yield { get; set; }
        [PropertyGridVisibleAttribute]
        public double MaterialFactor { get; set; }

        [PropertyGridVisibleAttribute]
        public MEnumSegmentSide Side { get; set; }

        /// <summary>
        /// A hit is a point within 0.1 of a vertex, within h/1000 of the vertices' midpoint, or
        /// inside the polygon; with h 200 the midpoint test accepts points up to 0.2 away, even
        /// outside the outline.
        /// </summary>
        public override IFigure HitTest(Point point)
        {
            foreach (var p in vertexCoordinates)
            {
                if (PointExtensions.Distance(point, p) < 0.1)
                {
                    return this;
                }
            }

            if (PointExtensions.Distance(point, DynamicGeometry.Math.Midpoint(vertexCoordinates)) < mStiffener.Properties.h / 1000)
            {
                return this;
            }

            if (!DynamicGeometry.Math.IsPointInPolygon(vertexCoordinates, point))
            {
                return null;
            }

            return this;
        }
        public override void UpdateVisual()
        {
            if (Drawing == null)
                return;

            if (vertexCoordinates == null || vertexCoordinates.Length != symbolDef.Count)
                vertexCoordinates = new Point[symbolDef.Count];

            double radius = ((LineStyle)Style).StrokeWidth;

            // to logical
            ToLogical(radius);
            // Each offset is moved by Position in logical space and then converted to physical
            // coordinates: offset (0.1, -0.05) with Position (2.5, 1.2) gives the logical vertex
            // (2.6, 1.15).
            for (int i = 0; i < symbolDef.Count; i++)
            {
                Point p = symbolDef[i];
                // translate
                VertexCoordinates[i] = new Point(p.X + Position.X, p.Y + Position.Y);

                // to physical
                pointCache[i] = ToPhysical(VertexCoordinates[i]);
            }

            // Dependent figures are redrawn after the outline so they use the new vertices.
            foreach (IFigure dep in Dependents)
                dep.UpdateVisual();
        }


        public override void WriteXml(XmlWriter writer)
        {
            base.WriteXml(writer);
            // Invariant culture keeps '.' as the decimal separator in any locale; F2 rounds the
            // position to two decimals, so 2.456 is saved as 2.46 and read back as that.
            writer.WriteAttributeString("PosX", Position.X.ToString("F2", System.Globalization.CultureInfo.InvariantCulture));
            writer.WriteAttributeString("PosY", Position.Y.ToString("F2", System.Globalization.CultureInfo.InvariantCulture));
            // The angle is written in radians at full precision, but ReadXml does not read it
            // back, since Angle is derived from the profile.
            writer.WriteAttributeString("Angle", AngleRad.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        public override void ReadXml(XElement element)
        {
            base.ReadXml(element);
            var x = element.ReadDouble("PosX");
            var y = element.ReadDouble("PosY");
            Position = new Point(x, y);
        }

        [PropertyGridVisibleAttribute]
        [PropertyGridName("Show name")]
        public bool ShowName
        {
            get
            {
                if (Label == null)
                    return false;
                return Label.ShowName;
            }
            set
            {
                // An equal value returns early; otherwise the label is created if missing, set,
                // and removed again when hidden, so setting false leaves Label null.
                if (ShowName == value)
                    return;
                AddLabelIfNecessary();
                Label.ShowName = value;
                RemoveLabelIfNecessary();
            }
        }

        void RemoveLabelIfNecessary()
        {
            if (Label != null && !Label.ShowName)
            {
                Drawing.Figures.Remove(Label);
                Label = null;
            }
        }

        /// <summary>
        /// Creates the label only when there is none and the figure belongs to a drawing; the label
        /// depends on this figure and shows mStiffener.Name.
        /// </summary>
        void AddLabelIfNecessary()
        {
            if (Label == null && Drawing != null)
            {
                Label = new GrLabel();
                Label.Drawing = drawing;
                Label.Text = mStiffener.Name;
                Label.Dependencies.Add(this);
                this.Drawing.Figures.Add(Label);
            }
        }

        [PropertyGridVisibleAttribute]
        [PropertyGridName("Orientation")]
        [PropertyGridCustomValueProvider(typeof(StiffenerOrientationPropertyValueProvider))]
        public StiffenerOrientationType OrientationDisplay
        {
            get => StiffenerOrientationHelper.FromMStiffener(mStiffener);
            set
            {
                _orientation = value;
                // The model is updated first because the profile is rebuilt from it; any profile
                // given to the constructor is replaced here.
                StiffenerOrientationHelper.ToMStiffener(mStiffener, _orientation);

                profile = MakeProfileFromMStiffener(mStiffener);
                MakeGeometryPoints(profile);

                UpdateVisual();
            }
        }

    }
}
