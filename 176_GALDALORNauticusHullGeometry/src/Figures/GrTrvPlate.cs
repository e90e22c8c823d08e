/*
 * Draws one plate's intersection with a 2D projection as a figure with face shapes, a label and
 * tooltips, and rebuilds it when the model changes. The constructor takes snapshots of the plate's
 * and its parent panel's properties, then builds the shapes and the label.
 * IsGraphicsModelOutOfDate compares fresh snapshots with the stored ones to tell whether Update is
 * needed. Update replaces the snapshots and hides the figure when the new plate is not valid.
 * Otherwise it takes the figure out of the drawing, rebuilds its children and label, adds it back
 * and restores visibility and selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using DynamicGeometry;
using GALDALOR.Nauticus.HullGeometry.Figures.Helpers;
using GALDALOR.Nauticus.HullGeometry.Figures.Interfaces;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public sealed class GrTrvPlate: TrvElement, IReferencable<Guid>, IPlateLabelDisplay, ILabelDisplay
    {
        /// <summary>
        /// An empty backing value is refilled from the Length mode on the next read, so setting it
        /// to empty makes it recompute.
        /// </summary>
        public override string DefaultLabelContent
        {
            get
            {
                if (_defaultLabelContent == string.Empty)
                {
                    _defaultLabelContent = GrPlateLabelHelper.GetDefaultLabelContent(LabelVisisbilityMode.Length, TrvPlate.Plate);
                }
                return _defaultLabelContent;
            }
            set
            {
                _defaultLabelContent = value;
            }
        }
        
        protected override string StyleName
        {
            get
            {
                return "TrvPlateStyle";
            }
        }

        public TrvPlate2DIntersect TrvPlate { get; private set; }

        private readonly Color DefaultColor = Colors.LightBlue;

        private PlateModelProperties _plateProperties;
        private PanelModelProperties _panelProperties;

        private string _defaultLabelContent = string.Empty;

        public GrTrvPlate(DynamicGeometry.Drawing draw,
            TrvPlate2DIntersect trvPlate, 
            Projection2D projection2D)
        {
            TrvPlate = trvPlate;
            Projection2D = projection2D;
            _plateProperties = new PlateModelProperties(TrvPlate.Plate);
            _panelProperties = new PanelModelProperties(TrvPlate.Plate.GetAncestor<Panel>(false));

            drawing = draw;
            ZIndex = 52;
            _restoreHoverColor = DefaultColor;
            PrepareShape();
            PrepareLabel();
        }
        /// <summary>
        /// Compares each child polygon's WPF shape by reference with the given polygon and returns
        /// true on the first match. A null argument never matches, because a null shape is skipped.
        /// </summary>
        public bool IsPolygonEqualTo(System.Windows.Shapes.Polygon polygonUndermouse)
        {
            foreach (IFigure f in Children)
            {
                if (f is DynamicGeometry.Polygon p)
                {
                    System.Windows.Shapes.Polygon shape = p.Shape;
                    if (shape != null && shape == polygonUndermouse)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        
        public override string ToString()
        {
            // Gives "Plate - Panel" only when both names are present, otherwise "TrvPlate".
            if (TrvPlate?.Plate?.Name != null)
            {
                if (TrvPlate.ParentPanel?.Name != null)
                {
                    return TrvPlate.Plate.Name + " - " + TrvPlate.ParentPanel.Name;
                }
            }
            return "TrvPlate";
        }

        /// <summary>
        /// Returns null when the plate is missing, otherwise name, thickness, material and a
        /// bounding rectangle.
        /// </summary>
        public string GetTooltip()
        {
            Plate plate = TrvPlate.Plate;
            if (plate != null)
            {
                double thickness = plate.T.ValueInMillimeter;
                string material = ShipData.Plugin.Model.Materials.MaterialSelectionList.FirstOrDefault(
                    m => m.Key == plate.MaterialId).Value;
                string tooltip =  $"Thickness: {thickness:0.0}" 
                         + "\nMaterial: " + material;
                tooltip = plate.Name + "\n" + tooltip;
                var bb = plate.GetBoundingBox();
                // The 3D bounding-box extent is projected as a vector and its absolute components
                // are converted to millimetres, so a projected extent of (0.6, -1.2) shows "600.0
                // x 1200.0".
                var dim = (bb.MaxPoint - bb.MinPoint);
                var bbDims = TrvBulkHelper.ConvertTo2D(new GALDALOR.Commons.SurfaceGeometry.Point3DS(dim.X, dim.Y, dim.Z), Projection2D);
                var bbWidth_mm = System.Math.Abs(bbDims.X) * 1000.0;
                var bbHeight_mm = System.Math.Abs(bbDims.Y) * 1000.0;

                tooltip += $"\nBounding rectangle: {bbWidth_mm:0.0} x {bbHeight_mm:0.0}";
                return tooltip;
            }
            return null;
        }
        
        private void PrepareShape()
        {
            TrvShapeStyle style = GetStyle(DefaultColor);
            PrepareShapeForFaces(TrvPlate.Plate.Faces, 
                Projection2D, style, drawing, Children);
        }
        private void PrepareLabel()
        {
            _center = GetCentrePoint();
            PrepareLabelForText(DefaultLabelContent);
            // The label is added to the drawing directly, in addition to being prepared.
            Drawing.Figures.Add(_label);
        }
        private Point GetCentrePoint()
        {
            return TrvBulkHelper.ConvertTo2D(TrvPlate.Plate.GetBoundingBox().GetCentre(), Projection2D);
        }
        /// <summary>
        /// Passes this figure as the IPlateLabelDisplay, so the helper reads and updates
        /// DefaultLabelContent.
        /// </summary>
        protected override void UpdateLabelVisibilityMode(LabelVisisbilityMode labelVisisbilityMode)
        {
            this.UpdatePlateLabel(TrvPlate.Plate, _label, labelVisisbilityMode);
        }
        /// <summary>
        /// The panel name and the cross-section name each end with a newline when present.
        /// </summary>
        public override string GetDefaultTooltip()
        {
            string defaultTooltip = TrvPlate.Plate?.ParentGroup?.ParentPanel?.Name ?? String.Empty;
            if (defaultTooltip != String.Empty) defaultTooltip += "\n";
            if (TrvPlate?.Plate != null) defaultTooltip += TrvPlate.Plate.GetCrossSectionNameIfApplicable() + "\n";
            return defaultTooltip;
        }

        public Guid GetReference()
        {
            return TrvPlate.Plate.Id;
        }
        /// <summary>
        /// True when either stored snapshot differs from one built from the current TrvPlate.Plate,
        /// according to the Equals of those property types.
        /// </summary>
        public bool IsGraphicsModelOutOfDate(TrvPlate2DIntersect plateIntersect)
        {
            return !_plateProperties.Equals(new PlateModelProperties(TrvPlate.Plate))
                || !_panelProperties.Equals(new PanelModelProperties(TrvPlate.Plate.GetAncestor<Panel>(false)));
        }

        public void Update(TrvPlate2DIntersect trvPlate2DIntersect)
        {
            // Snapshots are replaced before the validity check, even for a null argument. A null
            // argument keeps the current TrvPlate.
            _plateProperties = new PlateModelProperties(trvPlate2DIntersect?.Plate);
            _panelProperties = new PanelModelProperties(trvPlate2DIntersect?.Plate?.GetAncestor<Panel>(false));
            if (trvPlate2DIntersect != null)
            {
                TrvPlate = trvPlate2DIntersect;
            }

            // The negated comparison also catches a null argument and a null plate. In each such
            // case the figure is hidden and no rebuild happens.
            if (!(trvPlate2DIntersect?.Plate?.Validity == GALDALOR.Commons.Plugin.Interfaces.EnumValidation.Valid))
            {
                if (Visible)
                {
                    Visible = false;
                }
                return;    
            }
            
            // Selection is read before the children are cleared, because the rebuilt children
            // start without it.
            var isSelected = Selected || Children.Any(c => c.Selected);
            
            // The figure leaves the drawing and its children and label are dropped before
            // rebuilding, so no old shapes are left behind.
            Actions.RemoveMany(Drawing, new List<IFigure>() { this });
            Children.Clear();
            DeleteLabel();

            PrepareShape();
            PrepareLabel();
            
            Actions.AddMany(drawing, new List<IFigure>() { this });

            // Every new child takes the figure's current visibility and the selection captured
            // earlier.
            foreach (IFigure c in Children)
            {
                c.Visible = Visible;
                c.Selected = isSelected;
            }
        }
    }
}
