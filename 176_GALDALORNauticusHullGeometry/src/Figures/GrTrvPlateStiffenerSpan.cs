/*
 * Draws one span of a transverse plate stiffener as its own 2D figure, so that a stiffener split
 * into spans can be shown, hovered and referenced span by span. Construction stores the span and
 * its index, snapshots panel and stiffener properties, and builds the web and flange but no label.
 * Update rebuilds the shape and removes any label. The tooltip adds spacing and span lengths for
 * the span, read from the rule span calculator. Hover and assigned styles share stored restore
 * values, and the figure counts as visible and selected only while the static ShowSpans flag is
 * on.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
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
    public sealed class GrTrvPlateStiffenerSpan : TrvPlateStiffenerElement, IStiffenerLabelDisplay, IResultDisplay, IColorCodeDisplay
    {
        public StiffenerSpan StiffenerSpan { get; }
        /// <summary>
        /// Index shown in the tooltip header. ToString instead looks the span up in the stiffener's
        /// span list.
        /// </summary>
        private readonly int _index;

        // Restore values
        private Color _restoreHoverColor;
        /// <summary>
        /// Color and absolute stroke width last set by AssignStyle, restored when hover ends.
        /// </summary>
        private double _restoreHoverStrokeWidth;

        protected override string StyleName => "TrvPlateStiffenerSpanStyle";

        public GrTrvPlateStiffenerSpan(Drawing draw, TrvPlateStiffener2DIntersect trvPlateStiffener, StiffenerSpan stiffenerSpan, int index, Projection2D projection2D)
        {
            TrvPlateStiffener = trvPlateStiffener;
            // Snapshots compared later by IsGraphicsModelOutOfDate.
            _panelProperties = new PanelModelProperties(trvPlateStiffener.Stiffener.GetAncestor<Panel>());
            _stiffenerProperties = new StiffenerModelProperties(trvPlateStiffener.Stiffener);

            drawing = draw;
            ZIndex = (int)EnumZIndex.TrvPlateStiffenerElement;
            StiffenerSpan = stiffenerSpan;
            _index = index;

            // Default
            _restoreHoverColor = DefaultColor;
            _restoreHoverStrokeWidth = DefaultStrokeWidth;
            _projection2D = projection2D;

            // Only the shape is built here; unlike the whole-stiffener figure, no label is
            // prepared.
            PrepareShape();
        }

        public override string ToString()
        {
            // The detailed text needs both the span and the full parent chain to the panel name;
            // otherwise a fixed generic text is returned.
            if (StiffenerSpan != null)
                if (TrvPlateStiffener?.Stiffener?.ParentGroup?.ParentPanel?.Name != null)
                {
                    var i = TrvPlateStiffener.Stiffener.Spans.IndexOf(StiffenerSpan);
                    return $"Span {i} of {TrvPlateStiffener.Stiffener.Name}/{TrvPlateStiffener.Stiffener.IdNo} - {TrvPlateStiffener.Stiffener.ParentGroup.ParentPanel.Name}";
                }

            return "Span of TrvStiffener";
        }

        /// <summary>
        /// With more than one span, the span's own ends are projected. A single span uses the ends
        /// of the whole path, so it covers the full stiffener.
        /// </summary>
        public override Point StartPoint => TrvBulkHelper.ConvertTo2D((Point3DS)(TrvPlateStiffener.Stiffener.Spans.Count > 1 ? StiffenerSpan.StartPoint : TrvPlateStiffener.Stiffener.Path.StartPoint), TrvPlateStiffener.Projection2D);
        public override Point EndPoint => TrvBulkHelper.ConvertTo2D((Point3DS)(TrvPlateStiffener.Stiffener.Spans.Count > 1 ? StiffenerSpan.EndPoint : TrvPlateStiffener.Stiffener.Path.EndPoint), TrvPlateStiffener.Projection2D);

        internal string GetTooltip()
        {
            var stiffener = TrvPlateStiffener.Stiffener;

            if (stiffener != null)
            {
                var tooltip = $"Span {_index} of" + " " + stiffener.Name;
                // With a debugger attached, the header shows the span Id and the stiffener IdNo
                // instead of the stiffener name.
                if (Debugger.IsAttached)
                {
                    tooltip = $"Span {_index} ({StiffenerSpan.Id}) of" + " " + "Id: " + stiffener.IdNo;
                }

                var parentPart = stiffener.ParentPart; 
                // For parts in the global model, spacing is calculated for this span alone before
                // the rule values are read.
                if (parentPart != null && parentPart.IsGlobalModel)
                {
                    StiffenerSpansCreator.CalculateSpacing(new List<StiffenerSpan>() { StiffenerSpan });
                }

                // Rule values are appended only when the span's chord is longer than the snap
                // tolerance; shorter spans show just the header.
                if (StiffenerSpan.GetChordLength() > Tolerance.Snap)
                {
                    StiffenerRuleSpanCalculator.GetValues(StiffenerSpan, out var spacing, out var spacingUpper, out var spacingLower, 
                        out _, out var span, out var bendingSpan, out var shearSpan, out _, out _, out var isTwoSided);

                    // Two-sided spans list upper and lower spacing separately. All values use one
                    // decimal place, so 812.34 is shown as 812.3 mm.
                    if (isTwoSided)
                    {
                        tooltip += "\nSpacing upper: " + spacingUpper.ToString("F1") + " mm";
                        tooltip += "\nSpacing lower: " + spacingLower.ToString("F1") + " mm";
                    }
                    else
                    {
                        tooltip += "\nSpacing: " + spacing.ToString("F1") + " mm";
                    }

                    tooltip += "\nSpan: " + span.ToString("F1") + " mm";
                    tooltip += "\nBending Span: " + bendingSpan.ToString("F1") + " mm";
                    tooltip += "\nShear Span: " + shearSpan.ToString("F1") + " mm";
                }

                return tooltip;
            }

            return null;
        }

        protected override BoundingBox GetBoundingBox()
        {
            // The box is built from the span's two end points only, even when the stiffener has a
            // single span.
            return new BoundingBox(new List<OBBEBEX.One.Geometry.Point3D> { StiffenerSpan.StartPoint, StiffenerSpan.EndPoint });
        }

        public void RestoreDefaultLabelContent()
        {
            // The null check matters because span figures normally have no label. The second
            // argument is true when the text differs from the stiffener's id.
            _label?.SetStiffenerLabel(DefaultLabelContent, !GrStiffenerLabelHelper.LabelContentEqualToId(DefaultLabelContent, TrvPlateStiffener.Stiffener), true);
        }

        public void SetLabelContent(string content)
        {
            _label?.SetStiffenerLabel(content, !GrStiffenerLabelHelper.LabelContentEqualToId(content, TrvPlateStiffener.Stiffener), true);
        }

        public void UpdateLabelVisibility(LabelVisisbilityMode labelVisisbilityMode)
        {
            // Without a label there is nothing to update.
            if (_label == null)
            {
                return;
            }
            GrStiffenerLabelHelper.UpdateStiffenerLabel(this, TrvPlateStiffener.Stiffener, _label, labelVisisbilityMode);

            if (_label.Text == DefaultLabelContent)
            {
                // Default content is rotated only in Spans mode; custom content keeps its current
                // rotation.
                _label.DoRotateText = labelVisisbilityMode == LabelVisisbilityMode.Spans;
            }

            if (_label.Visible)
            {
                _label.RecalculateAndUpdateVisual();
            }
        }

        #region IHoverDisplay
        public string ToolTipInfo { get; set; }

        public void AssignHoverStyle(bool isMouseOver)
        {
            var color = isMouseOver ? Colors.Magenta : _restoreHoverColor;
            // Only the color changes on hover; the last assigned absolute width is kept.
            var incrementStrokeWidth = _restoreHoverStrokeWidth;

            LineStyle style = GetStyle(color, incrementStrokeWidth);
            ApplyStyle(style);
        }

        public void AssignStyle(Color elementColor, double? incrementStrokeWidth = null)
        {
            // The increment is added to the default width, not to the current one. With a default
            // of 2, two calls with an increment of 1 both yield 3.
            double customStrokeWidth = DefaultStrokeWidth;
            if (incrementStrokeWidth.HasValue)
            {
                customStrokeWidth += incrementStrokeWidth.Value;
            }

            _restoreHoverColor = elementColor;
            // Kept so that AssignHoverStyle can return to this style after hover.
            _restoreHoverStrokeWidth = customStrokeWidth;

            LineStyle style = GetStyle(elementColor, customStrokeWidth);
            ApplyStyle(style);
        }

        public Color GetElementColor()
        {
            // Returns the first child's line color, or green when there are no children or the
            // style is not a LineStyle.
            var firstOrDefault = Children?.Count > 0 ? Children.First() : null;
            return firstOrDefault?.Style is LineStyle lineStyle ? lineStyle.Color : Colors.Green;
        }

        /// <summary>
        /// Gives the parent panel name followed by a newline, or an empty string when the name is
        /// missing or empty.
        /// </summary>
        public string GetElementInfo() => TrvPlateStiffener.Stiffener?.ParentGroup?.ParentPanel?.Name is { } parentName && parentName != string.Empty ? $"{parentName}\n" : string.Empty;
        #endregion
        #region IReferencable
        public Guid GetReference()
        {
            // Returns the span's own Id, so each span of the same stiffener is referenced
            // separately.
            return this.StiffenerSpan.Id;
        }
        #endregion

        public bool IsGraphicsModelOutOfDate()
        {
            // Fresh snapshots are compared with those taken at construction or at the last Update.
            if (!_panelProperties.Equals(new PanelModelProperties(TrvPlateStiffener.Stiffener.GetAncestor<Panel>())))
                return true;
            if (!_stiffenerProperties.Equals(new StiffenerModelProperties(TrvPlateStiffener.Stiffener)))
                return true;
            // _label may be null. Span elements never prepare a label themselves.
            if (_label != null && _label.Visible && !string.IsNullOrEmpty(_label.Text) && DefaultLabelContent != _label.Text)
                return true;

            return false;
        }

        public void Update(TrvPlateStiffener2DIntersect trvPlateStiffener2DIntersection)
        {
            if (trvPlateStiffener2DIntersection != null)
                TrvPlateStiffener = trvPlateStiffener2DIntersection;

            this._panelProperties = new PanelModelProperties(trvPlateStiffener2DIntersection?.Stiffener?.GetAncestor<Panel>());
            this._stiffenerProperties = new StiffenerModelProperties(trvPlateStiffener2DIntersection?.Stiffener);

            // A null intersection or a stiffener that is not Valid hides the figure and keeps the
            // old children.
            if (trvPlateStiffener2DIntersection == null || trvPlateStiffener2DIntersection.Stiffener?.Validity != EnumValidation.Valid)
            {
                if (this.Visible)
                    this.Visible = false;
                return;
            }

            // Selection is read before the children are cleared.
            var selected = this.Selected || Children.Any(c => c.Selected);

            // The figure is removed from the drawing, rebuilt and added back. RemoveLabel is not
            // followed by PrepareLabel, so the span has no label after an update.
            Actions.RemoveMany(base.Drawing, new List<IFigure> { this });
            Children.Clear();

            PrepareShape();
            RemoveLabel();

            Actions.AddMany(drawing, new List<IFigure> { this });
            foreach (var child in Children)
            {
                // New children take the current visibility and the captured selection.
                child.Visible = Visible;
                child.Selected = selected;
            }
        }

        public double DistanceTo(Point point)
        {
            // Returns the smallest distance from the point to any polyline child, measured to each
            // line's nearest point.
            return Children.OfType<Polyline>().Min(l =>
            {
                double n1 = l.GetNearestParameterFromPoint(point);
                return DynamicGeometry.Math.Abs(l.GetPointFromParameter(n1).Distance(point));
            });
        }

        #region IFigure
        public override bool Visible
        {
            // Visible only while ShowSpans is on, the reverse of the whole-stiffener figure. The
            // setter updates every child whatever the flag is.
            get => base.Visible && TrvPlateStiffener2DIntersect.ShowSpans;
            set
            {
                base.Visible = value;
                foreach (var child in Children)
                    child.Visible = value;
            }
        }

        public override bool Selected
        {
            // Selection follows the same flag, so a span cannot report itself selected while spans
            // are hidden.
            get => base.Selected && TrvPlateStiffener2DIntersect.ShowSpans;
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
            // Uses size factor 1.5E-2 and web constant 30, where the whole-stiffener figure uses
            // ArrowSizeFactor and 60.
            var y = GetHullBreadthPercentage(1.5E-2);
            PrepareWeb(y, 30, TrvPlateStiffener.Stiffener.BucklingStiffenerValue);
            PrepareFlange();
        }
        #endregion
    }
}
