/*
 * Holds one editable profile point: A and B coordinate expressions, an optional Radius expression,
 * a user-chosen segment type, a derived AutoType and a knuckle flag. One EventHandler, registered
 * through SetValueChanged, is attached to all three expressions. It is also invoked when
 * SegmentType or IsKnuckle change, so the owner hears about any edit from one place. AutoType is
 * written by the owning position's automatic classification. GetSegmentType and the display
 * properties combine it with SegmentType when the user left the choice on Automatic.
 */
using System;
using System.Runtime.CompilerServices;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class OuterShellViewModel_PointWithSegmentInfo: GALDALOR.Commons.Plugin.Model.Observable
    {
        private OuterShellViewModel_SegmentTypes _segmentType;
        private OuterShellViewModel_SegmentTypes _autoType;
        private bool _isSegmentAvailable;
        private bool _isKnuckle;

        private EventHandler _valueChanged;

        internal void SetValueChanged(EventHandler valueChanged)
        {
            // A null handler leaves everything unchanged. Removing the handler before adding it
            // stops a repeated call with the same handler from subscribing it twice to each
            // expression.
            if (valueChanged == null) return;
            A.ValueChanged -= valueChanged;
            B.ValueChanged -= valueChanged;
            Radius.ValueChanged -= valueChanged;

            A.ValueChanged += valueChanged;
            B.ValueChanged += valueChanged;
            Radius.ValueChanged += valueChanged;
            _valueChanged = valueChanged;
        }
        public HullExpression A { get; } = new HullExpression() { ThrowExceptions = false};
        public HullExpression B { get; } = new HullExpression() { ThrowExceptions = false};
        public HullExpression Radius { get; } = new HullExpression() { ThrowExceptions = false };

        public OuterShellViewModel_SegmentTypes SegmentType
        {
            get => _segmentType;
            set
            {
                _segmentType = value;
                RaisePropertyChanged(nameof(SegmentType));
                RaisePropertyChanged(nameof(SegmentTypeText));
                RaisePropertyChanged(nameof(IsRadiusEnabled));
                RaisePropertyChanged(() => IsKnuckleEnabled);
                // Invoked with null sender and arguments, so handlers cannot rely on either.
                _valueChanged?.Invoke(null, null);
            }
        }

        public OuterShellViewModel_SegmentTypes AutoType
        {
            get => _autoType;
            set
            {
                // Unlike SegmentType, setting this does not invoke the value-changed handler. The
                // automatic classification that runs while building a curve can therefore update
                // it without signalling an edit.
                _autoType = value;
                RaisePropertyChanged(nameof(AutoType));
                RaisePropertyChanged(nameof(SegmentTypeText));
                RaisePropertyChanged(nameof(IsRadiusEnabled));
                RaisePropertyChanged(nameof(IsKnuckleEnabled));
            }
        }

        public string SegmentTypeText
        {
            get
            {
                // Shows the resolved type in brackets only while the user choice is Automatic and
                // a concrete type was derived, e.g. "Automatic (Radius)".
                if (SegmentType == OuterShellViewModel_SegmentTypes.Automatic
                    && AutoType != OuterShellViewModel_SegmentTypes.Automatic)
                {
                    return SegmentType + " (" + AutoType + ")";
                }

                return SegmentType.ToString();
            }
        }

        public OuterShellViewModel_SegmentTypes GetSegmentType()
        {
            if (SegmentType != OuterShellViewModel_SegmentTypes.Automatic) return SegmentType;
            // Automatic with no derived type yet falls back to Spline.
            return AutoType == OuterShellViewModel_SegmentTypes.Automatic ? OuterShellViewModel_SegmentTypes.Spline : AutoType;
        }

        public bool IsKnuckle
        {
            get => _isKnuckle;
            set
            {
                // The guard skips the property notification and the value-changed handler when the
                // value is unchanged.
                if (value == _isKnuckle)
                {
                    return;
                }
                _isKnuckle = value;
                RaisePropertyChanged(nameof(IsKnuckle));
                _valueChanged?.Invoke(null, null);
            }
        }

        /// <summary>
        /// True for an explicit Radius, or for Automatic resolved to Radius; a knuckle is offered
        /// only when no radius applies.
        /// </summary>
        public bool IsRadiusEnabled => SegmentType == OuterShellViewModel_SegmentTypes.Radius ||
                                       (SegmentType == OuterShellViewModel_SegmentTypes.Automatic &&
                                        AutoType == OuterShellViewModel_SegmentTypes.Radius);
        public bool IsKnuckleEnabled => !IsRadiusEnabled;

        public bool IsSegmentAvailable
        {
            get => _isSegmentAvailable;
            set
            {
                _isSegmentAvailable = value;
                RaisePropertyChanged(nameof(IsSegmentAvailable));
            }
        }

        /// <summary>
        /// Used by the automatic circle fit to write a computed radius. The handler is detached
        /// from Radius and from _valueChanged for the write, and the finally block reattaches it
        /// even if setting ExpressionUI throws.
        /// </summary>
        public void SetRadiusWithoutValueChangedEvent(string radiusExpression)
        {
            var valueChanged = _valueChanged;

            _valueChanged = null;
            Radius.ValueChanged -= valueChanged;
            try
            {
                Radius.ExpressionUI = radiusExpression;
            }
            finally
            {
                Radius.ValueChanged += valueChanged;
                _valueChanged = valueChanged;
            }
        }
    }
}
