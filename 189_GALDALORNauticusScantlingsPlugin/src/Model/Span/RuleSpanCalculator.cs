/*
 * Works out rule span values for one stiffener and writes them into the RuleValue of each entry in
 * a SpanEntries, exposed as the Calculate command. The command can run only when both are present
 * and the stiffener is longitudinal or transverse. A longitudinal stiffener gets its spans from
 * LongitudinalStiffenerSpanCalculator and uses the stiffener normal for both ends. A transverse
 * stiffener gets spans from TransverseStiffenerSpanCalculator and spacings from
 * TransStiffenerSpacingCalculator. Any exception is logged and the main values fall back to 0 and
 * a 90 degree web angle.
 */
using System;
using System.Windows;
using System.Windows.Input;

using OBBEBEX.One.Geometry;

using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.Hull.CommonModels.Utils;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Model.Span
{
    public class RuleSpanCalculator
    {
        #region Property(-ies)
        private readonly SpanEntries _spanEntries;
        private readonly Stiffener _stiffener;
        #endregion

        public RuleSpanCalculator(SpanEntries spanEntries, Stiffener stiffener)
        {
            _spanEntries = spanEntries;
            _stiffener = stiffener;
            // CanSetSpans is the command's can-execute check, so callers such as SpanEntries check
            // CanExecute before calling Execute.
            Calculate = new DelegateCommand(SetSpans, CanSetSpans);
        }

        #region Core properties and routines
        /// <summary>
        /// The span calculator
        /// </summary>
        public ICommand Calculate { get; }

        /// <summary>
        /// Set both rule span and overrides if not set by user override
        /// </summary>
        private void SetSpans()
        {
            var spacingCalculator = new TransStiffenerSpacingCalculator();
            try
            {
                // A stiffener whose parent is not a CrossSectionPart returns here without writing
                // any rule value, so the entries keep their earlier values.
                var arc = _stiffener.ParentPart as CrossSectionPart;
                if (arc == null)
                {
                    return;
                }

                // cenPos is the longitudinal midpoint of the part, in metres.
                var cenPos = (arc.XStart.ValueInMeter + arc.XEnd.ValueInMeter) / 2;

                SpanValues ruleValues;
                if (_stiffener.Type == StiffenerType.Longitudinal)
                {
                    var longCalc = new LongitudinalStiffenerSpanCalculator();
                    ruleValues = longCalc.GetRuleSpans(_stiffener);

                    // A longitudinal stiffener uses one normal for both ends, so upper and lower
                    // normals are always equal on this path.
                    var normal = StiffenerUtilities.GetNormalFromStiffener(_stiffener);
                    _spanEntries.UpperNormal = normal;
                    _spanEntries.LowerNormal = normal;
                }
                else if (_stiffener.Type == StiffenerType.Transverse)
                {
                    ruleValues = TransverseStiffenerSpanCalculator.GetRuleSpans(_stiffener);

                    // The position is in metres while the spacing is in millimetres. For example,
                    // XStart 10 m and XEnd 14 m give xPosInM 12.
                    spacingCalculator.xPosInM = cenPos;
                    spacingCalculator.Spacing = _stiffener.GetTransverseSpacing().ValueInMillimeter;

                    // Only outer-shell panels get separate upper and lower spacings and normals
                    // from the spacing calculator. Other panels keep the normals already stored on
                    // the entries.
                    if (_stiffener.Panel.IsOuterShell)
                    {
                        spacingCalculator.CalculateSpacings(_stiffener);
                        _spanEntries.UpperNormal = spacingCalculator.NormalUpper;
                        _spanEntries.LowerNormal = spacingCalculator.NormalLower;
                    }
                    else
                    {
                        // Off the outer shell, both end spacings equal the transverse spacing, so
                        // a 700 mm spacing gives 700 mm at the upper and the lower end.
                        spacingCalculator.SpacingUpper = spacingCalculator.Spacing;
                        spacingCalculator.SpacingLower = spacingCalculator.Spacing;
                    }
                }
                else
                {
                    // Other stiffener types log an error and return before any entry is written.
                    LogService.Error($"Calculate spans for stiffener type {_stiffener.Type} is not implemented.", true, false);
                    return;
                }

                _spanEntries.Span.RuleValue = ruleValues.Span;
                _spanEntries.Span2ndAft.RuleValue = ruleValues.Span2ndAft;
                _spanEntries.Span2ndFwd.RuleValue = ruleValues.Span2ndFwd;
                _spanEntries.BendingSpan.RuleValue = ruleValues.BendingSpan;
                _spanEntries.ShearSpan.RuleValue = ruleValues.ShearSpan;
                _spanEntries.XeHS1Span.RuleValue = ruleValues.Xe_HS1;
                _spanEntries.XeHS2Span.RuleValue = ruleValues.Xe_HS2;
                // Upper and lower spacing come from spacingCalculator on both paths; on the
                // longitudinal path it is left as constructed.
                _spanEntries.UpperSpacing.RuleValue = spacingCalculator.SpacingUpper;
                _spanEntries.LowerSpacing.RuleValue = spacingCalculator.SpacingLower;
                // Must come after the normals are assigned above, because the web angle is
                // computed from the UpperNormal and LowerNormal just stored.
                _spanEntries.WebAnglePlate.RuleValue = StiffenerUtilities.GetWebAngleInDegree(_stiffener, _spanEntries.UpperNormal, _spanEntries.LowerNormal);
            }
            catch (Exception ex)
            {
                LogService.Error("Failed in RuleSpanCalculator.SetSpan", ex, true, false);
                // Only these values are reset on failure; Span2ndAft, Span2ndFwd and both spacings
                // keep what they held before. The 90 degree web angle matches the default that
                // SpanEntries sets on construction.
                _spanEntries.Span.RuleValue = 0;
                _spanEntries.BendingSpan.RuleValue = 0;
                _spanEntries.ShearSpan.RuleValue = 0;
                _spanEntries.XeHS1Span.RuleValue = 0;
                _spanEntries.XeHS2Span.RuleValue = 0;
                _spanEntries.WebAnglePlate.RuleValue = 90;
            }
        }

        /// <summary>
        /// True if there is a stiffener span and type is transverse or longitudinal
        /// </summary>
        private bool CanSetSpans()
        {
            // Both references must be non-null, and only longitudinal and transverse stiffeners
            // can run the command.
            return _spanEntries != null
                   && _stiffener != null
                   && (_stiffener.Type == StiffenerType.Longitudinal
                       || _stiffener.Type == StiffenerType.Transverse);
        }
        #endregion

    }
}
