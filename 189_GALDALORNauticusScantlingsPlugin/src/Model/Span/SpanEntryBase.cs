/*
 * Holds one editable span-related value for a set of selected stiffeners, with a rule-calculated
 * value beside a user override that subclasses read and write per stiffener. Reading the override
 * merges the per-stiffener strings into one display value, and writing it applies the same
 * expression to every stiffener before announcing a geometry change of the first stiffener's
 * cross-section part. Length conversion between millimetres and expressions goes through
 * LengthParameter, and span checks compare user shear and bending spans against the user span or
 * the rule value.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Messages;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Model.Span
{
    public abstract class SpanEntryBase : Observable
    {
        /// <summary>
        /// The selection is kept as the given sequence and enumerated again on each access.
        /// </summary>
        private readonly IEnumerable<Stiffener> _selectedStiffeners;

        public abstract string RuleValueDescription { get; }
        public abstract string UserValueDescription { get; }

        public abstract string GetUserSpanValue(Stiffener stiffener);
        public abstract void SetUserSpanValue(Stiffener stiffener, string value);

        public string UserValueExpression
        {
            get
            {
                if (_selectedStiffeners == null || !_selectedStiffeners.Any())
                {
                    return null;
                }

                // With a single stiffener its value is returned as is, including null when it has
                // no override.
                if (_selectedStiffeners.Count() == 1)
                {
                    return GetUserSpanValue(_selectedStiffeners.First());
                }

                // Values are compared as strings, so stiffeners without an override (null) count
                // as equal; values A and A give A, while A and B give "-".
                return _selectedStiffeners.All(x =>
                    GetUserSpanValue(x) == GetUserSpanValue(_selectedStiffeners.First()))
                    ? GetUserSpanValue(_selectedStiffeners.First())
                    : "-";
            }
            set
            {
                if (_selectedStiffeners == null || !_selectedStiffeners.Any())
                {
                    return;
                }

                // The same expression goes to every stiffener, and one change event is published
                // only after all are written; an empty selection writes and publishes nothing.
                foreach (var stiffener in _selectedStiffeners)
                {
                    SetUserSpanValue(stiffener, value);
                }
                PublishModelModified();
            }
        }

        private void PublishModelModified()
        {
            // Only the first stiffener's cross-section part is named in the event; without such a
            // part, a service container or an event aggregator, nothing is published.
            if (_selectedStiffeners?.FirstOrDefault()?.GetAncestor<ICrossSectionPart>() is not { } part)
            {
                return;
            }

            if (ServiceContainer.Current?.Resolve<IEventAggregator>() is not { } eventAggregator)
            {
                return;
            }

            eventAggregator.Publish(new CrossSectionChanged(CrossSectionChangeAction.GeometryChanged, CrossSectionChangeMode.Geometry, part));
        }

        /// <summary>
        /// NaN marks a rule value that has not been calculated; the setter raises a change
        /// notification even when the value is unchanged.
        /// </summary>
        private double _ruleValue = double.NaN;
        public double RuleValue
        {
            get => _ruleValue;
            set
            {
                _ruleValue = value;
                RaisePropertyChanged(nameof(RuleValue));
            }
        }

        public void InvalidateRuleValue()
        {
            RuleValue = double.NaN;
        }

        /// <summary>
        /// Null is returned when the stiffener has no value, so a missing override shows as empty
        /// rather than zero.
        /// </summary>
        protected static string GetSpanExpression(bool hasValue, double spanInmm)
        {
            return hasValue ? new LengthParameter {ValueInMillimeter = spanInmm}.Expression : null;
        }

        /// <summary>
        /// Parsing and unit handling of the expression are left to LengthParameter.
        /// </summary>
        protected static double GetSpanInmmFromExpression(string expression)
        {
            var lengthParameter = new LengthParameter(expression);
            return lengthParameter.ValueInMillimeter;
        }

        protected SpanEntryBase(IEnumerable<Stiffener> selectedStiffeners)
        {
            _selectedStiffeners = selectedStiffeners;
        }

        public bool ButtonPsmPositionsIsEnabled
        {
            get
            {
                if (_selectedStiffeners != null && _selectedStiffeners.ToList().Count > 0)
                {
                    // Only the first stiffener's type decides, so a mixed selection is judged by
                    // its first member.
                    var type = _selectedStiffeners.First().Type;
                    // Only isS is allowed
                    if (type == StiffenerType.IsW)
                    {
                        return false;
                    }
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// UserValueExpression is computed on each read, so callers must raise this after changing
        /// underlying stiffener values.
        /// </summary>
        public void RaiseUserExpressionChanged() => RaisePropertyChanged(nameof(UserValueExpression));

        protected void CheckUserSpanValues(SpanValues userSpanOverrides, bool checkShear, bool checkBending)
        {
            var shearIssue = false;
            if (checkShear)
            {
                // && binds tighter than ||, so the limit is the user span when one is set and the
                // rule value otherwise; e.g. Span 3000 with ShearSpan 3200 is flagged, and a NaN
                // rule value flags nothing because any comparison with NaN is false.
                if (userSpanOverrides.HasSpan && userSpanOverrides.ShearSpan > userSpanOverrides.Span ||
                    !userSpanOverrides.HasSpan && userSpanOverrides.ShearSpan > RuleValue)
                {
                    shearIssue = true;
                }
            }

            var bendingIssue = false;
            if (checkBending)
            {
                if (userSpanOverrides.HasSpan && userSpanOverrides.BendingSpan > userSpanOverrides.Span ||
                    !userSpanOverrides.HasSpan && userSpanOverrides.BendingSpan > RuleValue)
                {
                    bendingIssue = true;
                }
            }

            var newMessageText = "";
            // A combined problem shows one dialog, not two; the dialog is modal and appears before
            // the workspace message is added.
            if (bendingIssue & shearIssue)
            {
                MessageBox.Show("Shear and bending span are greater than span", "Stiffener span value", MessageBoxButton.OK, MessageBoxImage.Warning);
                newMessageText = "Shear and Bending span specified should be equal or less than span of stiffener. Please see rules Ch.3 Sec.7 [1.1].";
            }
            else if (bendingIssue)
            {
                MessageBox.Show("Bending span is greater than span", "Stiffener span value", MessageBoxButton.OK, MessageBoxImage.Warning);
                newMessageText = "Bending span specified should be equal or less than span of stiffener. Please see rules Ch.3 Sec.7 [1.1].";
            }
            else if (shearIssue)
            {
                MessageBox.Show("Shear span is greater than span", "Stiffener span value", MessageBoxButton.OK, MessageBoxImage.Warning);
                newMessageText = "Shear span specified should be equal or less than span of stiffener - spacing/2. Please see rules Ch.3 Sec.7 [1.1].";
            }

            // No message is logged when neither check found an issue or both checks were skipped.
            if (!string.IsNullOrEmpty(newMessageText))
            {
                PluginWorkspace.CurrentInstance()?.AddMessage(GALDALOR.Common.MessageType.Error, "Stiffener properties", newMessageText);
            }
        }
    }
}
