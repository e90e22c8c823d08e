/*
 * Draws one topology edge as a single polyline line model. The edge is sampled at 2 points when
 * straight and 50 otherwise, and consecutive points are joined. Visibility is fixed per view case:
 * in Scantlings-category cases only when the object is flagged as a scantlings edge, never in the
 * Compartments case, and always elsewhere. It has no data-flow target, tooltip or hover style.
 */
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.SurfaceGeometry.Graphics.Model
{
    public class GEdge : Primitive3D
    {
        private readonly Edge _edge;
        /// <summary>
        /// Colors.Undefined means the getter falls back to DisplayOptions.LineColor.
        /// </summary>
        private Color _color;

        public GEdge(Edge edge, IGraphicsFactory factory) : base(null, "GEdge_" + edge.Name, factory)
        {
            _edge = edge;

            Init();
        }

        private void Init()
        {
            _color = Colors.Undefined;
            LineThickness = null;
            IsScantlingsEdge = false;
        }

        public Color Color
        {
            get => (_color == Colors.Undefined) ? DisplayOptions.LineColor : _color;
            set => _color = value;
        }

        public double? LineThickness { get; set; }

        public bool IsScantlingsEdge { get; set; }

        public override void Generate(ICollection<IViewCase> viewCases)
        {
            // Old children are removed and view-case values rebuilt before the geometry is made. A
            // failure while building geometry is only logged.
            Clear();
            CreateViewCaseValues(viewCases, _factory);
            try
            {
                LineGeometry lineGeometry = new LineGeometry(_factory)
                {
                    Vertices = new OBBEBEX.One.Graphics.VertexCollection(_factory),
                    LineIndices = new IndexCollection(_factory)
                };

                // Example: a straight edge yields indices [0,1], one segment. A curved edge yields
                // 49 segments, which is 98 indices.
                int numberOfPoints = _edge.IsEdgeStraight() ? 2 : 50;
                List<CurvePoint> geometry = new List<CurvePoint>();
                _edge.GetGeometry(geometry, numberOfPoints, false);
                lineGeometry.Vertices.Positions = geometry.Select(cp => cp.Point3D).ToList();

                List<int> lineIndices = new List<int>();
                // Each consecutive pair (i-1, i) is one segment of a line list.
                for (int i = 1; i < numberOfPoints; i++)
                {
                    lineIndices.Add(i - 1);
                    lineIndices.Add(i);
                }

                lineGeometry.LineIndices = new IndexCollection(_factory)
                {
                    Indices = lineIndices
                };

                // Always marked as not user-defined. Tag is passed as it stands, because this
                // class never sets it.
                Add(GeometryHelper.CreateLineModel(_factory, lineGeometry, false, Tag, _edge.Name, Color, LineThickness));

            }
            catch (Exception ex)
            {
                LogService.Error(ex);
            }
        }

        /// <summary>
        /// One visibility value per view case, in enumeration order; no colors are set here.
        /// </summary>
        protected override void CreateViewCaseValues(ICollection<IViewCase> viewCases, IGraphicsFactory factory)
        {
            ResizeViewCaseValues(viewCases.Count);

            int index = 0;
            foreach (IViewCase viewCase in viewCases)
            {
                if (viewCase.Category == ViewCaseCategoryEnum.Scantlings.ToString())
                {
                    SetViewCaseVisible(index, IsScantlingsEdge);
                }
                else if (viewCase.Name == ViewCaseNameEnum.Compartments.ToString())
                {
                    SetViewCaseVisible(index, false);
                }
                else
                {
                    SetViewCaseVisible(index, true);
                }

                index++;
            }
        }

        /// <summary>
        /// Unlike GCurve, this sets visibility under a GSurface parent without first comparing it
        /// with the current state. A request to show is ignored while the parent is hidden.
        /// </summary>
        public override bool UpdateBoundaryCurveVisibility(bool isVisible)
        {
            if (isVisible)
            {
                if (Parent.IsVisible == false)
                {
                    return true;
                }
            }

            if(Parent is GSurface)
            {
                SetVisibility(isVisible);
            }

            return true;
        }

        public override string GetTooltipText()
        {
            return string.Empty;
        }

        public override void AssignHoverStyle(bool isMouseOver, bool isSelected) { }
    }
}
