/*
 * Holds the keyway inputs of the fitting together with links to the related geometry and advanced
 * data. Toggling HasKeywayConnection notifies and triggers a recheck on AdvancedData. The
 * remaining inputs are plain auto-properties that raise no notices. Validate checks two of them
 * against GeometryData and returns an empty string when it finds no error.
 */
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.MVVM;
using System.Xml.Serialization;

namespace GALDALOR.NMCP.PropellerFittingTool
{
    public class KeywayData: NotifyPropertyChangedBase
    {
        private bool _hasKeywayConnection;
        [ParameterDescription(DisplayName ="Has a keyway connection?")]
        public bool HasKeywayConnection
        {
            get => _hasKeywayConnection;
            set
            {
                if(_hasKeywayConnection != value)
                {
                    _hasKeywayConnection = value;
                    OnPropertyChanged(() => HasKeywayConnection);
                    // The axial-force inputs are rechecked whenever the keyway choice changes;
                    // the recheck is skipped while AdvancedData is not yet assigned.
                    AdvancedData?.UpdateIsAxialForInputsValid();
                }
            }
        }
        /// <summary>
        /// This and the following inputs are plain auto-properties, so changing one raises no
        /// change notice by itself.
        /// </summary>
        [LargerThanZero]
        [ParameterDescription(DisplayName ="Effective length of the key", Symbol = "Leff")]
        public Length EffectiveLength { get; set; }

        [LargerThanZero]
        [ParameterDescription(DisplayName ="Breadth of the keyway", Symbol = "B")]
        public Length Breadth { get; set; }

        [LargerThanZero]
        [ParameterDescription(DisplayName ="Keyway fillet radius in shaft", Symbol = "Rs")]
        public Length FilletRadiusShaft { get; set; }

        [LargerThanZero]
        [ParameterDescription(DisplayName ="Keyway fillet radius in hub", Symbol = "Rb")]
        public Length FilletRadiusHub { get; set; }

        [LargerThanZero]
        [ParameterDescription(DisplayName ="Center depth of the keyway in shaft", Symbol = "Hcs")]
        public Length CenterDepthShaft { get; set; }

        [LargerThanZero]
        [ParameterDescription(DisplayName ="Center depth of the keyway in hub", Symbol = "Hcb")]
        public Length CenterDepthHub { get; set; }

        /// <summary>
        /// Its ValidationScope value is the same one that BiggerDiameterOfCone in GeometryData
        /// carries.
        /// </summary>
        [LargerThanZero]
        [ParameterDescription(DisplayName = "Distance between key and fore end of cone, if known", Symbol = "Length", ValidationScope = "D2 Length")]
        public Length DistanceKeyAndForeEndCone { get; set; }

        [LargerThanZero]
        [ParameterDescription(DisplayName = "Length of the hollow space at the end of the key", Symbol = "Lt")]
        public Length LengthHollowSpaceEndKey { get; set; }

        [LargerThanZero]
        [ParameterDescription(DisplayName = "Tensile strength of key material", Symbol = "Sigbk")]
        public ForcePerUnitArea TensileStrengthKeyMaterial { get; set; }

        [LargerThanZero]
        [ParameterDescription(DisplayName = "Yield strength of key material", Symbol = "Sigyk")]
        public ForcePerUnitArea YieldStrengthKeyMaterial { get; set; }

        /// <summary>
        /// The nullable type lets an unentered factor stay null instead of reading as zero.
        /// </summary>
        [LargerThanZero]
        [ParameterDescription(DisplayName = "Keyway torque factor", Symbol = "F")]
        public double? TorqueFactor { get; set; }

        [LargerThanZero]
        [ParameterDescription(DisplayName = "Friction coefficient for the pull-up.", Symbol = "Pumyy")]
        public double? FrictionCoefficientForPullUp { get; set; }

        /// <summary>
        /// Neither link is serialized, so both are null after XML loading until they are assigned.
        /// While GeometryData is null, both Validate rules are skipped.
        /// </summary>
        [XmlIgnore]
        public GeometryData GeometryData { get; set; }

        [XmlIgnore]
        public AdvancedData AdvancedData { get; set; }
        
        protected override string Validate(string propertyName)
        {
            // Requires L − Lt ≥ Lf. Example: L = 600, Lt = 50, Lf = 500 passes, since 550 ≥ 500.
            // Because an unset Lf reads as L, any positive Lt fails when Lf is left empty.
            if(ReflectionHelper.GetName(() => LengthHollowSpaceEndKey) == propertyName && GeometryData != null && LengthHollowSpaceEndKey != null && GeometryData.LengthCone != null && GeometryData.LengthFrictionArea != null && GeometryData.LengthCone - LengthHollowSpaceEndKey < GeometryData.LengthFrictionArea)
            {
                return "Length of cone - length of follow space (L-Lt) is less than given friction length (Lf). Please correct the data.";
            }

            // The key must sit at least 0.2 × D2 from the fore end. Example: D2 = 400 gives a
            // limit of 80, so a distance of 70 fails.
            if (ReflectionHelper.GetName(() => DistanceKeyAndForeEndCone) == propertyName && GeometryData != null && DistanceKeyAndForeEndCone != null && GeometryData.BiggerDiameterOfCone != null && DistanceKeyAndForeEndCone < 0.2 * GeometryData.BiggerDiameterOfCone)
            {
                return "Distance between key and fore end is less than 0.2*D2!";
            }

            return string.Empty;
        }
    }
}
