/*
 * Lets several selected stiffeners be edited at once for their connection, fatigue and main-frame
 * bracket values. Each getter checks the value across the stiffeners returned by
 * GetAllSelectedStiffeners. It shows the first stiffener's value only when all of them agree, and
 * otherwise returns an empty string, null or false. Setters write one value to every selected
 * stiffener, either inside a single undo scope opened on the first stiffener's ParentPart or
 * through a multi-property helper, and then notify listeners. The helpers are created and
 * initialized only in getters, so each setter depends on its getter having run at least once
 * before.
 */
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.Scantlings.Plugin.Helpers;
using GALDALOR.Nauticus.Scantlings.Plugin.Model.Span;
using QuantityTypes;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public partial class StiffenerPropertyViewModel : GALDALOR.Commons.Plugin.Model.Observable, IObservableGrid, IDisposable
    {
        /// <summary>
        /// End-connection distribution text shared by the whole selection, or an empty string when
        /// the stiffeners differ or nothing is selected.
        /// </summary>
        public string EndConnectionString
        {
            get
            {
                // String equality here is exact. For example, two stiffeners holding the same
                // distribution with different spacing or casing count as different, and the getter
                // then returns an empty string.
                if (this._selectedStiffeners.Count >= 1 && this.GetAllSelectedStiffeners(this._selectedStiffeners).All<Stiffener>((Func<Stiffener, bool>)(s => s.Connections.Value.EndConnectionDistributionString == this._selectedStiffeners[0].Connections.Value.EndConnectionDistributionString)))
                    return this._selectedStiffeners[0].Connections.Value.EndConnectionDistributionString;
                return string.Empty;
            }
            set
            {
                // An empty selection or a string rejected by ValidateDistributionString is dropped
                // silently. No model change and no notification happen in that case.
                if (!this._selectedStiffeners.Any<Stiffener>() || !GirdersAndBulkheads.Plugin.Model.EndConnectionDistribution.ValidateDistributionString(value))
                    return;

                // Opening the scope on the first stiffener's ParentPart groups the writes to every
                // selected stiffener into one undo step.
                using (var scope = this._selectedStiffeners[0].ParentPart.BeginUndoScope())
                {
                    foreach (Stiffener selectedStiffener in this.GetAllSelectedStiffeners(this._selectedStiffeners))
                        selectedStiffener.Connections.Value.EndConnectionDistributionString = value;
                    // Complete is reached only after every stiffener has been written.
                    scope.Complete();
                }
                // This setter raises its own PropertyChanged instead of calling
                // PublishModelModified, as the other setters do.
                this.RaisePropertyChanged("EndConnectionString");
            }
        }

        public double? DistStiffEdgeAndFaceEnd
        {
            get
            {
                // Values are compared against the first stiffener within Tolerance.Default, not
                // exactly. Values that differ by less than the tolerance count as equal, and the
                // first stiffener's value is shown.
                if (this._selectedStiffeners.Count >= 1 && this.GetAllSelectedStiffeners(this._selectedStiffeners).All<Stiffener>((Func<Stiffener, bool>)(x => Math.Abs(x.Connections.Value.GetDistStiffEdgeAndFaceEnd() - this._selectedStiffeners.First<Stiffener>().Connections.Value.GetDistStiffEdgeAndFaceEnd()) < Tolerance.Default)))
                    return new double?(this._selectedStiffeners.First<Stiffener>().Connections.Value.GetDistStiffEdgeAndFaceEnd());
                // Returns an empty nullable when the values disagree, so the grid shows a blank
                // cell rather than one of the values.
                return new double?();
            }
            set
            {
                if (!this._selectedStiffeners.Any<Stiffener>())
                    return;
                using (var scope = this._selectedStiffeners[0].ParentPart.BeginUndoScope())
                {
                    foreach (Stiffener selectedStiffener in this.GetAllSelectedStiffeners(this._selectedStiffeners))
                    {
                        // Clearing the field does not write null. A null input stores the fixed
                        // value 8.0 on every selected stiffener.
                        if (value.HasValue)
                            selectedStiffener.Connections.Value.SetDistStiffEdgeAndFaceEnd(new double?(value.Value));
                        else
                            selectedStiffener.Connections.Value.SetDistStiffEdgeAndFaceEnd(new double?(8.0));
                    }
                    scope.Complete();
                }
                PublishModelModified();
            }
        }

        public double? StressFactor
        {
            get
            {
                // Two nullable factors match only when both their values and their HasValue flags
                // agree. For example, null against 0.0 gives GetValueOrDefault 0 == 0 but HasValue
                // false != true, so they do not match and the getter returns null.
                if (this._selectedStiffeners.Count >= 1 && this.GetAllSelectedStiffeners(this._selectedStiffeners).All<Stiffener>((Func<Stiffener, bool>)(x =>
                {
                    double? stressFactor1 = x.Connections.Value.GetStressFactor();
                    double? stressFactor2 = this._selectedStiffeners.First<Stiffener>().Connections.Value.GetStressFactor();
                    if (stressFactor1.GetValueOrDefault() == stressFactor2.GetValueOrDefault())
                        return stressFactor1.HasValue == stressFactor2.HasValue;
                    return false;
                })))
                    return this._selectedStiffeners.First<Stiffener>().Connections.Value.GetStressFactor();
                return new double?();
            }
            set
            {
                if (!this._selectedStiffeners.Any<Stiffener>())
                    return;
                using (var scope = this._selectedStiffeners[0].ParentPart.BeginUndoScope())
                {
                    foreach (Stiffener selectedStiffener in this.GetAllSelectedStiffeners(this._selectedStiffeners))
                        selectedStiffener.Connections.Value.SetStressFactor(value);
                    scope.Complete();
                    // Here PublishModelModified is called inside the undo scope, before the scope
                    // is disposed.
                    PublishModelModified();
                }
            }
        }

        public double? ThicknessCorrection
        {
            get
            {
                // Uses the same nullable match as StressFactor: a missing thickness effect never
                // matches a stored 0.0.
                if (this._selectedStiffeners.Count >= 1 && this.GetAllSelectedStiffeners(this._selectedStiffeners).All<Stiffener>((Func<Stiffener, bool>)(x =>
                {
                    double? thicknessEffect1 = x.Connections.Value.GetThicknessEffect();
                    double? thicknessEffect2 = this._selectedStiffeners.First<Stiffener>().Connections.Value.GetThicknessEffect();
                    if (thicknessEffect1.GetValueOrDefault() == thicknessEffect2.GetValueOrDefault())
                        return thicknessEffect1.HasValue == thicknessEffect2.HasValue;
                    return false;
                })))
                    return this._selectedStiffeners.First<Stiffener>().Connections.Value.GetThicknessEffect();
                return new double?();
            }
            set
            {
                if (!this._selectedStiffeners.Any<Stiffener>())
                    return;
                using (var scope = this._selectedStiffeners[0].ParentPart.BeginUndoScope())
                {
                    foreach (Stiffener selectedStiffener in this.GetAllSelectedStiffeners(this._selectedStiffeners))
                        selectedStiffener.Connections.Value.SetThicknessEffect(value);
                    scope.Complete();
                }
                this.PublishModelModified();
            }
        }

        public bool FatigueDisregardMeanStress
        {
            get
            {
                // With nothing selected the getter returns false and leaves the helper
                // uninitialized.
                if (this._selectedStiffeners.Count == 0)
                    return false;
                if (this._fatigueDisregardMeanStress == null)
                    this._fatigueDisregardMeanStress = new BoolParameterMultiProperty();
                // The helper is re-initialized on every read with the first stiffener's parameter
                // and the list of all selected ones. This keeps it tied to the current selection
                // after the selection changes.
                this._fatigueDisregardMeanStress.Initialize(this, this._selectedStiffeners[0].FatigueDisregardMeanStressProperty, this.GetAllSelectedStiffeners(this._selectedStiffeners).Select<Stiffener, GALDALOR.Commons.Plugin.Service.Model.BoolParameter>((Func<Stiffener, GALDALOR.Commons.Plugin.Service.Model.BoolParameter>)(s => s.FatigueDisregardMeanStressProperty)).ToList<GALDALOR.Commons.Plugin.Service.Model.BoolParameter>());
                return this._fatigueDisregardMeanStress.GetValue();
            }
            set
            {
                using (new SuspendDataFlowServiceScope(true, false))
                    this._fatigueDisregardMeanStress?.SetValue(value);
                this.PublishModelModified();
            }
        }

        public int? CorrFactorWarpingEffect
        {
            get
            {
                // Warping factors are ints, so they are compared exactly; any difference gives a
                // null result.
                if (this._selectedStiffeners.Count >= 1 && this.GetAllSelectedStiffeners(this._selectedStiffeners).All<Stiffener>((Func<Stiffener, bool>)(x => x.Connections.Value.GetWarpingEffectFactor() == this._selectedStiffeners[0].Connections.Value.GetWarpingEffectFactor())))
                    return new int?(this._selectedStiffeners[0].Connections.Value.GetWarpingEffectFactor());
                return new int?();
            }
            set
            {
                // Null input is ignored here, unlike StressFactor, so the factor can't be cleared
                // through this property.
                if (!this._selectedStiffeners.Any<Stiffener>() || !value.HasValue)
                    return;
                using (var scope = this._selectedStiffeners[0].ParentPart.BeginUndoScope())
                {
                    foreach (Stiffener selectedStiffener in this.GetAllSelectedStiffeners(this._selectedStiffeners))
                        selectedStiffener.Connections.Value.SetWarpingEffectFactor(value.Value);
                    scope.Complete();
                }
                this.PublishModelModified();
            }
        }

        public bool IsNotTBar
        {
            get
            {
                // An empty or null-headed selection counts as "not T-bar" and returns true.
                if (this._selectedStiffeners != null && this._selectedStiffeners.Count != 0 && this._selectedStiffeners.First<Stiffener>() != null)
                {
                    Hull.ProfileLibrary.ObjectModel.StiffenerProfile stiffenerProfile = StiffenerProfileUtils.GetStiffenerProfile(this._selectedStiffeners.First<Stiffener>());

                    // The first stiffener decides right away if it has no resolvable profile or a
                    // non-T profile.
                    if (stiffenerProfile == null || stiffenerProfile.Category != Hull.ProfileLibrary.ObjectModel.ProfileCategory.TprofilesCategory)
                        return true;

                    if (this._selectedStiffeners.Count >= 1)
                    {
                        foreach (Stiffener selectedStiffener in this.GetAllSelectedStiffeners(this._selectedStiffeners))
                        {
                            Hull.ProfileLibrary.ObjectModel.StiffenerProfile stiffenerProfile2 = StiffenerProfileUtils.GetStiffenerProfile(selectedStiffener);

                            // Stiffeners whose profile resolves to null are skipped here. For
                            // example, a first T profile, a second unresolved profile and a third
                            // T profile give false, while a first T profile and a second L profile
                            // give true.
                            if (stiffenerProfile2 != null && stiffenerProfile2.Category != Hull.ProfileLibrary.ObjectModel.ProfileCategory.TprofilesCategory)
                                return true;
                        }
                    }
                    // Reached only when the first stiffener is T and every other resolvable
                    // profile is T as well.
                    return false;
                }
                return true;
            }
        }

        public bool IsUnsymmetricalStiffener
        {
            get
            {
                if (this._selectedStiffeners != null && this._selectedStiffeners.Count != 0 && this._selectedStiffeners.First<Stiffener>() != null)
                {
                    Hull.ProfileLibrary.ObjectModel.StiffenerProfile stiffenerProfile = StiffenerProfileUtils.GetStiffenerProfile(this._selectedStiffeners.First<Stiffener>());
                    // A first stiffener with no profile returns true here, while in the loop below
                    // unresolved profiles are ignored.
                    if (stiffenerProfile == null)
                        return true;
                    // Only T and L categories avoid this early true. For example, a first L
                    // profile passes on to the loop, and any other category returns true.
                    if (stiffenerProfile.Category != Hull.ProfileLibrary.ObjectModel.ProfileCategory.TprofilesCategory && stiffenerProfile.Category != Hull.ProfileLibrary.ObjectModel.ProfileCategory.LprofilesCategory)
                        return true;

                    if (this._selectedStiffeners.Count >= 1)
                    {
                        foreach (Stiffener selectedStiffener in this.GetAllSelectedStiffeners(this._selectedStiffeners))
                        {
                            Hull.ProfileLibrary.ObjectModel.StiffenerProfile stiffenerProfile2 = StiffenerProfileUtils.GetStiffenerProfile(selectedStiffener);

                            // Any later stiffener with a resolvable profile outside T and L makes
                            // the result true.
                            if (stiffenerProfile2 != null && stiffenerProfile2.Category != Hull.ProfileLibrary.ObjectModel.ProfileCategory.TprofilesCategory && stiffenerProfile2.Category != Hull.ProfileLibrary.ObjectModel.ProfileCategory.LprofilesCategory)
                                return true;
                        }
                    }
                    // False means that the first profile and every resolvable profile in the
                    // selection are T or L.
                    return false;
                }
                return true;
            }
        }

        public SpanEntries SpanEntries { get; private set; }

        public ObservableCollection<StiffenerSpanVM> Spans { get; }

        public ObservableCollection<StiffenerConnectionVM> Connections { get; }

        /// <summary>
        /// Built anew on each enumeration by flattening every connection view model's Previews, so
        /// nothing is cached between reads.
        /// </summary>
        public IEnumerable<StiffenerConnectionPreview> ConnectionPreviews => this.Connections.SelectMany<StiffenerConnectionVM, StiffenerConnectionPreview>((Func<StiffenerConnectionVM, IEnumerable<StiffenerConnectionPreview>>)(c => c.Previews));

        public bool IsMainFrame
        {
            get
            {
                // This explicit check is needed because All returns true on an empty sequence.
                // Without it, an empty selection would count as a main frame.
                if (this._selectedStiffeners.Count == 0)
                    return false;
                // Every selected stiffener needs both end brackets and the main-frame flag. A
                // single ordinary stiffener in the selection hides the main-frame section.
                return this.GetAllSelectedStiffeners(this._selectedStiffeners).All<Stiffener>((Func<Stiffener, bool>)(stiffener => stiffener.MainFrameEndBrackets != null && stiffener.IsMainFrameStiffener));
            }
        }

        /// <summary>
        /// Collapsed, rather than Hidden, removes the main-frame controls from the layout when the
        /// selection is not entirely main frames.
        /// </summary>
        public Visibility ShowMainFrameValues => !this.IsMainFrame ? Visibility.Collapsed : Visibility.Visible;

        public MainFrameWebHeightOptions MainFrameUpperWebHeightSelectedOption
        {
            get
            {
                // Reading the option refreshes the field from CalculateUpperBracketWebHeight.
                // EnableUpperBracketWebHeightInput reads that field, so it follows the last get or
                // set of this property.
                this._mainFrameUpperWebHeightSelectedOption = !this.CalculateUpperBracketWebHeight ? MainFrameWebHeightOptions.UserOverrideValueUsed : MainFrameWebHeightOptions.CalculateFromGeometry;
                return this._mainFrameUpperWebHeightSelectedOption;
            }
            set
            {
                this._mainFrameUpperWebHeightSelectedOption = value;
                // Writing the option pushes the matching boolean to every selected stiffener
                // through CalculateUpperBracketWebHeight.
                this.CalculateUpperBracketWebHeight = value == MainFrameWebHeightOptions.CalculateFromGeometry;
                // The enable flag depends on the field just written, so the view is told to read
                // it again.
                this.RaisePropertyChanged("EnableUpperBracketWebHeightInput");
            }
        }

        public MainFrameWebHeightOptions MainFrameLowerWebHeightSelectedOption
        {
            get
            {
                // Same pattern as the upper option: the getter derives the option from
                // CalculateLowerBracketWebHeight and stores it for
                // EnableLowerBracketWebHeightInput.
                this._mainFrameLowerWebHeightSelectedOption = !this.CalculateLowerBracketWebHeight ? MainFrameWebHeightOptions.UserOverrideValueUsed : MainFrameWebHeightOptions.CalculateFromGeometry;
                return this._mainFrameLowerWebHeightSelectedOption;
            }
            set
            {
                this._mainFrameLowerWebHeightSelectedOption = value;
                // Choosing CalculateFromGeometry sets the flag to true, and the user override sets
                // it to false.
                this.CalculateLowerBracketWebHeight = value == MainFrameWebHeightOptions.CalculateFromGeometry;
                this.RaisePropertyChanged("EnableLowerBracketWebHeightInput");
            }
        }

        public bool CalculateUpperBracketWebHeight
        {
            get
            {
                if (this._selectedStiffeners.Count == 0)
                    return false;
                // If any selected stiffener lacks end brackets, false is returned before the
                // helper is touched. This keeps the Initialize call from dereferencing a null
                // MainFrameEndBrackets.
                if (this._selectedStiffeners.Any<Stiffener>((Func<Stiffener, bool>)(p => p.MainFrameEndBrackets == null)))
                    return false;
                if (this._calculateUpperBracketWebHeight == null)
                    this._calculateUpperBracketWebHeight = new BoolParameterMultiProperty();
                // Re-initialized on each read, so the helper always wraps the current selection's
                // upper-bracket flags.
                this._calculateUpperBracketWebHeight.Initialize(this, this._selectedStiffeners[0].MainFrameEndBrackets.CalculateUpperBracketWebHeight, this.GetAllSelectedStiffeners(this._selectedStiffeners).Select<Stiffener, GALDALOR.Commons.Plugin.Service.Model.BoolParameter>((Func<Stiffener, GALDALOR.Commons.Plugin.Service.Model.BoolParameter>)(s => s.MainFrameEndBrackets.CalculateUpperBracketWebHeight)).ToList<GALDALOR.Commons.Plugin.Service.Model.BoolParameter>());
                return this._calculateUpperBracketWebHeight.GetValue();
            }
            set
            {
                using (new SuspendDataFlowServiceScope(true, false))
                    this._calculateUpperBracketWebHeight?.SetValue(value);
                this.PublishModelModified();
            }
        }

        public bool CalculateLowerBracketWebHeight
        {
            get
            {
                if (this._selectedStiffeners.Count == 0)
                    return true;
                // Stiffeners without brackets give false, which the option getter turns into
                // UserOverrideValueUsed.
                if (this._selectedStiffeners.Any<Stiffener>((Func<Stiffener, bool>)(p => p.MainFrameEndBrackets == null)))
                    return false;
                if (this._calculateLowerBracketWebHeight == null)
                    this._calculateLowerBracketWebHeight = new BoolParameterMultiProperty();
                // Collects every selected stiffener's lower-bracket flag so that SetValue can
                // write them all.
                this._calculateLowerBracketWebHeight.Initialize(this, this._selectedStiffeners[0].MainFrameEndBrackets.CalculateLowerBracketWebHeight, this.GetAllSelectedStiffeners(this._selectedStiffeners).Select<Stiffener, GALDALOR.Commons.Plugin.Service.Model.BoolParameter>((Func<Stiffener, GALDALOR.Commons.Plugin.Service.Model.BoolParameter>)(s => s.MainFrameEndBrackets.CalculateLowerBracketWebHeight)).ToList<GALDALOR.Commons.Plugin.Service.Model.BoolParameter>());
                return this._calculateLowerBracketWebHeight.GetValue();
            }
            set
            {
                using (new SuspendDataFlowServiceScope(true, false))
                    this._calculateLowerBracketWebHeight?.SetValue(value);
                this.PublishModelModified();
            }
        }

        /// <summary>
        /// Read-only and derived from the stored option field, not from the model, so it changes
        /// only after the option property is read or set.
        /// </summary>
        public bool EnableUpperBracketWebHeightInput => this._mainFrameUpperWebHeightSelectedOption == MainFrameWebHeightOptions.UserOverrideValueUsed;

        public bool EnableLowerBracketWebHeightInput => this._mainFrameLowerWebHeightSelectedOption == MainFrameWebHeightOptions.UserOverrideValueUsed;

        public string UpperBracketLaString
        {
            get
            {
                // Both guards return an empty string, so the text box shows blank for an empty
                // selection or one that has stiffeners without brackets.
                if (this._selectedStiffeners.Count == 0)
                    return string.Empty;
                if (this._selectedStiffeners.Any<Stiffener>((Func<Stiffener, bool>)(p => p.MainFrameEndBrackets == null)))
                    return string.Empty;
                if (this._upperBracketLaParameter == null)
                    this._upperBracketLaParameter = new LengthParameterMultiProperty();
                // The helper wraps the first stiffener's UpperBracketLa length parameter together
                // with the whole selection's. GetExpression then yields the text shown in the
                // grid.
                this._upperBracketLaParameter.Initialize(this, this._selectedStiffeners[0].MainFrameEndBrackets?.UpperBracketLa, this.GetAllSelectedStiffeners(this._selectedStiffeners).Select<Stiffener, GALDALOR.Commons.Plugin.Service.Model.LengthParameter>((Func<Stiffener, GALDALOR.Commons.Plugin.Service.Model.LengthParameter>)(s => s.MainFrameEndBrackets?.UpperBracketLa)).ToList<GALDALOR.Commons.Plugin.Service.Model.LengthParameter>());
                return this._upperBracketLaParameter.GetExpression();
            }
            set
            {
                // Text that fails ValidateExpression is ignored without a notification, so the
                // model keeps its previous expression.
                if (!StiffenerMainFrameEndBrackets.ValidateExpression(value))
                    return;
                using (new SuspendDataFlowServiceScope(true, false))
                    this._upperBracketLaParameter?.SetExpression(value);
                this.PublishModelModified();
            }
        }

        public string UpperBracketLbString
        {
            get
            {
                if (this._selectedStiffeners.Count == 0)
                    return string.Empty;
                if (this._selectedStiffeners.Any<Stiffener>((Func<Stiffener, bool>)(p => p.MainFrameEndBrackets == null)))
                    return string.Empty;
                if (this._upperBracketLbParameter == null)
                    this._upperBracketLbParameter = new LengthParameterMultiProperty();
                // Same multi-stiffener wrapping as UpperBracketLaString, applied to the
                // UpperBracketLb length parameter.
                this._upperBracketLbParameter.Initialize(this, this._selectedStiffeners[0].MainFrameEndBrackets?.UpperBracketLb, this.GetAllSelectedStiffeners(this._selectedStiffeners).Select<Stiffener, GALDALOR.Commons.Plugin.Service.Model.LengthParameter>((Func<Stiffener, GALDALOR.Commons.Plugin.Service.Model.LengthParameter>)(s => s.MainFrameEndBrackets?.UpperBracketLb)).ToList<GALDALOR.Commons.Plugin.Service.Model.LengthParameter>());
                return this._upperBracketLbParameter.GetExpression();
            }
            set
            {
                // Uses the same expression check as the other bracket lengths, so all of them
                // accept the same kind of input.
                if (!StiffenerMainFrameEndBrackets.ValidateExpression(value))
                    return;
                using (new SuspendDataFlowServiceScope(true, false))
                    this._upperBracketLbParameter?.SetExpression(value);
                this.PublishModelModified();
            }
        }

        public string UpperBracketWebHeightString
        {
            get
            {
                if (this._selectedStiffeners.Count == 0)
                    return string.Empty;
                if (this._selectedStiffeners.Any<Stiffener>((Func<Stiffener, bool>)(p => p.MainFrameEndBrackets == null)))
                    return string.Empty;
                if (this._upperBracketWebHeightParameter == null)
                    this._upperBracketWebHeightParameter = new LengthParameterMultiProperty();
                // Wraps the stored web-height expression whether or not
                // CalculateUpperBracketWebHeight is set. The enable flag only controls whether the
                // input can be edited.
                this._upperBracketWebHeightParameter.Initialize(this, this._selectedStiffeners[0].MainFrameEndBrackets?.UpperBracketWebHeight, this.GetAllSelectedStiffeners(this._selectedStiffeners).Select<Stiffener, GALDALOR.Commons.Plugin.Service.Model.LengthParameter>((Func<Stiffener, GALDALOR.Commons.Plugin.Service.Model.LengthParameter>)(s => s.MainFrameEndBrackets?.UpperBracketWebHeight)).ToList<GALDALOR.Commons.Plugin.Service.Model.LengthParameter>());
                return this._upperBracketWebHeightParameter.GetExpression();
            }
            set
            {
                // Invalid web-height text is dropped before any write, so the previous expression
                // stays in force.
                if (!StiffenerMainFrameEndBrackets.ValidateExpression(value))
                    return;
                using (new SuspendDataFlowServiceScope(true, false))
                    this._upperBracketWebHeightParameter?.SetExpression(value);
                this.PublishModelModified();
            }
        }

        public string UpperBracketWebThicknessString
        {
            get
            {
                if (this._selectedStiffeners.Count == 0)
                    return string.Empty;
                if (this._selectedStiffeners.Any<Stiffener>((Func<Stiffener, bool>)(p => p.MainFrameEndBrackets == null)))
                    return string.Empty;
                if (this._upperBracketWebThicknessParameter == null)
                    this._upperBracketWebThicknessParameter = new LengthParameterMultiProperty();
                // Web thickness follows the same LengthParameterMultiProperty pattern as the other
                // upper-bracket dimensions.
                this._upperBracketWebThicknessParameter.Initialize(this, this._selectedStiffeners[0].MainFrameEndBrackets?.UpperBracketWebThickness, this.GetAllSelectedStiffeners(this._selectedStiffeners).Select<Stiffener, GALDALOR.Commons.Plugin.Service.Model.LengthParameter>((Func<Stiffener, GALDALOR.Commons.Plugin.Service.Model.LengthParameter>)(s => s.MainFrameEndBrackets?.UpperBracketWebThickness)).ToList<GALDALOR.Commons.Plugin.Service.Model.LengthParameter>());
                return this._upperBracketWebThicknessParameter.GetExpression();
            }
            set
            {
                // Expressions that fail validation leave every stiffener's web thickness
                // unchanged.
                if (!StiffenerMainFrameEndBrackets.ValidateExpression(value))
                    return;
                // Writes made with the helper happen inside a SuspendDataFlowServiceScope. That
                // scope is disposed before PublishModelModified runs.
                using (new SuspendDataFlowServiceScope(true, false))
                    this._upperBracketWebThicknessParameter?.SetExpression(value);
                this.PublishModelModified();
            }
        }
    }
}
