 /*
  * Holds the settings of one analysis condition: its index and name, static or dynamic type,
  * active jack indices, environment values such as submersion and ambient temperature, speeds, and
  * flags and mode lists for lubrication, whirling, axial and Campbell diagram analyses. Most
  * members are plain state. A few setters keep floors: the whirling order is never zero and there
  * are at least three frequencies. Type maps any string onto one of the two ConditionType values.
  */
 using System.Collections.Generic;
using System.Xml.Serialization;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    #region Using Directives
   
    using System;
    
    using GALDALOR.NMCP.Common.Unit;
    using GALDALOR.NMCP.ShaftAlignment.BeamFEMSolver;
   
    #endregion

    /// <summary>
    /// The operating condition.
    /// </summary>
    public class OperatingCondition
    {
        private int _index;
        private string _name;
        private ConditionType _type;

        /// <summary>
        /// Has no setter and returns the live list, so callers add or remove jack indices on it
        /// directly.
        /// </summary>
        public List<int> ActiveJackIndices
        {
            get { return _activeJackIndices; }
        }

        /// <summary>
        /// The submersion is kept as display text, not as a number.
        /// </summary>
        private string _submersion = "0 %";
        private double _ambientTemperature = 20;
        private double _vibrationOrder = 1;

        private int _numberOfFrequencies = 3;

        private bool _active = true;

        private readonly List<int> _activeJackIndices = new List<int>();

        /// <summary>
        /// Each mode array defaults to the first three mode indices, 0, 1 and 2, and can be
        /// replaced whole.
        /// </summary>
        public int[] CampbellDiagramModes { get; set; } = new[] { 0, 1, 2 };

        public int[] WhirlingModesForward { get; set; } = new[] { 0, 1, 2 };

        public int[] WhirlingModesReverse { get; set; } = new[] { 0, 1, 2 };

        public int[] AxialVibrationModes { get; set; } = new[] { 0, 1, 2 };

        #region Constructors

        /// <summary>
        /// Leaves Oid as Guid.Empty, the name null and the index 0. The type is Static, because
        /// that is the enum's first and default member.
        /// </summary>
        public OperatingCondition()
        {
            
        }

        /// <summary>
        /// Gives each condition built this way a fresh Oid and starts it as Static.
        /// </summary>
        public OperatingCondition(int index, string name)
        {
            this.Oid = Guid.NewGuid();
            this._index = index;
            this._name = name;
            this._type = ConditionType.Static;
        }

        #endregion        

        public override string ToString()
        {
            // Produces text such as "2 - Ballast", the same text as IndexAndName.
            return this._index + @" - " + this._name;
        }

        public bool Is2DShaftAlignmentWhenCalculatingJack { get; set; }

        public bool IsOilFilmAnalysis { get; set; }

        public bool IsValidLubricationAnalysis { get; set; }

        public bool Active
        {
            get
            {
                return this._active;
            }

            set
            {
                this._active = value;
            }
        }

        public bool OptimizeOffsets { get; set; }

        public bool WhirlingAndAxialAnalysis { get; set; }

        public bool showCampbellDiagram { get; set; }

        public bool OmitBuoyancy { get; set; }

        public bool OmitBuoyancyInOil { get; set; }

        public double WhirlingVibrationOrder
        {
            get
            {
                return this._vibrationOrder;
            }

            set
            {
                // A value equal to zero, as judged by DoubleHelper.AreEqual, is stored as 1, so
                // the order is never zero.
                this._vibrationOrder = DoubleHelper.AreEqual(value, 0) ? 1 : value;
            }
        }

        /// <summary>
        /// public accessor for property _type
        /// </summary>
        public string Type
        {
            get
            {
                return this._type.ToString();
            }            

            set
            {
                // Only the exact text "Static" gives a static condition; anything else, including
                // "static" or null, makes it Dynamic.
                this._type = value == ConditionType.Static.ToString()
                                ? ConditionType.Static
                                : ConditionType.Dynamic;
            }
        }

        public bool IsDynamicType()
        {
            return this._type == ConditionType.Dynamic;
        }

        /// <summary>
        /// accessor for property _name
        /// </summary>
        public string Name
        {
            get
            {
                return this._name;
            }

            set
            {
                this._name = value;
            }
        }

        /// <summary>
        /// accessor for property _index
        /// </summary>
        public int Index
        {
            // get method
            get
            {
                return this._index;
            }

            set
            {
                this._index = value;
            }
        }

        public string IndexAndName => this._index + @" - " + this._name;

        public enum ConditionType
        {
            Static,
            Dynamic
        }

        /// <summary>
        /// Cloned object may have a new oid in the future. 
        /// </summary>
        public Guid Oid { get; set; }

        public string Submersion
        {
            get
            {
                return this._submersion;
            }

            set
            {
                this._submersion = value;
            }
        }

        public double AmbientTemperature
        {
            get
            {
                return this._ambientTemperature;
            }

            set
            {
                this._ambientTemperature = value;
            }
        }

        public double OperationSpeed { get; set; }

        public double RequiredMinimumSpeed{ get; set; }

        public int NumberOfFrequencies
        {
            get
            {
                return this._numberOfFrequencies;
            }

            set
            {
                // Floors the count at 3: 2 becomes 3, while 5 is kept.
                this._numberOfFrequencies = value <= 3 ? 3 : value;
            }
        }

        public bool IsCalculationFailed { get; set; }
    }
}
