/*
 * Base composite figure for symbols tied to a reference figure and a UV segment with fixed X/Y
 * offsets. The constructor stores style, drawing, reference, segment and offsets, then calls the
 * virtual Initialize, which subclasses override to build children; Update is the hook for segment
 * changes. The figure always reports as locked, and setting Visible pushes the value to every
 * child and redraws.
 */
using DynamicGeometry;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Obrezo.Hull.CrossSection;
using GALDALOR.Nauticus.HullGeometry.Styles;
using System;
using GALDALOR.Nauticus.HullGeometry.Figures.Interfaces;

namespace GALDALOR.Obrezo.HullGeometry.Figures
{
    /// <summary>
    /// Base symbol class for points, lines and other symbols
    /// </summary>
    public class GrSymbolBase : CompositeFigure
    {
        protected readonly double _deltaX;
        protected readonly double _deltaY;

        protected Polyline _line1;
        protected Polyline _line2;

        public FigureBase LineReference { get; set; }

        public UVSegment Segment { get; set; }

        public GrSymbolBase(FigureBase reference, UVSegment segment, double deltaX,
            double deltaY, IFigureStyle style, Drawing drawing)
        {
            Style = style;
            this.drawing = drawing;

            LineReference = reference;

            Segment = segment;
            _deltaX = deltaX;
            _deltaY = deltaY;

            // Called from the base constructor, so overrides run before derived constructor
            // bodies.
            Initialize(segment);
        }

        public virtual void Initialize(UVSegment segment)
        {
        }

        public virtual void Update(UVSegment segment)
        {
        }

        protected static GrIPoint2D GetPoint(Point2D point, string scriptId)
        {
            // The id gets a "Pt" prefix, so scriptId "3" becomes "Pt3". The point is locked and
            // hidden.
            return new GrIPoint2D
            {
                ScriptId = String.Format("{0}{1}", "Pt", scriptId),
                CurvePoint = point,
                Locked = true,
                Visible = false
            };
        }

        /// <summary>
        /// Always locked, and assignments are ignored.
        /// </summary>
        public override bool Locked
        {
            get
            {
                return true;
            }
            set
            {
            }
        }

        public override bool Visible
        {
            get
            {
                return mVisible;
            }
            set
            {
                mVisible = value;
                foreach (IFigure fig in Children)
                {
                    fig.Visible = value;
                }

                UpdateVisual();
            }
        }
    }

}
