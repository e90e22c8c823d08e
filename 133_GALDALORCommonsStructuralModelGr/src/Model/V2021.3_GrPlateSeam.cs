/*
 * Draws one plate seam as brown line models along its curve and supplies its tooltip, hover style,
 * view filtering and related seams. Generate clears the old graphics, snapshots the seam's
 * properties, sets the tags and view-case colours, and then CreatePlateSeamGraphics adds one line
 * model per line geometry of the seam curve. The snapshot lets IsInSyncWithPlateSeamModel report
 * whether the seam changed after the last Generate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Graphics;
using GALDALOR.Commons.SurfaceGeometry.Graphics.Model;
using GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Commons.StructuralModel.Graphics.Model
{
    public class GrPlateSeam : Primitive3D, IColorCodeToApply, IReferencable<Guid>
    {
        private PlateSeamModelProperties plateSeamProperties;
        /// <summary>
        /// The colour is shared by the line models and every shown view case, and the thickness is
        /// also used by the hover style.
        /// </summary>
        private readonly Color _color = Colors.Brown;
        private const int _lineThickness = 3;

        public PlateSeam PlateSeam { get; }

        public GrPlateSeam(IDataFlowTarget target, IGraphicsFactory factory, PlateSeam plateSeam, string id) : base(target, "GrPlateSeam_" + id, factory)
        {
            PlateSeam = plateSeam;
            // Properties are captured at construction and refreshed by each Generate, so the sync
            // check compares against the seam as it was at the last Generate.
            plateSeamProperties = new PlateSeamModelProperties(plateSeam);
        }

        public bool IsInSyncWithPlateSeamModel()
        {
            // A null snapshot gives false instead of an exception.
            return plateSeamProperties?.Equals(new PlateSeamModelProperties(PlateSeam)) ?? false;
        }

        public override void Generate(ICollection<IViewCase> viewCases)
        {
            Clear();
            plateSeamProperties = new PlateSeamModelProperties(PlateSeam);
            // A seam without a path gets no graphics and no tags, but the snapshot above has
            // already been refreshed for the current seam.
            if (PlateSeam.Path == null)
            {
                return;
            }

            PlateSeam.TagForGraphicModel = new List<object> { PlateSeam };
            // Tag must be set before CreatePlateSeamGraphics runs, because that method passes it
            // to every line model it creates.
            Tag = PlateSeam;
            CreateViewCaseValues(viewCases, _factory);
            var viewCase = ViewCaseHelper.GetDefaultViewCase(viewCases, "Scantlings");

            CreatePlateSeamGraphics(viewCases);
        }

        /// <summary>
        /// Slots follow enumeration order. The category check comes first, so a case named
        /// Compartments hides the seam only when it is outside the Scantlings category; every other
        /// case shows the seam in _color with no materials.
        /// </summary>
        protected override void CreateViewCaseValues(ICollection<IViewCase> viewCases, IGraphicsFactory factory)
        {
            ResizeViewCaseValues(viewCases.Count);

            var i = 0;
            foreach (var viewCase in viewCases)
            {
                if (viewCase.Category == "Scantlings")
                {
                    SetViewCaseValue(i, null, null, _color);
                }
                else if(viewCase.Name == "Compartments")
                {
                    SetViewCaseVisible(i, false);
                }
                else
                {
                    SetViewCaseValue(i, null, null, _color);
                }

                i++;
            }
        }

        public System.Collections.Generic.IEnumerable<OBBEBEX.One.Graphics.Model> CreatePlateSeamGraphics(ICollection<IViewCase> viewCases)
        {
            var result = new List<OBBEBEX.One.Graphics.Model>();

            // Invalid seams and seams without a curve give an empty list and add nothing.
            if (PlateSeam.Validity == EnumValidation.Valid)
            {
                var curve = PlateSeam.GetCurve();
                if (curve != null)
                {
                    foreach (var lineGeometry in GeometryHelper.CreateCurveLineGeometries(_factory, curve))
                    {
                        result.Add(GeometryHelper.CreateLineModel(_factory, lineGeometry, true, Tag, PlateSeam.Name, _color, _lineThickness));
                    }

                    // The returned list holds the same models that were just added as children.
                    AddRange(result);
                }
            }

            return result;
        }

        public override bool ApplyViewFilter(ViewFilterEntry viewFilterEntry)
        {
            if (viewFilterEntry.ItemType == SelectionFilterEnum.Curve && PlateSeam != null)
            {
                // Returns false when visibility and selectability already match, so callers can
                // tell that nothing changed.
                if (IsVisible == viewFilterEntry.Visible && IsSelectable == viewFilterEntry.Selectable)
                {
                    return false;
                }

                SetVisibility(viewFilterEntry.Visible);
                SetSelectability(viewFilterEntry.Selectable);
                return true;
            }

            return base.ApplyViewFilter(viewFilterEntry);
        }

        public override List<Primitive3D> GetRelatedPrimitives()
        {
            if (PlateSeam != null)
            {
                if (Parent is Primitive3D primitive3D)
                {
                    // Keeps only sibling seam primitives that still have a seam; the result is
                    // null when the seam is missing or the parent is not a Primitive3D.
                    return primitive3D.GetRelatedPrimitives<GrPlateSeam>().Where<Primitive3D>(p=>
                    {
                        var plateSeam = p as GrPlateSeam;
                        return plateSeam != null && (plateSeam.PlateSeam != null);
                    }).ToList();
                }
            }

            return null;
        }

        public override string GetTooltipText()
        {
            if (PlateSeam != null)
            {
                var tooltip = $"Seam: {PlateSeam.ScriptableName}";
                var curve = PlateSeam.GetCurve();
                if (curve != null)
                {
                    // The bounding-box line appears only when the seam has a curve.
                    tooltip += $"\n{GetBoundingBoxTooltip(curve.BoundingBox)}";
                }

                return tooltip;
            }

            return string.Empty;
        }

        public override void AssignHoverStyle(bool isMouseOver, bool isSelected)
        {
            base.AssignStandardHoverStyleLine(isMouseOver, isSelected, _lineThickness);
        }

        public Guid GetReference()
        {
            return PlateSeam.Id;
        }
    }
}
