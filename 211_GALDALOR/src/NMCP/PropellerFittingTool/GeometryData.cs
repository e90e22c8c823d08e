/*
 * Holds the cone, shaft and hub dimensions of a propeller fitting as bindable inputs and derives
 * dependent values from them. LengthFrictionArea and OuterHubDiameterForeEnd fall back to
 * LengthCone and OuterHubDiameterAftEnd while unset, and setting either base value clears the
 * override. Co, the taper, comes either from Coi or from the two cone diameters over the cone
 * length. Setters raise change notices for the properties that depend on them, and Validate adds
 * the cross-field rule that Lf must not exceed L.
 */
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.MVVM;
using System.Xml.Serialization;

namespace GALDALOR.NMCP.PropellerFittingTool
{
    public class GeometryData: NotifyPropertyChangedBase
    {
        private Length _lengthCone;
        [RequiredAndLargerThanZero]
        [ParameterDescription(DisplayName ="Length of cone", Symbol = "L")]
        public Length LengthCone
        {
            get => _lengthCone;
            set
            {
                // The body runs only on a real change, so assigning the current value neither
                // clears Lf nor raises notices.
                if (_lengthCone != value)
                {
                    _lengthCone = value;
                    // Going through the setter clears any user-entered Lf, so Lf reads as the new
                    // L again. That setter only notifies if Lf was non-null, so the next line
                    // announces the changed value in every case.
                    LengthFrictionArea = null;
                    OnPropertyChanged(() => LengthFrictionArea);
                    OnPropertyChanged(() => Co);
                }
            }
        }
        private Length _lengthFrictionArea;
        [LargerThanZero]
        [ParameterDescription(DisplayName ="Length of friction area", Symbol = "Lf")]
        public Length LengthFrictionArea
        {
            get
            {
                // A null backing field means Lf was never set or was cleared. Example: with L =
                // 600 and no Lf entered, Lf reads 600.
                if (_lengthFrictionArea != null)
                {
                    return _lengthFrictionArea;
                }
                else
                {
                    return LengthCone;
                }
            }
            set
            {
                if (_lengthFrictionArea != value)
                {
                    _lengthFrictionArea = value;
                    OnPropertyChanged(() => LengthFrictionArea);
                }
            }
        }

        private Length _innerDiameterOfShaft;
        [RequiredAndLargerEqualThanZero]
        [ParameterDescription(DisplayName ="Inner diameter of shaft.", Symbol = "D")]
        public Length InnerDiameterOfShaft
        {
            get => _innerDiameterOfShaft;
            set
            {
                if (_innerDiameterOfShaft != value)
                {
                    _innerDiameterOfShaft = value;
                    OnPropertyChanged(() => InnerDiameterOfShaft);
                    // A cleared or zero shaft inner diameter resets the liner inner diameter to a
                    // zero Length. The change is announced here because that auto-property raises
                    // no notice of its own.
                    if (_innerDiameterOfShaft == null || _innerDiameterOfShaft.Amount == 0)
                    {
                        InnerDiameterOfCompressionLiner = new Length(0);
                        OnPropertyChanged(() => InnerDiameterOfCompressionLiner);
                    }
                }
            }
        }
        private Length _smallerDiameterOfCone;
        [RequiredAndLargerThanZero]
        [ParameterDescription(DisplayName = "Smaller diameter of cone. If unknown, leave it empty.", Symbol = "D1")]
        public Length SmallerDiameterOfCone
        {
            get => _smallerDiameterOfCone;
            set
            {
                if (_smallerDiameterOfCone != value)
                {
                    _smallerDiameterOfCone = value;
                    // Either diameter decides whether Coi is used, so both IsCoiEnabled and Co are
                    // announced.
                    OnPropertyChanged(() => IsCoiEnabled);
                    OnPropertyChanged(() => Co);
                }
            }
        }
        private Length _biggerDiameterOfCone;
        [RequiredAndLargerThanZero]
        [ParameterDescription(DisplayName = "Bigger diameter of cone. If unknown, leave it empty.", Symbol = "D2", ValidationScope = "D2 Length")]
        public Length BiggerDiameterOfCone
        {
            get => _biggerDiameterOfCone;
            set
            {
                if (_biggerDiameterOfCone != value)
                {
                    _biggerDiameterOfCone = value;
                    OnPropertyChanged(() => IsCoiEnabled);
                    OnPropertyChanged(() => Co);
                }
            }
        }

        /// <summary>
        /// The denominator of a 1:Coi taper. A value of 0 counts as not given.
        /// </summary>
        private double _coi;
        [ParameterDescription(DisplayName = "Taper 1:Coi. If unknown, leave it empty.", Symbol = "Coi")]
        public double Coi
        {
            get => _coi;
            set
            {
                if (_coi != value)
                {
                    _coi = value;
                    OnPropertyChanged(() => Co);
                }
            }
        }

        [ParameterDescription(DisplayName ="Taper of the cone", Symbol = "Co")]
        public double Co
        {
            get
            {
                // Coi wins only when it is non-zero and a diameter is missing. Example: Coi = 15
                // with D1 unset gives Co = 1/15 ≈ 0.0667.
                if (Coi != 0 && IsCoiEnabled)
                {
                    return 1 / Coi;
                }
                else
                {
                    // With both diameters present, any Coi is ignored. Example: D2 = 400, D1 =
                    // 360, L = 600 gives (400 − 360) / 600 ≈ 0.0667. A null input or a zero L
                    // yields 0 instead of dividing.
                    if (BiggerDiameterOfCone != null && SmallerDiameterOfCone != null && LengthCone != null && LengthCone.Amount != 0)
                    {
                        return (BiggerDiameterOfCone - SmallerDiameterOfCone) / LengthCone;
                    }
                    else
                    {
                        return 0;
                    }
                }

            }
        }

        /// <summary>
        /// True when at least one cone diameter is null, which is exactly when Co may use Coi.
        /// </summary>
        public bool IsCoiEnabled => SmallerDiameterOfCone == null || BiggerDiameterOfCone == null;

        private Length _outerHubDiameterAftEnd;
        [RequiredAndLargerThanZero]
        [ParameterDescription(DisplayName ="Outer hub diameter, aft end", Symbol = "D3")]
        public Length OuterHubDiameterAftEnd
        {
            get => _outerHubDiameterAftEnd;
            set
            {
                if (_outerHubDiameterAftEnd != value)
                {
                    _outerHubDiameterAftEnd = value;
                    // Same pattern as LengthCone: clears the fore-end override so D4 follows D3.
                    OuterHubDiameterForeEnd = null;
                    OnPropertyChanged(() => OuterHubDiameterForeEnd);
                }
            }
        }

        private Length _outerHubDiameterForeEnd;
        [LargerThanZero]
        [ParameterDescription(DisplayName ="Outer hub diameter, fore end", Symbol = "D4")]
        public Length OuterHubDiameterForeEnd
        {
            get
            {
                if (_outerHubDiameterForeEnd != null)
                {
                    return _outerHubDiameterForeEnd;
                }
                else
                {
                    return OuterHubDiameterAftEnd;
                }
            }
            set
            {
                if (_outerHubDiameterForeEnd != value)
                {
                    _outerHubDiameterForeEnd = value;
                    OnPropertyChanged(() => OuterHubDiameterForeEnd);
                }
            }
        }
        /// <summary>
        /// This is a plain auto-property with no notice. The InnerDiameterOfShaft setter writes it
        /// and announces it itself.
        /// </summary>
        [LargerThanZero]
        [ParameterDescription(DisplayName ="Inner diameter of compression liner. \r\nIf no liner, leave it empty.", Symbol = "Ds")]
        public Length InnerDiameterOfCompressionLiner { get; set; }

        [LargerThanZero]
        [ParameterDescription(DisplayName ="Interference (liner-shaft).", Symbol = "Kms")]
        public Length Interference { get; set; }

        /// <summary>
        /// Only LengthFrictionArea is checked. Because an unset Lf reads as L, it can fail only
        /// when an explicit Lf exceeds L. An empty string means no error.
        /// </summary>
        protected override string Validate(string propertyName)
        {
            // in case that Lf is larger than L.
            if (ReflectionHelper.GetName(() => LengthFrictionArea) == propertyName && LengthFrictionArea != null && LengthCone != null && LengthFrictionArea > LengthCone)
            {
                return FormatEqualOrLessThanError(() => LengthFrictionArea, () => LengthCone);
            }
            return string.Empty;
        }

        /// <summary>
        /// XmlSerializer skips this reference, so a deserialized instance has it null until it is
        /// assigned.
        /// </summary>
        [XmlIgnore]
        public KeywayData KeywayData { get; set; }
    }
}
