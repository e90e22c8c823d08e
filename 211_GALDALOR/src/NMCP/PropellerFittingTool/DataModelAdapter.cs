/*
 * Exposes the data model as a flat set of read-only numbers and flags under short names for the
 * calculation code. Each property reads the current value of its section on every access, so the
 * adapter reflects later edits made to the same section objects. Overloads of GetValue turn unit
 * quantities into display-unit amounts and turn missing values into 0.
 */
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Unit;

namespace GALDALOR.NMCP.PropellerFittingTool
{
    /// <summary>
    /// Wrap <see cref="DataModel"/> to return the raw value of data. As the unit is input as double without the know of unit type in FORTRAN which cast valule based on value.
    /// </summary>
    public class DataModelAdapter
    {
        /// <summary>
        /// The section references are captured once in the constructor. If a whole section is
        /// replaced on the DataModel, this adapter keeps reading the old one.
        /// </summary>
        private readonly GeometryData _gm;
        private readonly MaterialData _md;
        private readonly AdvancedData _ad;
        private readonly KeywayData _kd;
        private readonly UnitService _service = new UnitService();

        public DataModelAdapter(DataModel dm)
        {
            _gm = dm.GeometryData;
            _md = dm.MaterialData;
            _ad = dm.AdvancedData;
            _kd = dm.KeywayData;
            // Units are registered once per adapter. Every Quantity conversion below depends on
            // this registration.
            Helpers.RegisterUnit(_service);
        }

        /*GEOMETRY DATA */
        public double L { get { return GetValue(_gm.LengthCone); } }
        /// <summary>
        /// Each property picks its GetValue overload from the member's type at compile time:
        /// Quantity, double, double? or bool.
        /// </summary>
        public double Lf { get { return GetValue(_gm.LengthFrictionArea); } }
        public double D { get { return GetValue(_gm.InnerDiameterOfShaft); } }
        public double D1 { get { return GetValue(_gm.SmallerDiameterOfCone); } }
        public double D2 { get { return GetValue(_gm.BiggerDiameterOfCone); } }
        public double Coi { get { return GetValue(_gm.Coi); } }
        public double Co { get { return GetValue(_gm.Co); } }
        public double D3 { get { return GetValue(_gm.OuterHubDiameterAftEnd); } }
        public double D4 { get { return GetValue(_gm.OuterHubDiameterForeEnd); } }
        public double DS { get { return GetValue(_gm.InnerDiameterOfCompressionLiner); } }
        public double Kms { get { return GetValue(_gm.Interference); } }

        /*MATERIAL DATA */
        public bool SA { get { return GetValue(_md.AreHubShaftSteel); } }
        public double E1 { get { return GetValue(_md.ElasticModulusShaft); } }
        public double Ny1 { get { return GetValue(_md.PoissonsRatioShaft); } }
        public double A1 { get { return GetValue(_md.ThermalExpansionCoeffShaft); } }
        public double Sigys { get { return GetValue(_md.YieldStrengthOfShaftMaterial); } }
        public double E2 { get { return GetValue(_md.ElasticModulusHub); } }
        public double Ny2 { get { return GetValue(_md.PoissonsRatioHub); } }
        public double A2 { get { return GetValue(_md.ThermalExpansionCoeffHub); } }
        public double Sigyh { get { return GetValue(_md.YieldStrengthOfHubMaterial); } }
        public double Sys { get { return GetValue(_md.YieldStrengthOfLinerMaterial); } }

        /*Advanced Data*/
        public double E { get { return GetValue(_ad.MaxContinuousPower); } }
        public double N1 { get { return GetValue(_ad.CorrespondingRPM); } }
        public double Md { get { return GetValue(_ad.MaxContinuousTorque); } }
        public double My { get { return GetValue(_ad.CoefficientOfFriction); } }
        public double Sf { get { return GetValue(_ad.FactorToEstimateFrictionTorque); } }
        public double Ksi { get { return GetValue(_ad.PermissibleHubStrengthInPercentage); } }
        public double H_7 { get { return GetValue(_ad.PropellerPitch); } }
        public double F_a { get { return GetValue(_ad.NominalAxialForce); } }
        public double Tax { get { return GetValue(_ad.NominalTorque); } }

        /*Keyway Data */
        public bool Sk { get { return GetValue(_kd.HasKeywayConnection); } }
        public double Leff { get { return GetValue(_kd.EffectiveLength); } }
        public double B { get { return GetValue(_kd.Breadth); } }
        public double Rs { get { return GetValue(_kd.FilletRadiusShaft); } }
        public double Rb { get { return GetValue(_kd.FilletRadiusHub); } }
        public double Hcs { get { return GetValue(_kd.CenterDepthShaft); } }
        public double Hcb { get { return GetValue(_kd.CenterDepthHub); } }
        public double Length { get { return GetValue(_kd.DistanceKeyAndForeEndCone); } }
        public double Lt { get { return GetValue(_kd.LengthHollowSpaceEndKey); } }
        public double Sigbk { get { return GetValue(_kd.TensileStrengthKeyMaterial); } }
        public double Sigyk { get { return GetValue(_kd.YieldStrengthKeyMaterial); } }
        public double F { get { return GetValue(_kd.TorqueFactor); } }
        public double Pumyy { get { return GetValue(_kd.FrictionCoefficientForPullUp); } }

        /// <summary>
        /// Returns 0 both for a null quantity and for a conversion that yields no amount, so the
        /// calculation cannot tell a missing input from zero.
        /// </summary>
        private double GetValue(Quantity quantity)
        {
            if (quantity != null)
            {
                return _service.GetDisplayUnitAmount(quantity) ?? 0;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Plain doubles and bools are returned unchanged; these overloads only keep the property
        /// bodies uniform.
        /// </summary>
        private static double GetValue(double val)
        {
            return val;
        }

        private static double GetValue(double? val)
        {
            // A null nullable value becomes 0, which matches how a missing Quantity is handled.
            if (val == null)
            {
                return 0;
            }
            else
            {
                return val.Value;
            }
        }

        private static bool GetValue(bool val)
        {
            return val;
        }
    }
}
