/*
 * Draws a transverse plate stiffener as one 2D figure projected from its 3D path, with web, flange
 * and label children, and keeps that figure in step with the model. The constructor snapshots
 * panel and stiffener properties and then builds the shape and label. IsGraphicsModelOutOfDate
 * compares those snapshots with fresh ones. Update rebuilds the children, taking the figure out of
 * the drawing and adding it back. Hover and assigned styles share a stored restore color and
 * stroke width, so leaving hover returns to the last assigned style. The figure counts as visible
 * and selected only while the static ShowSpans flag is off, the reverse of the per-span figure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using GALDALOR.Nauticus.Hull.CommonModels.Utils;
using GALDALOR.Nauticus.HullGeometry.Figures.Helpers;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using DynamicGeometry;
using Brushes = System.Windows.Media.Brushes;
using GALDALOR.Nauticus.HullGeometry.Figures.Interfaces;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public sealed class GrTrvPlateStiffener : TrvPlateStiffenerElement, IModel2D, IStiffenerLabelDisplay, IResultDisplay, IColorCodeDisplay
    {
        /// <summary>
        /// Fraction handed to GetHullBreadthPercentage in PrepareShape. It is a public static
        /// field, so changing it affects every figure built afterwards.
        /// </summary>
        public static double ArrowSizeFactor = 5.0E-3;

        // Restore values
        private Color _restoreHoverColor;
        /// <summary>
        /// Color and absolute stroke width last set by AssignStyle. AssignHoverStyle falls back to
        /// them when the mouse leaves.
        /// </summary>
        private double _restoreHoverStrokeWidth;

        protected override string StyleName => "TrvPlateStiffenerStyle";

        public GrTrvPlateStiffener(Drawing draw, TrvPlateStiffener2DIntersect trvPlateStiffener, Projection2D projection2D)
        {
            TrvPlateStiffener = trvPlateStiffener;
            // Snapshots compared later in IsGraphicsModelOutOfDate to detect changes to the panel
            // or the stiffener.
            _panelProperties = new PanelModelProperties(trvPlateStiffener.Stiffener.GetAncestor<Panel>());
            _stiffenerProperties = new StiffenerModelProperties(trvPlateStiffener.Stiffener);

            drawing = draw;
            ZIndex = (int)EnumZIndex.TrvPlateStiffenerElement;
            _projection2D = projection2D;

            // Default
            _restoreHoverColor = DefaultColor;
            // The restore values must hold defaults before any hover event, because
            // AssignHoverStyle reads them even when AssignStyle was never called.
            _restoreHoverStrokeWidth = DefaultStrokeWidth;

            // The shape is built before the label, the same order Update uses.
            PrepareShape();
            PrepareLabel();
        }

        public override string ToString()
        {
            // The detailed text needs the whole chain from the intersection to the parent panel
            // name to be non-null; otherwise the base text is returned.
            if (TrvPlateStiffener?.Stiffener?.ParentGroup?.ParentPanel?.Name != null)
                return TrvPlateStiffener.Stiffener.Name + "/" + TrvPlateStiffener.Stiffener.IdNo + " - " + TrvPlateStiffener.Stiffener.ParentGroup.ParentPanel.Name;
            return base.ToString();
        }

        public override Point StartPoint => TrvBulkHelper.ConvertTo2D((Point3DS)TrvPlateStiffener.Stiffener.Path.StartPoint, TrvPlateStiffener.Projection2D);
        public override Point EndPoint => TrvBulkHelper.ConvertTo2D((Point3DS)TrvPlateStiffener.Stiffener.Path.EndPoint, TrvPlateStiffener.Projection2D);

        protected override List<Point> GetPoints()
        {
            var curvePoints = TrvPlateStiffener.Stiffener.Path.GetCurve().CurvePoints;
            // A missing curve or one with a single point cannot form a polyline, so the base point
            // list is used. Otherwise every curve point is projected into the 2D view.
            if (curvePoints == null || curvePoints.Count < 2)
                return base.GetPoints();
            return curvePoints.Select(cp => TrvBulkHelper.ConvertTo2D((Point3DS)cp.Point3D, TrvPlateStiffener.Projection2D)).ToList();
        }

        internal string GetTooltip()
        {
            var stiffener = TrvPlateStiffener.Stiffener;

            if (stiffener != null)
            {
                // The profile name comes from the first profile property entry only. The material
                // is looked up by the stiffener's MaterialId.
                var profile = stiffener.ProfilePropertyEntries[0].Properties.ProfileName;
                var material = Materials.MaterialSelectionList.FirstOrDefault(m => m.Key == stiffener.MaterialId).Value;

                return "ID: " + stiffener.IdNo + "\n" +
                    GetName() + "\n" +
                    "Profile: " + profile + "\n" +
                    "Material: " + material + TooltipCreationHelper.GetLengthTooltip(TrvPlateStiffener.Stiffener) + TooltipCreationHelper.GetStartAndEndNodeTooltip(TrvPlateStiffener.Stiffener, TrvPlateStiffener.Projection2D);
            }

            return null;
        }

        protected override BoundingBox GetBoundingBox()
        {
            return TrvPlateStiffener.Stiffener.GetBoundingBox() as BoundingBox;
        }

        public void RestoreDefaultLabelContent()
        {
            // The second argument is true when the text differs from the stiffener's id, as judged
            // by GrStiffenerLabelHelper.
            _label?.SetStiffenerLabel(DefaultLabelContent, !GrStiffenerLabelHelper.LabelContentEqualToId(DefaultLabelContent, TrvPlateStiffener.Stiffener), true);
        }

        public void SetLabelContent(string content)
        {
            _label?.SetStiffenerLabel(content, !GrStiffenerLabelHelper.LabelContentEqualToId(content, TrvPlateStiffener.Stiffener), true);
        }

        public 
            
            void UpdateLabelVisibility(LabelVisisbilityMode labelVisisbilityMode)
        {
            if (_label == null)
            {
                return;
            }
            GrStiffenerLabelHelper.UpdateStiffenerLabel(this, TrvPlateStiffener.Stiffener, _label, labelVisisbilityMode);

            // Rotation is set only for the default content: it is on in Spans mode and off
            // otherwise. Custom content keeps its current setting.
            if (_label.Text == DefaultLabelContent)
            {
                _label.DoRotateText = labelVisisbilityMode == LabelVisisbilityMode.Spans;
            }

            if (_label.Visible)
            {
                // Layout is recomputed only for visible labels.
                _label.RecalculateAndUpdateVisual();
            }
        }

        #region IHoverDisplay
        public string ToolTipInfo { get; set; }

        public void AssignHoverStyle(bool isMouseOver)
        {
            // The stored width is passed unchanged, so hovering switches only the color to magenta
            // and keeps the last assigned width.
            var color = isMouseOver ? Colors.Magenta : _restoreHoverColor;
            var incrementStrokeWidth = _restoreHoverStrokeWidth;

            LineStyle style = GetStyle(color, incrementStrokeWidth);
            ApplyStyle(style);
        }

        public void AssignStyle(Color elementColor, double? incrementStrokeWidth = null)
        {
            // The increment is added to the default width, not to the current one. With a default
            // of 2 and an increment of 1 the width becomes 3, and a second call with 1 still gives
            // 3.
            double customStrokeWidth = DefaultStrokeWidth;
            if (incrementStrokeWidth.HasValue)
            {
                customStrokeWidth += incrementStrokeWidth.Value;
            }

            // Stored so that AssignHoverStyle can restore this style when hover ends.
            _restoreHoverColor = elementColor;
            _restoreHoverStrokeWidth = customStrokeWidth;

            LineStyle style = GetStyle(elementColor, customStrokeWidth);
            ApplyStyle(style);
        }

        public Color GetElementColor()
        {
            // The color is read from the first child's LineStyle. Green is returned when there are
            // no children or the style is of another type.
            var firstOrDefault = Children?.Count > 0 ? Children?.First() : null;
            return firstOrDefault?.Style is LineStyle lineStyle ? lineStyle.Color : Colors.Green;
        }

        public string GetElementInfo() => TrvPlateStiffener.Stiffener?.ParentGroup?.ParentPanel?.Name is { } parentName && parentName != string.Empty ? $"{parentName}\n" : string.Empty;
        #endregion
        #region IReferencable
        public Guid GetReference()
        {
            return this.TrvPlateStiffener.Stiffener.Id;
        }
        #endregion
        public bool IsGraphicsModelOutOfDate()
        {
            // Each check builds a fresh snapshot and compares it with the one taken at
            // construction or at the last Update. A visible label showing non-default text also
            // counts as out of date.
            if (!_panelProperties.Equals(new PanelModelProperties(TrvPlateStiffener.Stiffener.GetAncestor<Panel>())))
                return true;
            if (!_stiffenerProperties.Equals(new StiffenerModelProperties(TrvPlateStiffener.Stiffener)))
                return true;
            if (_label.Visible && !string.IsNullOrEmpty(_label.Text) && DefaultLabelContent != _label.Text)
                return true;

            return false;
        }

        public void Update(TrvPlateStiffener2DIntersect trvPlateStiffener2DIntersection)
        {
            if (trvPlateStiffener2DIntersection != null)
                TrvPlateStiffener = trvPlateStiffener2DIntersection;

            this._panelProperties = new PanelModelProperties(trvPlateStiffener2DIntersection?.Stiffener?.GetAncestor<Panel>());
            this._stiffenerProperties = new StiffenerModelProperties(trvPlateStiffener2DIntersection?.Stiffener);

            // A null intersection or a stiffener that is not Valid hides the figure and skips the
            // rebuild, so the old children stay in place.
            if (trvPlateStiffener2DIntersection == null || trvPlateStiffener2DIntersection.Stiffener?.Validity != EnumValidation.Valid)
            {
                if (this.Visible)
                    this.Visible = false;
                return;
            }

            // Selection is captured before the children are cleared, because the selected state of
            // a child would otherwise be lost.
            var selected = this.Selected || Children.Any(c => c.Selected);

            // The figure is taken out of the drawing, its children are rebuilt, and it is added
            // back once the new children exist.
            Actions.RemoveMany(base.Drawing, new List<IFigure> { this });
            Children.Clear();

            PrepareShape();
            RemoveLabel();
            PrepareLabel();

            Actions.AddMany(drawing, new List<IFigure> { this });
            // New children take the figure's current visibility and the captured selection.
            foreach (var child in Children)
            {
                child.Visible = Visible;
                child.Selected = selected;
            }
        }

        public double DistanceTo(Point point)
        {
            // The distance is the smallest over all polyline children. Each line is measured to
            // its nearest point, found through that point's parameter on the line.
            return Children.OfType<Polyline>().Min(l => 
            { 
                double n1 = l.GetNearestParameterFromPoint(point); 
                return DynamicGeometry.Math.Abs(l.GetPointFromParameter(n1).Distance(point));
            });
        }

        public Vector GetDirection(Point point)
        {
            // The point argument is ignored; the direction is the straight chord from start to
            // end.
            return EndPoint - StartPoint;
        }
        #region IFigure

        public override bool Visible
        {
            // While ShowSpans is set this figure reports itself hidden, leaving the span figures
            // to be shown. The setter still stores the value and passes it to every child.
            get => base.Visible && !TrvPlateStiffener2DIntersect.ShowSpans;
            set
            {
                base.Visible = value;
                foreach (var child in Children)
                    child.Visible = value;
            }
        }

        public override bool Selected
        {
            get => base.Selected && !TrvPlateStiffener2DIntersect.ShowSpans;
            set
            {
                base.Selected = value;
                foreach (var child in Children)
                    child.Selected = value;
            }
        }
        #endregion

        #region PrepareSimple - very simplified drawing function
        private void PrepareShape()
        {
            // A stiffener whose length is below the snap tolerance gets no web or flange children.
            if ((EndPoint - StartPoint).LengthSquared < Tolerance.SnapSquared)
                return;

            // The web uses this breadth-based size, the constant 60 and the stiffener's buckling
            // value; the span figure passes 1.5E-2 and 30 instead.
            var y = GetHullBreadthPercentage(ArrowSizeFactor);
            PrepareWeb(y, 60, TrvPlateStiffener.Stiffener.BucklingStiffenerValue);
            PrepareFlange();
        }
        #endregion
    }
}
