/*
 * Wraps a StiffenerSpan for 2D intersection views and passes point and geometry queries through to
 * that span. It also keeps a reference to the span's global model counterpart when there is one.
 */
using System;

using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Commons.StructuralModel
{
    public class TrvStiffenerSpan2DIntersect
    {
        private readonly StiffenerSpan _span;

        /// <summary>
        /// Allways use this to have reference to the master.
        /// </summary>
        public StiffenerSpan SpanReference { get; }
        /// <summary>
        /// These members read from the wrapped span, not from SpanReference.
        /// </summary>
        public WorkspaceObject Start => _span.Start;
        public WorkspaceObject End => _span.End;
        public Point3D StartPoint => _span.StartPoint;
        public Point3D EndPoint => _span.EndPoint;
        public Stiffener ParentStiffener => _span.ParentStiffener;


        public TrvStiffenerSpan2DIntersect(StiffenerSpan modelSpan)
        {
            _span = modelSpan;

            // When GlobalModelReference holds no value, the wrapped span itself is used, so a
            // non-null span always gives a non-null SpanReference.
            SpanReference = modelSpan.GlobalModelReference.Value ?? modelSpan;
        }

        public Point3D GetStartPointOnStiffener(out bool isOnSpanStart)
        {
            return _span.GetStartPointOnStiffener(out isOnSpanStart);
        }

        public Point3D GetEndPointOnStiffener(out bool isOnSpanEnd)
        {
            return _span.GetEndPointOnStiffener(out isOnSpanEnd);
        }

        public Point3D GetMidPoint()
        {
            return _span.GetMidPoint();
        }

        public Guid GetId()
        {
            return _span.Id;
        }

        public override string ToString()
        {
            // The label uses the span's zero-based position in its parent stiffener's Spans list.
            // For example, the third span is shown as "Span 2".
            var index = ParentStiffener.Spans.IndexOf(_span);
            return $"Span {index} of {ParentStiffener.Name}/{ParentStiffener.IdNo} - {ParentStiffener.ParentGroup.ParentPanel.Name}";
        }

        /// <summary>
        /// Returns the wrapped span. This differs from SpanReference whenever a global model
        /// counterpart exists.
        /// </summary>
        public StiffenerSpan GetCrossSectionSpan()
        {
            return _span;
        }
    }
}
