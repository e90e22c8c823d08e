/*
 * Pairs a calculated rule value with a user override for one stiffener span property, chosen at
 * construction from StiffenerSpanOverrideables, across a selection of StiffenerSpan objects.
 * GetUserSpanValue and SetUserSpanValue switch on PropertyType to read or write the matching
 * override field on a span. Lengths go through LengthParameter, which converts between expression
 * text and millimetres, while the two factors use invariant-culture numbers. UserValueExpression
 * merges the selection into one shown value and writes edits to every selected span inside one
 * undo transaction, then publishes a model-modified event. RuleValue is a separate text that
 * callers set or clear, and each set raises a property change.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using OBBEBEX.Sigma.ApplicationCore;

using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Model.Span
{
    /// <summary>
    /// Value selection entry
    /// </summary>
    public class RuleAndOverrideValueEntry : Observable
    {
        #region Property(-ies)
        /// <summary>
        /// The selected stiffener spans
        /// </summary>
        private IEnumerable<StiffenerSpan> _selectedStiffenerSpans;
        /// <summary>
        /// The backing variable for RuleValue property
        /// </summary>
        private string _ruleValue = string.Empty;

        #endregion

        /// <summary>
        /// Keeps the selection enumerable as given and enumerates it again on every read or write
        /// of UserValueExpression. Any StiffenerSpanOverrideables value without a case here throws
        /// NotImplementedException, so a new member needs a case here and in both GetUserSpanValue
        /// and SetUserSpanValue.
        /// </summary>
        public RuleAndOverrideValueEntry(IEnumerable<StiffenerSpan> selectedStiffenerSpans, StiffenerSpanOverrideables property)
        {
            _selectedStiffenerSpans = selectedStiffenerSpans;
            PropertyType = property;

            switch (PropertyType)
            {
                case StiffenerSpanOverrideables.Spacing:
                    RuleValueDescription = "Calculated spacing from model";
                    UserValueDescription = "User override value of stiffener spacing";
                    break;

                case StiffenerSpanOverrideables.SpacingUpper:
                    RuleValueDescription = "Calculated upper end spacing from model";
                    UserValueDescription = "User override value of stiffener upper end spacing";
                    break;

                case StiffenerSpanOverrideables.SpacingLower:
                    RuleValueDescription = "Calculated lower end spacing from model";
                    UserValueDescription = "User override value of stiffener lower end spacing";
                    break;

                case StiffenerSpanOverrideables.WebAnglePlate:
                    RuleValueDescription = "Calculated web angle to attached plate";
                    UserValueDescription = "User override value of web angle to attached plate";
                    break;

                case StiffenerSpanOverrideables.Span:
                    RuleValueDescription = "Calculated span";
                    UserValueDescription = "User override value of stiffener span";
                    break;

                case StiffenerSpanOverrideables.BendingSpan:
                    RuleValueDescription = "Calculated rule value of effective bending span";
                    UserValueDescription = "User override value of effective bending span";
                    break;

                case StiffenerSpanOverrideables.ShearSpan:
                    RuleValueDescription = "Calculated effective shear span. Consideration of maximum shear span will be done in analysis unless spacing is specified above.";
                    UserValueDescription = "User override value of effective shear span";
                    break;

                case StiffenerSpanOverrideables.f_bdg:
                    RuleValueDescription = "Calculated rule value of bending moment factor";
                    // The limits in this text are only shown to the user; SetUserSpanValue stores
                    // any number that parses, with no range check in this class.
                    UserValueDescription = "User override value of bending moment factor. Limits: 1 < f bdg < 12";
                    break;

                case StiffenerSpanOverrideables.f_shr:
                    RuleValueDescription = "Calculated rule value of shear force distribution factor";
                    UserValueDescription = "User override value of shear force distribution factor. Limits: 0.2 < f shr < 1.0";
                    break;

                case StiffenerSpanOverrideables.Xe_HS1:
                    RuleValueDescription = "Calculated rule value of Xe hot spot aft";
                    UserValueDescription = "User override value of Xe hot spot aft";
                    break;

                case StiffenerSpanOverrideables.Xe_HS2:
                    RuleValueDescription = "Calculated rule value of Xe hot spot fwd";
                    UserValueDescription = "User override value of Xe hot spot fwd";
                    break;

                default:
                    throw new NotImplementedException();
            }
        }

        #region Core properties and routines
        /// <summary>
        /// Gets the property that is represented in this value entity
        /// </summary>
        public StiffenerSpanOverrideables PropertyType { get; }

        /// <summary>
        /// Gets the description
        /// </summary>
        public string RuleValueDescription { get; }

        /// <summary>
        /// Gets the description
        /// </summary>
        public string UserValueDescription { get; }

        /// <summary>
        /// Spans on webs needs link back to spans on stiffener to trigger changes to webs.
        /// </summary>
        internal StiffenerSpanVM ParentIfWebSpan { get; set; }

        /// <summary>
        /// Resolve user span value for property type from input span
        /// </summary>
        /// <param name="ss">Input stiffener span</param>
        /// <returns>User span or null if not available as string</returns>
        public string GetUserSpanValue(StiffenerSpan ss)
        {
            // Returns null when the chosen override is unset. Length overrides pass through the
            // nullable GetSpanExpression overload, so a stored millimetre value is turned back
            // into LengthParameter expression text. The two factors are plain numbers, so they
            // skip LengthParameter.
            switch (this.PropertyType)
            {
                case StiffenerSpanOverrideables.Spacing:
                    return GetSpanExpression(ss.UserSpacing);

                case StiffenerSpanOverrideables.SpacingUpper:
                    return GetSpanExpression(ss.UserSpacingUpper);

                case StiffenerSpanOverrideables.SpacingLower:
                    return GetSpanExpression(ss.UserSpacingLower);

                case StiffenerSpanOverrideables.WebAnglePlate:
                    return GetSpanExpression(ss.UserWebAnglePlate);

                case StiffenerSpanOverrideables.Span:
                    return GetSpanExpression(ss.UserSpan);

                case StiffenerSpanOverrideables.BendingSpan:
                    return GetSpanExpression(ss.UserBendingSpan);

                case StiffenerSpanOverrideables.ShearSpan:
                    return GetSpanExpression(ss.UserShearSpan);

                case StiffenerSpanOverrideables.f_bdg:
                    // The factor is formatted with the invariant culture, so 1.5 is always shown
                    // as "1.5" whatever the user's locale is. SetUserSpanValue parses with the
                    // invariant culture first, so this text reads back as the same value.
                    return ss.User_f_bdg == null ? null : ss.User_f_bdg.Value.ToString(CultureInfo.InvariantCulture);

                case StiffenerSpanOverrideables.f_shr:
                    return ss.User_f_shr == null ? null : ss.User_f_shr.Value.ToString(CultureInfo.InvariantCulture);

                case StiffenerSpanOverrideables.Xe_HS1:
                    return GetSpanExpression(ss.User_Xe_HS1);

                case StiffenerSpanOverrideables.Xe_HS2:
                    return GetSpanExpression(ss.User_Xe_HS2);

                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Set user span value for property type from input span
        /// </summary>
        /// <param name="ss">Input stiffener span</param>
        /// <param name="expression">Expression to accept</param>
        public void SetUserSpanValue(StiffenerSpan ss, string expression)
        {
            // Each case first writes the parsed value into one field of the span, then does any
            // follow-up, so a recalculation or check sees the new value. Only the three spacing
            // cases and Span call UpdateSpansAsync on ParentIfWebSpan. Only Span, BendingSpan and
            // ShearSpan call CheckInputValues. The angle and both Xe cases only store the
            // converted length.
            switch (this.PropertyType)
            {
                case StiffenerSpanOverrideables.Spacing:
                    ss.UserSpacing = GetSpanInmmFromExpression(expression);
                    // ParentIfWebSpan is null unless a caller links this entry to a parent, so for
                    // other entries no recalculation starts here.
                    if (ParentIfWebSpan != null)
                    {
                        ParentIfWebSpan.UpdateSpansAsync();
                    }
                    break;

                case StiffenerSpanOverrideables.SpacingUpper:
                    ss.UserSpacingUpper = GetSpanInmmFromExpression(expression);
                    if (ParentIfWebSpan != null)
                    {
                        ParentIfWebSpan.UpdateSpansAsync();
                    }
                    break;

                case StiffenerSpanOverrideables.SpacingLower:
                    ss.UserSpacingLower = GetSpanInmmFromExpression(expression);
                    if (ParentIfWebSpan != null)
                    {
                        ParentIfWebSpan.UpdateSpansAsync();
                    }
                    break;

                case StiffenerSpanOverrideables.Span:
                    ss.UserSpan = GetSpanInmmFromExpression(expression);
                    if (ParentIfWebSpan != null)
                    {
                        ParentIfWebSpan.UpdateSpansAsync();
                    }
                    // Span passes both the current shear and bending overrides to
                    // CheckInputValues. The BendingSpan and ShearSpan cases below each pass null
                    // for the other argument.
                    ss.CheckInputValues(ss.UserShearSpan, ss.UserBendingSpan);
                    break;

                case StiffenerSpanOverrideables.BendingSpan:
                    ss.UserBendingSpan = GetSpanInmmFromExpression(expression);
                    ss.CheckInputValues(null, ss.UserBendingSpan);
                    break;

                case StiffenerSpanOverrideables.ShearSpan:
                    ss.UserShearSpan = GetSpanInmmFromExpression(expression);
                    ss.CheckInputValues(ss.UserShearSpan, null);
                    break;

                case StiffenerSpanOverrideables.f_bdg:
                    double f;
                    // This parse first uses the invariant culture, as GetUserSpanValue formats with it,
                    // so a shown value such as 1.5 reads back to the same factor; the current culture
                    // is tried only when that fails.
                    if (double.TryParse(expression, NumberStyles.Float, CultureInfo.InvariantCulture, out f) || double.TryParse(expression, out f))
                    {
                        // Reached when either parse succeeds; text that neither culture can parse,
                        // including null or empty text, takes the else branch.
                        ss.User_f_bdg = f;
                    }
                    else
                    {
                        // Clearing to null means that entering blank or unreadable text removes
                        // the bending factor override instead of keeping the old one.
                        ss.User_f_bdg = null;
                    }

                    break;

                case StiffenerSpanOverrideables.f_shr:
                    double f2;
                    // Same two-step parse as the bending factor: invariant culture first, then
                    // current culture, and anything unparsable clears User_f_shr to null.
                    if (double.TryParse(expression, NumberStyles.Float, CultureInfo.InvariantCulture, out f2) || double.TryParse(expression, out f2))
                    {
                        ss.User_f_shr = f2;
                    }
                    else
                    {
                        ss.User_f_shr = null;
                    }

                    break;

                case StiffenerSpanOverrideables.Xe_HS1:
                    // The two Xe overrides and the web angle are written straight from
                    // LengthParameter, with no recalculation and no input check afterwards.
                    ss.User_Xe_HS1 = new LengthParameter(expression).ValueInMillimeter;
                    break;

                case StiffenerSpanOverrideables.Xe_HS2:
                    ss.User_Xe_HS2 = new LengthParameter(expression).ValueInMillimeter;
                    break;

                case StiffenerSpanOverrideables.WebAnglePlate:
                    ss.UserWebAnglePlate = new LengthParameter(expression).ValueInMillimeter;
                    break;

                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// This overload is for models that keep a separate has-value flag beside a plain double.
        /// When hasValue is false it returns null, whatever spanInmm holds.
        /// </summary>
        protected static string GetSpanExpression(bool hasValue, double spanInmm)
        {
            if (!hasValue)
            {
                return null;
            }

            var param = new LengthParameter() { ValueInMillimeter = spanInmm };
            return param.Expression;
        }

        /// <summary>
        /// Nullable form used by GetUserSpanValue: no value gives null, and a value is formatted
        /// through LengthParameter.Expression.
        /// </summary>
        protected static string GetSpanExpression(double? valInmm)
        {
            if (!valInmm.HasValue)
            {
                return null;
            }

            var param = new LengthParameter() { ValueInMillimeter = valInmm.Value };
            return param.Expression;
        }

        /// <summary>
        /// Shared by the length cases of SetUserSpanValue; whatever LengthParameter makes of the
        /// text, its millimetre value is what gets stored.
        /// </summary>
        protected static double GetSpanInmmFromExpression(string expression)
        {
            return new LengthParameter(expression).ValueInMillimeter;
        }

        /// <summary>
        /// The single value expression when in a single selected mode
        /// </summary>
        public string UserValueExpression
        {
            // A null or empty selection gives null. One span gives its own value. Several spans
            // give their shared value only if every span's string compares equal to the first
            // one's; two unset spans both yield null and count as equal. For example, overrides of
            // 2500 mm and 2500 mm show that one expression, while 2500 mm and 3000 mm show "-".
            get
            {
                if (_selectedStiffenerSpans == null || !_selectedStiffenerSpans.Any())
                {
                    return null;
                }

                // The Count check short-circuits the single-span case; otherwise GetUserSpanValue
                // runs for each span and again for the first one on every comparison.
                if (_selectedStiffenerSpans.Count() == 1
                    || _selectedStiffenerSpans.All(x => GetUserSpanValue(x) == GetUserSpanValue(_selectedStiffenerSpans.First())))
                {
                    return GetUserSpanValue(_selectedStiffenerSpans.First());
                }

                return "-";
            }

            // An empty or null selection makes this a no-op, with no undo entry and no publish.
            // Otherwise the same text is written to every selected span, so all of them end up
            // with one value.
            set
            {
                if (_selectedStiffenerSpans != null && _selectedStiffenerSpans.Any())
                {
                    
                    // The transaction is opened before the loop and closed after it, so one undo
                    // step reverts the writes on every selected span together.
                    _undoRedoService.BeginUndoTransaction(string.Empty);

                    foreach (var selectionEntry in _selectedStiffenerSpans)
                    {
                        SetUserSpanValue(selectionEntry, value);
                    }

                    _undoRedoService.EndUndoTransaction();
                    // Published only after the transaction is closed, so listeners see the full
                    // set of changes.
                    this.PublishModelModified();
                }
            }
        }

        /// <summary>
        /// A static field resolved once when the type is first initialized and shared by all
        /// instances, so the undo/redo service must be registered in ServiceContainer.Current
        /// before this class is first used.
        /// </summary>
        private static IUndoRedoService _undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();

        /// <summary>
        /// Publish change to model
        /// </summary>
        private void PublishModelModified()
        {
            // The cross-section part comes from the first selected span's ancestor only, so a
            // selection is treated as belonging to that one part. Null-conditional access lets a
            // missing container or empty selection pass null on to
            // StiffenerPropertyViewModel.PublishModelModified.
            var eventAggregator = ServiceContainer.Current?.Resolve<IEventAggregator>();
            var crossSectionPart = this._selectedStiffenerSpans?.FirstOrDefault()?.GetAncestor<ICrossSectionPart>();
            var pluginWorkspace = PluginWorkspace.CurrentInstance();
            StiffenerPropertyViewModel.PublishModelModified(eventAggregator, crossSectionPart, pluginWorkspace);
        }

        /// <summary>
        /// Gets or sets the rule value
        /// </summary>
        public string RuleValue
        {
            get
            {
                return this._ruleValue;
            }

            set
            {
                // The setter raises PropertyChanged on every assignment, even when the new text
                // equals the old one.
                this._ruleValue = value;
                RaisePropertyChanged(nameof(RuleValue));
            }
        }

        /// <summary>
        /// Resets the rule value after the span values have been changed.
        /// </summary>
        public void InvalidateRuleValue()
        {
            // Goes through the RuleValue setter, so bindings are told that the rule value is now
            // empty.
            RuleValue = string.Empty;
        }

        /// <summary>
        /// Raise user expression change to enable binding on user values.
        /// </summary>
        public void RaiseUserExpressionChanged()
        {
            // UserValueExpression is computed from the spans on each read, so bindings learn of
            // outside changes to span overrides only when this is called.
            this.RaisePropertyChanged(nameof(UserValueExpression));
        }
        #endregion

    }
}
