using System;
using System.Collections.Generic;
using System.Linq;

using OBBEBEX.One.Geometry;

using GALDALOR.Commons.StructuralModel.Model;
using System.Threading.Tasks;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Model.Span
{
    public class SpanEntries
    {
        /// <summary>
        /// A null selection is allowed; the calculator then gets a null stiffener and CanSetSpans
        /// stays false.
        /// </summary>
        public SpanEntries(List<Stiffener> selectedStiffeners)
        {
            RuleSpanCalculator = new RuleSpanCalculator(this, selectedStiffeners?.FirstOrDefault());

            // Only the three span entries link back to this set, since changing a span has to
            // re-run the rule calculation.
            Span = new SpanEntry(selectedStiffeners) {  ParentIfWebSpan = this };
            Span2ndAft = new SpanEntry(selectedStiffeners) { ParentIfWebSpan = this };
            Span2ndFwd = new SpanEntry(selectedStiffeners) { ParentIfWebSpan = this };
            BendingSpan = new BendingSpanEntry(selectedStiffeners);
            ShearSpan = new ShearSpanEntry(selectedStiffeners);
            XeHS1Span = new XeHS1SpanEntry(selectedStiffeners);
            XeHS2Span = new XeHS2SpanEntry(selectedStiffeners);
            UpperSpacing = new UpperSpacingEntry(selectedStiffeners);
            LowerSpacing = new LowerSpacingEntry(selectedStiffeners);
            WebAnglePlate = new WebAnglePlateEntry(selectedStiffeners);
            // Sets 90 degrees before the background calculation so the angle is never empty while
            // it runs or if it fails.
            WebAnglePlate.RuleValue = 90; // default web plate angle, to avoid undefined state in overrides
            UpdateSpansAsync();
        }

        /// <summary>
        /// Calculate the default rule values. The spans depend on spacing that must be calculated first.
        /// </summary>
        async internal void UpdateSpansAsync()
        {
            // The calculation runs on a worker thread, so the rule values are set off the UI
            // thread.
            await Task.Run(() =>
            {
                if (this.RuleSpanCalculator.Calculate.CanExecute(null))
                {
                    this.RuleSpanCalculator.Calculate.Execute(null);
                }
            });
        }

        internal Task<int> UpdateSpansAsyncTask()
        {
            return Task.Run(() =>
            {
                if (this.RuleSpanCalculator.Calculate.CanExecute(null))
                {
                    this.RuleSpanCalculator.Calculate.Execute(null);
                }
                return 0;
            });
        }

        /// <summary>
        /// Gets the span calculator
        /// </summary>
        public RuleSpanCalculator RuleSpanCalculator { get; }

        /// <summary>
        /// Gets the span value
        /// </summary>
        public SpanEntry Span { get; }

        public SpanEntry Span2ndAft { get; }

        public SpanEntry Span2ndFwd { get; }

        /// <summary>
        /// Gets the effective span length for bending moment
        /// </summary>
        public BendingSpanEntry BendingSpan { get; }

        /// <summary>
        /// Gets the effective length for shear force calculation. The span is resolved by 
        /// maximizing the span defined in this property and in the "SpacingUpper" and
        /// "SpacingLower" if they are defined.
        /// </summary>
        public ShearSpanEntry ShearSpan { get; }
       
        public XeHS1SpanEntry XeHS1Span { get; }

        public XeHS2SpanEntry XeHS2Span { get; }

        public UpperSpacingEntry UpperSpacing { get; }
        
        public Vector3D UpperNormal { get; set; }

        public WebAnglePlateEntry WebAnglePlate { get; }

        /// <summary>
        /// When web directions are normal to global normal, their direction (X,Y,Z) can be calculated without any stiffener being selected because they must and can only be defined along X,Y,Z axes.
        /// </summary>
        public bool HasGlobalWebDirections
        {
            get
            {
                // Returns false if either end's normal has an X part smaller than the snap
                // tolerance.
                if (Math.Abs(this.UpperNormal.X) < GALDALOR.Commons.SurfaceGeometry.Tolerance.Snap || Math.Abs(this.LowerNormal.X) < GALDALOR.Commons.SurfaceGeometry.Tolerance.Snap)
                {
                    return false;
                }
                return true;
            }
        }

        public LowerSpacingEntry LowerSpacing { get; }

        public Vector3D LowerNormal { get; set; }

        public int Index { get; }

        public string DisplayName
        {
            get
            {
                return $"Span {Index}";
            }
        }

        /// <summary>
        /// Raise user expression change of all property entries
        /// </summary>
        public void RaisePropertiesChanged()
        {
            Span.RaiseUserExpressionChanged();
            Span2ndAft.RaiseUserExpressionChanged();
            Span2ndFwd.RaiseUserExpressionChanged();
            BendingSpan.RaiseUserExpressionChanged();
            ShearSpan.RaiseUserExpressionChanged();
            XeHS1Span.RaiseUserExpressionChanged();
            XeHS2Span.RaiseUserExpressionChanged();
            UpperSpacing.RaiseUserExpressionChanged();
            WebAnglePlate.RaiseUserExpressionChanged();
            LowerSpacing.RaiseUserExpressionChanged();
        }
    }

}
