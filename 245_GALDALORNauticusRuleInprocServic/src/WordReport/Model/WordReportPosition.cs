/*
 * Represents one cross-section result as a selectable row in the report position list. At
 * construction it copies the frame, the position in metres and which analyses were selected. The
 * text properties show each flag as X or an empty string.
 */
using System;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.RuleInprocService.Model;

namespace GALDALOR.Nauticus.RuleInprocService.WordReport.Model
{
    public class WordReportPosition : Observable
    {
        /// <summary>
        /// Runs on every IsSelected assignment, even an unchanged one, before the change notice; a
        /// null action makes the setter throw.
        /// </summary>
        private readonly Action _isSelectedChangedAction;

        private bool _isSelected;

        public string Frame { get; set; }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                _isSelectedChangedAction.Invoke();
                RaisePropertyChanged(nameof(IsSelected));
            }
        }

        public string Selected => IsSelected
            ? "X"
            : string.Empty;

        public bool IsFatCalculated { get; }

        public string FatCalculated => IsFatCalculated
            ? "X"
            : string.Empty;

        public bool IsPreCalculated { get; }

        public string PreCalculated => IsPreCalculated
            ? "X"
            : string.Empty;

        public bool IsUlsCalculated { get; }

        public string UlsCalculated => IsUlsCalculated
            ? "X"
            : string.Empty;
    
        public double XPosInM { get;}

        public CrossSectionResult CrossSectionResult { get; }

        public WordReportPosition (CrossSectionResult crossSectionResult, Action isSelectedChangedAction)
        {
            Frame = crossSectionResult.FramePos;
            // The result gives its position in millimetres, so 12500 becomes 12.5.
            XPosInM = crossSectionResult.XPositionInmm/1000d;
            CrossSectionResult = crossSectionResult;
            // New rows start selected; the field is set directly, so the callback does not run
            // during construction.
            _isSelected = true;
            _isSelectedChangedAction = isSelectedChangedAction;
            IsFatCalculated = crossSectionResult.Analyses.FatigueAnalysis.IsSelected;
            IsPreCalculated = crossSectionResult.Analyses.PrescriptiveAnalysis.IsSelected;
            IsUlsCalculated = crossSectionResult.Analyses.UltimateStrengthAnalysis.IsSelected;
        }
    }
}
