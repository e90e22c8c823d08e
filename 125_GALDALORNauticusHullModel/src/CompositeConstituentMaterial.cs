/*
 * Holds the properties of one constituent material of a composite as plain settable values: name,
 * density, parallel and perpendicular E moduli, G12 and nue, each exposed to rule code through
 * RuleInterfaceVisible. A new instance starts from Reset, so every numeric property reads 0 and
 * the name a single space until set.
 */
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.Model
{
    public class CompositeConstituentMaterial
    {
        private string _name;
        private double _rho;
        private double _eparallel;
        private double _eperpendicular;
        private double _g12;
        private double _nue;

        public CompositeConstituentMaterial()
        {
            Reset();
        }

        /// <summary>
        /// Sets every property back to its starting value through the setters, so it also returns a
        /// used instance to its new state.
        /// </summary>
        public void Reset(bool iAll = true)
        {
            // Name starts as a single space rather than empty or null, so a reset name is never
            // null.
            Name = " ";
            Rho = 0;
            EParallel = 0;
            EPerpendicular = 0;
            G12 = 0;
            Nue = 0;
        }

        [RuleInterfaceVisible("Name", "string", false, "Material Name")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [RuleInterfaceVisible("Rho", "double", false, "Material density")]
        public double Rho
        {
            get { return _rho; }
            set { _rho = value; }
        }

        [RuleInterfaceVisible("EParallel", "double", false, "E modulus parallel to fibre")]
        public double EParallel
        {
            get { return _eparallel; }
            set { _eparallel = value; }
        }

        [RuleInterfaceVisible("EPerpendicular", "double", false, "E modulus perpendicular to fibre")]
        public double EPerpendicular
        {
            get { return _eperpendicular; }
            set { _eperpendicular = value; }
        }

        [RuleInterfaceVisible("G12", "double", false, "G modulus")]
        public double G12
        {
            get { return _g12; }
            set { _g12 = value; }
        }

        [RuleInterfaceVisible("Nue", "double", false, "nue")]
        public double Nue
        {
            get { return _nue; }
            set { _nue = value; }
        }
    }



}
