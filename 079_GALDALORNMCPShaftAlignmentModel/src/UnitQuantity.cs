using System;
using System.Xml.Serialization;
using System.Drawing.Drawing2D;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Linq;
using System.Globalization;
using System.Collections.Generic;
using GALDALOR.NMCP.ShaftAlignment.Solver;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    /// <summary>
    /// The class has a wide range of properties to get or set the unit symbols and the unit conversion methods.
    /// In addition to these properties some static methods exist to get a list of unit symbols of an specific physical quantity.
    /// </summary>
    public class UnitQuantity
    {
        #region prublic static 
        /// <summary>
        /// The method returns a list of all symbols used for length
        /// </summary>
        /// <returns>array of symbols</returns>
        public static string[] GetLengthUnits()
        {
            // The order of the entries here is the order the lists are offered in. Each symbol
            // must match a string tested in the conversion methods, or that method throws.
            List<string> units = new List<string>();
            units.Add("mm");
            units.Add("m");
            units.Add("in");
            units.Add("ft");
            return units.ToArray();
        }
        /// <summary>
        /// The method returns a list of all symbols used for mass
        /// </summary>
        /// <returns>array of symbols</returns>
        public static string[] GetMassUnits()
        {
            List<string> units = new List<string>();
            units.Add("kg");
            units.Add("lb");
            return units.ToArray();
        }
        /// <summary>
        /// The method returns a list of all symbols used for load
        /// </summary>
        /// <returns>array of symbols</returns>
        public static string[] GetLoadUnits()
        {
            List<string> units = new List<string>();
            units.Add("kN");
            units.Add("N");
            units.Add("lbf");
            return units.ToArray();
        }
        /// <summary>
        /// The method returns a list of all symbols used for moment
        /// </summary>
        /// <returns>array of symbols</returns>
        public static string[] GetMomentUnits()
        {
            List<string> units = new List<string>();
            units.Add("kNm");
            units.Add("Nm");
            units.Add("lbf-in");
            return units.ToArray();
        }
        /// <summary>
        /// The method returns a list of all symbols used for stiffness
        /// </summary>
        /// <returns>array of symbols</returns>
        public static string[] GetStiffnessUnits()
        {
            List<string> units = new List<string>();
            // These are the same symbols as the reaction influence number units, and both
            // conversions use identical factors.
            units.Add("N/m");
            units.Add("N/mm");
            units.Add("lb/in");
            return units.ToArray();
        }
        /// <summary>
        /// The method returns a list of all symbols used for bending stiffness
        /// </summary>
        /// <returns>array of symbols</returns>
        public static string[] GetBendingStiffnessUnits()
        {
            List<string> units = new List<string>();
            units.Add("Nm/rad");
            units.Add("lb-in/rad");
            return units.ToArray();
        }
        /// <summary>
        /// The method returns a list of all symbols used for reaction influence number
        /// </summary>
        /// <returns>array of symbols</returns>
        public static string[] GetReactionInfluenceNumberUnits()
        {
            List<string> units = new List<string>();
            units.Add("N/m");
            units.Add("N/mm");
            units.Add("lb/in");
            return units.ToArray();
        }
        /// <summary>
        /// The method returns a list of all symbols used for  inertia
        /// </summary>
        /// <returns>array of symbols</returns>
        public static string[] GetInertiaUnits()
        {
            List<string> units = new List<string>();
            // The symbol pairs a mass unit with a force unit; the conversion factor is applied as
            // written, without a check.
            units.Add("kgm2");
            units.Add("lbf-in-s2");
            return units.ToArray();
        }
        /// <summary>
        /// The method returns a list of all symbols used for denisty
        /// </summary>
        /// <returns>array of symbols</returns>
        public static string[] GetDensityUnits()
        {
            List<string> units = new List<string>();
            units.Add("kg/m3");
            units.Add("lb/in3");
            return units.ToArray();
        }
        /// <summary>
        /// The method returns a list of all symbols used for pressure
        /// </summary>
        /// <returns>array of symbols</returns>
        public static string[] GetPressureUnits()
        {
            List<string> units = new List<string>();
            units.Add("N/mm2");
            units.Add("N/m2");
            // The capital B must match the string compare in PressureUI and PressureDatabase
            // exactly.
            units.Add("Bar");
            return units.ToArray();
        }

        /// <summary>
        /// This method removes brackets 
        /// </summary>
        /// <param name="text">string with brackets e.g. "[mm]"</param>
        /// <returns>string without brackets e.g. "mm"</returns>
        public static string StripBrackets(string text)
        {
            // Every bracket is removed, including inner ones, so "[[mm]]" becomes "mm". A null
            // input throws.
            text = text.Replace("[", "");
            text = text.Replace("]", "");
            return text;
        }
        #endregion

        #region prublic 
        /// <summary>
        /// Gets or sets small length unit symbol
        /// </summary>
        public string LengthSmallUnitSymbol
        {
            get
            {
                // The getter always adds brackets and the setter strips them. Setting "[mm]" or
                // "mm" therefore stores the same value, and reading gives "[mm]".
                return AddBrackets(_lengthSmallUnit);
            }
            set
            {
                // The value is not checked against the supported list here. An unknown symbol only
                // fails later when a conversion throws.
                _lengthSmallUnit = StripBrackets(value);
            }
        }
        /// <summary>
        /// Gets or sets large length unit symbol
        /// </summary>
        public string LengthLargeUnitSymbol
        {
            get
            {
                return AddBrackets(_lengthLargeUnit);
            }
            set
            {
                _lengthLargeUnit = StripBrackets(value);
            }
        }
        /// <summary>
        /// Gets or sets stiffness unit symbol
        /// </summary>
        public string StiffnessUnitSymbol
        {
            get
            {
                return AddBrackets(_stiffnessUnit);
            }
            set
            {
                _stiffnessUnit = StripBrackets(value);
            }
        }
        /// <summary>
        /// Gets or sets bending stiffness unit symbol
        /// </summary>
        public string BendingStiffnessUnitSymbol
        {
            get
            {
                return AddBrackets(_bendingStiffnessUnit);
            }
            set
            {
                _bendingStiffnessUnit = StripBrackets(value);
            }
        }
        /// <summary>
        /// Gets or sets reaction influence number unit symbol
        /// </summary>
        public string ReactionInfluenceNumberUnitSymbol
        {
            get
            {
                return AddBrackets(_reactionInfluenceNumberUnit);
            }
            set
            {
                _reactionInfluenceNumberUnit = StripBrackets(value);
            }
        }
        /// <summary>
        /// Gets or sets moment unit symbol
        /// </summary>
        public string MomentUnitSymbol
        {
            get
            {
                return AddBrackets(_momentUnit);
            }
            set
            {
                _momentUnit = StripBrackets(value);
            }
        }
        /// <summary>
        /// Gets or sets mass unit symbol
        /// </summary>
        public string MassUnitSymbol
        {
            get
            {
                return AddBrackets(_massUnit);
            }
            set
            {
                _massUnit = StripBrackets(value);
            }
        }
        /// <summary>
        /// Gets or sets inertia unit symbol
        /// </summary>
        public string InertiaUnitSymbol
        {
            get
            {
                return AddBrackets(_inertiaUnit);
            }
            set
            {
                _inertiaUnit = StripBrackets(value);
            }
        }
        /// <summary>
        /// Gets or sets load unit symbol
        /// </summary>
        public string LoadUnitSymbol
        {
            get
            {
                return AddBrackets(_loadUnit);
            }
            set
            {
                _loadUnit = StripBrackets(value);
            }
        }
        /// <summary>
        /// Gets or sets denisty unit symbol
        /// </summary>
        public string DensityUnitSymbol
        {
            get
            {
                return AddBrackets(_densityUnit);
            }
            set
            {
                _densityUnit = StripBrackets(value);
            }
        }
        /// <summary>
        /// Gets or sets viscosity unit symbol
        /// </summary>
        public string ViscosityUnitSymbol
        {
            get
            {
                return AddBrackets(_viscosityUnit);
            }
            set
            {
                _viscosityUnit = StripBrackets(value);
            }
        }
        /// <summary>
        /// Gets or sets pressure unit symbol
        /// </summary>
        public string PressureUnitSymbol
        {
            get
            {
                return AddBrackets(_pressureUnit);
            }
            set
            {
                _pressureUnit = StripBrackets(value);
            }
        }
        /// <summary>
        /// Gets or sets slope unit symbol
        /// </summary>
        public string SlopeUnitSymbol
        {
            // Only "rad" converts; any other slope symbol makes SlopeUI throw.
            get { return AddBrackets(_slopeUnit); }
            set { _slopeUnit = StripBrackets(value); }
        }
        #endregion

        #region private
        /// <summary>
        /// Default small length symbol
        /// </summary>
        string _lengthSmallUnit = "mm";
        /// <summary>
        /// Default large length symbol
        /// </summary>
        string _lengthLargeUnit = "m";
        /// <summary>
        /// Default mass symbol
        /// </summary>
        string _massUnit = "kg";
        /// <summary>
        /// Default density symbol
        /// </summary>
        string _densityUnit = "kg/m3";
        /// <summary>
        /// Default load symbol
        /// </summary>
        string _loadUnit = "N";
        /// <summary>
        /// Default moment symbol
        /// </summary>
        string _momentUnit = "Nm";
        /// <summary>
        /// Default stiffness symbol
        /// </summary>
        string _stiffnessUnit = "N/m";
        /// <summary>
        /// Default bending stiffness symbol
        /// </summary>
        string _bendingStiffnessUnit = "Nm/rad";
        /// <summary>
        /// Default reaction influence number symbol
        /// </summary>
        string _reactionInfluenceNumberUnit = "N/m";
        /// <summary>
        /// Default inertia symbol
        /// </summary>
        string _inertiaUnit = "kgm2";
        /// <summary>
        /// Default visocosity symbol
        /// </summary>
        string _viscosityUnit = "Ns/m2";
        /// <summary>
        /// Default pressure symbol
        /// </summary>
        string _pressureUnit = "Bar";
        /// <summary>
        /// Default slope symbol
        /// </summary>
        string _slopeUnit = "rad";
        /// <summary>
        /// Converts a small length value to the standard length unit [mm]
        /// - Database = physical model.
        /// - UI = user interface
        /// </summary>
        /// <param name="val">Value in local length unit</param>
        /// <returns></returns>
        public double LengthSmallDatabase(double val)
        {
            // The stored small length is in mm. For example, 2 in becomes 2 * 25.4 = 50.8 mm, and
            // 0.5 ft becomes 152.4 mm.
            double returnVal;
            if (_lengthSmallUnit == "mm")
            {
                returnVal = val ;
            }
            else if (_lengthSmallUnit == "in")
            {
                returnVal = val * 25.4;
            }
            else if (_lengthSmallUnit == "m")
            {
                returnVal = val * 1000;
            }
            else if (_lengthSmallUnit == "ft")
            {
                returnVal = val * 304.8 ;
            }
            else
            {
                // String compares are case-sensitive and ordinal, so "MM" or "Mm" throws here.
                throw new Exception("Length unit [" + _lengthSmallUnit + "] not supported");
            }
            return returnVal;
        }
        /// <summary>
        /// Method to convert to ui small length value
        /// </summary>
        /// <param name="val"> value</param>
        /// <returns></returns>
        public string LengthSmallUI(double val)
        {
            // This is the inverse of LengthSmallDatabase. For example, 50.8 mm is shown as 2 in.
            double returnVal;
            if (_lengthSmallUnit == "mm")
            {
                returnVal = val;
            }
            else if (_lengthSmallUnit == "m")
            {
                 returnVal = val / 1000;
            }
            else if (_lengthSmallUnit == "in")
            {
                returnVal = val / 25.4;
            }
            else if (_lengthSmallUnit == "ft")
            {
                returnVal = val / 304.8;
            }
            else
            {
                throw new Exception("Length unit [" + _lengthSmallUnit + "] not supported");
            }
            // The invariant culture always gives '.' as the separator. Callers that parse this
            // text need the same culture.
            return (returnVal).ToString(CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Method to convert to ui small length value double
        /// </summary>
        /// <param name="val">value</param>
        /// <returns></returns>
        public double LengthSmallUId(double val)
        {
                return Convert.ToDouble(LengthSmallUI(val), CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Method to convert database to ui value of density
        /// </summary>
        /// <param name="val">value</param>
        /// <returns></returns>
        public string DensityUI(double val)
        {
            double returnVal;
            if (_densityUnit == "kg/m3")
            {
                returnVal = val;
            }
            else if (_densityUnit == "lb/in3")
            {
                // Stored density is in kg/m3. For example, 7850 kg/m3 times 3.61273e-05 gives
                // about 0.2836 lb/in3. No matching inverse exists in this class.
                returnVal = val * 3.61273e-05;
            }
            else
            {
                throw new Exception("Density unit [" + _densityUnit + "] not supported");
            }
            return (returnVal).ToString(CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Method to convert database to double ui value of density
        /// </summary>
        /// <param name="val">value</param>
        /// <returns></returns>
        public double DensityUId(double val)
        {
            return Convert.ToDouble(DensityUI(val), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts from mm to the large length unit.
        /// </summary>
        public string LengthLargeUI(double val)
        {
            double returnVal;
            if (_lengthLargeUnit == "mm")
            {
                returnVal = val;
            }
            else if (_lengthLargeUnit == "m")
            {
                returnVal = val / 1000;
            }
            else if (_lengthLargeUnit == "in")
            {
                returnVal = val / 25.4;
            }
            else if (_lengthLargeUnit == "ft")
            {
                returnVal = val / 304.8;
            }
            else
            {
                throw new Exception("Length unit [" + _lengthLargeUnit + "] not supported");
            }
            return (returnVal).ToString(CultureInfo.InvariantCulture);
        }
        public double LengthLargeUId(double val)
        {
            return Convert.ToDouble(LengthLargeUI(val), CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Method to convert database to ui value of moment
        /// </summary>
        /// <param name="val">value</param>
        /// <returns></returns>
        private string MomentUI(double val)
        {
            double returnVal;
            if (_momentUnit == "Nm")
            {
                returnVal = val;
            }
            else if (_momentUnit == "kNm")
            {
                returnVal = val / 1000;
            }
            else if (_momentUnit == "lbf-in")
            {
                // The factor multiplies here and divides in MomentDatabase, so a value converted
                // one way and back returns unchanged. The same holds for the bending stiffness and
                // inertia pairs.
                returnVal = val * 8.85075;
            }
            else
            {
                throw new Exception("Moment unit [" + _momentUnit + "] not supported");
            }
            return (returnVal).ToString(CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Method to convert database to double ui value of moment
        /// </summary>
        /// <param name="val">value</param>
        /// <returns></returns>
        public double MomentUId(double val)
        {
            // MomentUI returns invariant text, so it is parsed with the invariant culture, as at
            // LengthSmallUId.
            return Convert.ToDouble(MomentUI(val), CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Method to convert database to ui value of stiffness
        /// </summary>
        /// <param name="val">value</param>
        /// <returns></returns>
        private string StiffnessUI(double val)
        {
            double returnVal;
            if (_stiffnessUnit == "N/m")
            {
                returnVal = val;
            }
            else if (_stiffnessUnit == "N/mm")
            {
                // For example, 2,000,000 N/m is shown as 2000 N/mm.
                returnVal = val / 1000;
            }
            else if (_stiffnessUnit == "lb/in")
            {
                // Stored stiffness is in N/m. For example, 1000 N/m times 0.00571 gives 5.71
                // lb/in, and StiffnessDatabase divides by the same factor.
                returnVal = val * 0.00571;
            }
            else
            {
                throw new Exception("Stiffness unit [" + _stiffnessUnit + "] not supported");
            }
            return (returnVal).ToString(CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// method to convert database to double ui value of stiffness
        /// </summary>
        /// <param name="val">value</param>
        /// <returns></returns>
        public double StiffnessUId(double val)
        {
            return Convert.ToDouble(StiffnessUI(val), CultureInfo.InvariantCulture);
        }

        public string BendingStiffnessUI(double val)
        {
            double returnVal;
            if (_bendingStiffnessUnit == "Nm/rad")
            {
                returnVal = val;
            }
            else if (_bendingStiffnessUnit == "lb-in/rad")
            {
                returnVal = val * 8.85075;
            }
            else
            {
                throw new Exception("Bending stiffness unit [" + _bendingStiffnessUnit + "] not supported");
            }
            return (returnVal).ToString(CultureInfo.InvariantCulture);
        }

        public double BendingStiffnessUId(double val)
        {
            return Convert.ToDouble(BendingStiffnessUI(val), CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Method to convert database to ui value of reaction influence number
        /// </summary>
        /// <param name="val">value</param>
        /// <returns></returns>
        private string ReactionInfluenceNumberUI(double val)
        {
            double returnVal;
            if (_reactionInfluenceNumberUnit == "N/m")
            {
                returnVal = val;
            }
            else if (_reactionInfluenceNumberUnit == "N/mm")
            {
                returnVal = val / 1000;
            }
            else if (_reactionInfluenceNumberUnit == "lb/in")
            {
                returnVal = val * 0.00571;
            }
            else
            {
                throw new Exception("Reaction influence number unit [" + _reactionInfluenceNumberUnit + "] not supported");
            }
            return (returnVal).ToString(CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Method to convert database to double ui value of reaction influence number
        /// </summary>
        /// <param name="val">value</param>
        /// <returns></returns>
        public double ReactionInfluenceNumberUId(double val)
        {
            return Convert.ToDouble(ReactionInfluenceNumberUI(val), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Method to convert ui to database value of mass
        /// </summary>
        /// <param name="val">value</param>
        /// <returns></returns>
        public double MassDatabase(double val)
        {
            // Stored mass is in kg. For example, 220.462 lb divided by 2.20462 gives 100 kg, and
            // MassUI multiplies by the same factor.
            double returnVal;
            if (_massUnit == "kg")
            {
                returnVal = val;
            }
            else if (_massUnit == "lb")
            {
                returnVal = val / 2.20462;
            }
            else
            {
                throw new Exception("Mass unit [" + _massUnit + "] not supported");
            }
            return returnVal;
        }
        /// <summary>
        /// Method to convert ui to database value of force
        /// </summary>
        /// <param name="val">value</param>
        /// <returns></returns>
        public double LoadDatabase(double val)
        {
            double returnVal;
            if (_loadUnit == "N")
            {
                returnVal = val;
            }
            else if (_loadUnit == "kN")
            {
                returnVal = val * 1000;
            }
            else if (_loadUnit == "lbf")
            {
                // Stored load is in N. For example, 10 lbf times 4.448222 gives 44.48222 N, and
                // LoadUI divides by the same factor.
                returnVal = val * 4.448222;
            }
            else
            {
                throw new Exception("Force unit [" + _loadUnit + "] not supported");
            }
            return returnVal;
        }
        /// <summary>
        /// Method to convert database to double ui value of force
        /// </summary>
        /// <param name="val">value</param>
        /// <returns></returns>
        public double LoadUId(double val)
        {
            // LoadUI already returns a double, so unlike the other *UId methods there is no round
            // trip through text and no culture effect.
            return Convert.ToDouble(LoadUI(val));
        }
        /// <summary>
        /// Method to convert database to ui value of force
        /// </summary>
        /// <param name="val">value</param>
        /// <returns></returns>
        private double LoadUI(double val)
        {
            double returnVal;
            if (_loadUnit == "N")
            {
                returnVal = val;
            }
            else if (_loadUnit == "kN")
            {
                returnVal = val / 1000;
            }
            else if (_loadUnit == "lbf")
            {
                returnVal = val / 4.448222;
            }
            else
            {
                throw new Exception("Force unit [" + _loadUnit + "] not supported");
            }
            return returnVal;
        }
        /// <summary>
        /// Method to convert ui to database value of moment
        /// </summary>
        /// <param name="val">value</param>
        /// <returns></returns>
        public double MomentDatabase(double val)
        {
            double returnVal;
            if (_momentUnit == "Nm")
            {
                returnVal = val;
            }
            else if (_momentUnit == "kNm")
            {
                returnVal = val * 1000;
            }
            else if (_momentUnit == "lbf-in")
            {
                returnVal = val / 8.85075;
            }

            else
            {
                throw new Exception("Moment unit [" + _momentUnit + "] not supported");
            }
            return returnVal;
        }
        /// <summary>
        /// Method to convert database to ui value of mass
        /// </summary>
        /// <param name="val">value</param>
        /// <returns></returns>
        private string MassUI(double val)
        {
            double returnVal;
            if (_massUnit == "kg")
            {
                returnVal = val;
            }
            else if (_massUnit == "lb")
            {
                returnVal = val * 2.20462;
            }
            else
            {
                throw new Exception("Mass unit [" + _massUnit + "] not supported");
            }
            return returnVal.ToString(CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Method to convert database to double ui value of mass
        /// </summary>
        /// <param name="val">value</param>
        /// <returns></returns>
        public double MassUId(double val)
        {
            return Convert.ToDouble(MassUI(val), CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Method to convert database to ui value of moment of inertia
        /// </summary>
        /// <param name="val">value</param>
        /// <returns></returns>
        private string InertiaUI(double val)
        {
            double returnVal;
            if (_inertiaUnit == "kgm2")
            {
                returnVal = val;
            }
            else if (_inertiaUnit == "lbf-in-s2")
            {
                returnVal = val * 8.850745703;
            }
            else
            {
                throw new Exception("Inertia unit [" + _inertiaUnit + "] not supported");
            }
            return returnVal.ToString(CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Method to convert database to double ui value of mass moment of inertia
        /// </summary>
        /// <param name="val">value</param>
        /// <returns></returns>
        public double InertiaUId(double val)
        {
            return Convert.ToDouble(InertiaUI(val), CultureInfo.InvariantCulture);
        }
        /// <summary>
        /// Method to convert ui to database value of mass moment of inertia
        /// </summary>
        /// <param name="val">value</param>
        /// <returns></returns>
        public double InertiaDatabase(double val)
        {
            double returnVal;
            if (_inertiaUnit == "kgm2")
            {
                returnVal = val;
            }
            else if (_inertiaUnit == "lbf-in-s2")
            {
                returnVal = val / 8.850745703;
            }
            else
            {
                throw new Exception("Inertia unit [" + _inertiaUnit + "] not supported");
            }
            return returnVal;
        }
        /// <summary>
        /// Method to convert ui to database value of stiffness
        /// </summary>
        /// <param name="val">value</param>
        /// <returns></returns>
        public double StiffnessDatabase(double val)
        {
            double returnval;
            if (_stiffnessUnit == "N/m")
            {
                returnval = val;
            }
            else if (_stiffnessUnit == "N/mm")
            {
                // For example, 5 N/mm is stored as 5000 N/m.
                returnval = 1000 * val;
            }
            else if (_stiffnessUnit == "lb/in")
            {
                returnval = val / (0.00571);
            }
            else
            {
                throw new Exception("Stiffness unit [" + _stiffnessUnit + "] not supported");
            }
            return returnval;
        }
        /// <summary>
        /// Method to convert ui to database value of bending stiffness
        /// </summary>
        /// <param name="val">value</param>
        /// <returns></returns>
        public double BendingStiffnessDatabase(double val)
        {
            double returnval;
            if (_bendingStiffnessUnit == "Nm/rad")
            {
                returnval = val;
            }
            else if (_bendingStiffnessUnit == "lb-in/rad")
            {
                returnval = val / (8.85075);
            }
            else
            {
                throw new Exception("Bending stiffness unit [" + _bendingStiffnessUnit + "] not supported");
            }
            return returnval;
        }
        /// <summary>
        /// Method to convert ui to database value of reaction influence number
        /// </summary>
        /// <param name="val">value</param>
        /// <returns></returns>
        public double ReactionInfluenceNumberDatabase(double val)
        {
            double returnval;
            if (_reactionInfluenceNumberUnit == "N/m")
            {
                returnval = val;
            }
            else if (_reactionInfluenceNumberUnit == "N/mm")
            {
                returnval = 1000 * val;
            }
            else if (_reactionInfluenceNumberUnit == "lb/in")
            {
                returnval = val / (0.00571);
            }
            else
            {
                throw new Exception("Reaction influence number unit [" + _reactionInfluenceNumberUnit + "] not supported");
            }
            return returnval;
        }
        /// <summary>
        /// Method to convert database to double ui value of presssure
        /// </summary>
        /// <param name="val">value</param>
        /// <returns></returns>
        public double PressureUId(double val)
        {
            // PressureUI returns a double, so this conversion is numeric only and does not depend
            // on culture.
            return Convert.ToDouble(PressureUI(val));
        }

        /// <summary>
        /// Stored pressure is in N/m2 (Pa). For example, 250000 N/m2 is shown as 2.5 Bar or 0.25
        /// N/mm2.
        /// </summary>
        public double PressureUI(double val)
        {
            double returnval;
            if (_pressureUnit == "N/m2")
            {
                returnval = val;
            }
            else if (_pressureUnit == "Bar")
            {
                returnval = val / 100000;
            }
            else if (_pressureUnit == "N/mm2")
            {
                returnval = val / 1000000;
            }
            else
            {
                throw new Exception("Pressure unit [" + _pressureUnit + "] not supported");
            }
            return returnval;
        }

        public double PressureDatabase(double val)
        {
            double returnval;
            if (_pressureUnit == "N/m2")
            {
                returnval = val;
            }
            else if (_pressureUnit == "Bar")
            {
                returnval = val * 100000;
            }
            else if (_pressureUnit == "N/mm2")
            {
                returnval = 1000000 * val;
            }
            else
            {
                throw new Exception("Pressure unit [" + _pressureUnit + "] not supported");
            }
            return returnval;
        }
        //Angular Stuff
        private string SlopeUI(double val)
        {
            // Slope is stored in radians and "rad" is the only supported unit, so this is the
            // identity or a throw.
            double returnVal;
            if (_slopeUnit == "rad")
            {
                returnVal = val;
            }
            else
            {
                throw new Exception("Slope unit [" + _slopeUnit + "] not supported");
            }
            return (returnVal).ToString(CultureInfo.InvariantCulture);
        }

        public double SlopeUId(double val)
        {
            return Convert.ToDouble(SlopeUI(val), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Replaces the the delimiter with the one used in the current culture
        /// </summary>
        /// <param name="input">String to check</param>
        /// <returns>Same string but the delimiter replaced</returns>
        public static string FixDecimalSeparator(string input)
        {
            // Both '.' and ',' become the current culture's separator, so a digit group separator
            // is treated as a decimal point. For example, "1,234.5" becomes "1.234.5" under a '.'
            // culture, fails to parse, and throws.
            NumberFormatInfo numFormat = CultureInfo.CurrentCulture.NumberFormat;
            string returnValue = input.Trim().Replace(".", numFormat.NumberDecimalSeparator);
            returnValue = returnValue.Replace(",", numFormat.NumberDecimalSeparator);

            bool castError = false;
            try
            {
                // A run of asterisks is read as an overflowed field and mapped to "Infinity" in
                // invariant culture. The rest of the string is ignored.
                if (returnValue.Contains("********"))
                {
                    returnValue = double.PositiveInfinity.ToString(CultureInfo.InvariantCulture);
                }
                else if (DoubleHelper.AreEqual((returnValue != "" ? double.Parse(returnValue) : 0), 0))
                {
                    returnValue = "0";
                }
            }
            catch
            {
                // Any parse error, including a null input at Trim above, which happens before the
                // try block, is not rethrown from here. A null input throws from Trim, while a
                // parse failure is turned into the single message below.
                castError = true;
            }
            if (castError)
            {
                throw new Exception("Not able to cast parameter from result XML-files to double.");
            }

            return returnValue;
        }
        #endregion

        #region private helper methods
        /// <summary>
        /// This method adds square brackets to the unit symbol
        /// </summary>
        /// <param name="text">string e.g. "mm"</param>
        /// <returns>string with square bracket e.g. "[mm]"</returns>
        private static string AddBrackets(string text)
        {
            // A null symbol gives "[]" because string concatenation treats null as empty.
            return "[" + text + "]";
        }
        #endregion

    }
}
