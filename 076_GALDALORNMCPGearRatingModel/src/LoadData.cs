using System;
using System.Linq;

using GALDALOR.NMCP.Common.Core;


namespace GALDALOR.NMCP.GearRating.Model
{
    /// <summary>
    /// Load data for load case
    /// </summary>
    [Serializable]
    public class LoadData : ICloneable
    {
        double _MaxNomRatedPower;
        double _NomRatedSpeed = 0;
        double _MaxNomTorque;
        bool _DerivePower = false;
        bool _DeriveSpeed = false;
        /// <summary>
        /// By default torque is derived, so setting power or speed recomputes the torque.
        /// </summary>
        bool _DeriveTorque = true;

        double _K_A = 1.1;
        double _K_AP = 1.1;
        YesNo _PeakTorqueDuration;
        YesNo _IceTorqueDuration;
        double _K_Aice;

        double _PLoadCycles = 1.0E+10;
        double _WLoadCycles = 1.0E+10;    
        
        double _SimpleKHbMin;
        double _SimpleKHbMax;
        double _AdvancedKHb;
        double _KHb;
        double _KFb;
        /// <summary>
        /// -1 appears to mark "not set", as against a real factor value.
        /// </summary>
        double _KHa = -1;
        double _KFa = -1;

        int _KTestTag;
        int _BevKFType = 0;

        double _KTest;
        bool _manualInputKFb;
        private CommonClassNoteData _commonClassNoteData;


        public LoadData()
            : base()
        {
            this.CommonClassNoteData = new CommonClassNoteData();
        }

        /// <summary>
        /// whether conforms to the tip relief requirements
        /// </summary>
        public bool IsAdequateTipRelief { get; set; }
        /// <summary>
        /// is accodring to the minimum depth to 550Hv
        /// </summary>
        public bool IsInLimitOfDepthTo550HvPinion { get; set; }
        public bool IsInLimitOfDepthTo550HvWheel { get; set; }
        public double AllowDepthTo550HvPinion { get; set; }
        public double AllowDepthTo550HvWheel { get; set; }

        private void Derive()
        {
            // Despite its name this is rad/s per rpm divided by 1000, which yields kW from Nm and
            // rpm. 1000 Nm at 1000 rpm gives about 104.7 kW.
            double pi_on_30 = 2.0 * Math.PI / 60000.0;

            // Only the first enabled flag is honoured, in the order power, speed, torque. Speed
            // and torque are derived only when the divisor is positive, otherwise the old value
            // stays.
            if(_DerivePower)
                _MaxNomRatedPower = _MaxNomTorque * _NomRatedSpeed * pi_on_30;
            else if(_DeriveSpeed && _MaxNomTorque > 0.0)
                _NomRatedSpeed = _MaxNomRatedPower / _MaxNomTorque / pi_on_30;
            else if(_DeriveTorque && _NomRatedSpeed > 0.0)
                _MaxNomTorque = _MaxNomRatedPower / _NomRatedSpeed / pi_on_30;
        }

        /// <summary>
        /// Rated power for specified load case
        /// </summary>
        public double MaxNominalRatedPower
        {
            get
            {
                return _MaxNomRatedPower;
            }
            set
            {
                _MaxNomRatedPower = value;
                Derive();
            }
        }

        /// <summary>
        /// Rated nominal speed for specified load case
        /// </summary>
        public double NominalRatedSpeed
        {
            get
            {
                return _NomRatedSpeed;
            }
            set
            {
                _NomRatedSpeed = value;
                Derive();
            }
        }

        /// <summary>
        /// Maximum nominal torque for specified load case
        /// </summary>
        public double MaxNominalTorque
        {
            get
            {
                return _MaxNomTorque;
            }
            set
            {
                _MaxNomTorque = value;
                Derive();
            }
        }

        /// <summary>
        /// Derive the power from torque * rated speed
        /// </summary>
        public bool DerivePower
        {
            get
            {
                return _DerivePower;
            }
            set
            {
                _DerivePower = value;
                Derive();
            }
        }
        /// <summary>
        /// Derive the rated speed from power / torque
        /// </summary>
        public bool DeriveSpeed
        {
            get
            {
                return _DeriveSpeed;
            }
            set
            {
                _DeriveSpeed = value;
                Derive();
            }
        }
        /// <summary>
        /// Derive the torque from power / rated speed
        /// </summary>
        public bool DeriveTorque
        {
            get
            {
                return _DeriveTorque;
            }
            set
            {
                _DeriveTorque = value;
                Derive();
            }
        }
        /// <summary>
        /// Gear nominal application factor
        /// </summary>
        public double ApplicationFactor
        {
            get
            {
                return _K_A;
            }
            set
            {
                _K_A = value;
            }
        }

        /// <summary>
        /// Gear Peak application factor
        /// </summary>
        public double PeakApplicationFactor
        {
            get
            {
                return _K_AP;
            }
            set
            {
                _K_AP = value;
            }
        }

        /// <summary>
        /// Duration of the peak torque is more than 2 seconds
        /// </summary>
        public YesNo PeakTorqueDuration
        {
            get
            {
                return _PeakTorqueDuration;
            }
            set
            {
                _PeakTorqueDuration = value;
            }
        }

        /// <summary>
        /// Duration of the ice torque is more than 2 seconds
        /// </summary>
        public YesNo IceTorqueDuration
        {
            get
            {
                return _IceTorqueDuration;
            }
            set
            {
                _IceTorqueDuration = value;
            }
        }

        /// <summary>
        /// Ice application factor
        /// </summary>
        public double ICEApplicationFactor
        {
            get
            {
                return _K_Aice;
            }
            set
            {
                _K_Aice = value;
            }
        }

        /// <summary>
        /// The number of load cycles considered for pinion
        /// </summary>
        public double PLoadCycles
        {
            get
            {                
                return _PLoadCycles;
            }
            set
            {
                _PLoadCycles = value;
            }
        }
        /// <summary>
        /// The number of load cycles considered for wheel
        /// </summary>
        public double WLoadCycles
        {
            get
            {
                return _WLoadCycles;
            }
            set
            {
                _WLoadCycles = value;
            }
        }
        /// <summary>
        /// Manually define the KFb
        /// </summary>
        public bool ManualInputKFb
        {
            get
            {
                return _manualInputKFb;
            }
            set
            {
                _manualInputKFb = value;
            }
        }

        /// <summary>
        /// Face load factor (KH,Beta) Simple and Min, KHbMin
        /// </summary>
        public double SimpleKHbMin
        {
            get
            {
                return _SimpleKHbMin;
            }
            set
            {
                _SimpleKHbMin = value;
            }
        }

        /// <summary>
        /// Parameter for Classical Method: KHb max, KH,Beta max
        /// </summary>
        public double SimpleKHbMax
        {
            get
            {
                return _SimpleKHbMax;
            }
            set
            {
                _SimpleKHbMax = value;
            }
        }

        /// <summary>
        /// Advanced Simple Method , KH,Beta adv
        /// </summary>
        public double AdvancedKHb
        {
            get
            {
                return _AdvancedKHb;
            }
            set
            {
                _AdvancedKHb = value;
            }
        }
        /// <summary>
        /// Face load factor (KH,Beta) for contact stress analysis
        /// </summary>
        public double KHb
        {
            get
            {
                return _KHb;
            }
            set
            {
                _KHb = value;
            }
        }

        /// <summary>
        /// Face load factor (KF,Beta) for root stress analysis
        /// </summary>
        public double KFb
        {
            get
            {
                return _KFb;
            }
            set
            {
                _KFb = value;
            }
        }

        /// <summary>
        /// Face load factor (KH,Alpha) for contact stress analysis
        /// </summary>
        public double KHa
        {
            get
            {
                return _KHa;
            }
            set
            {
                _KHa = value;
            }
        }
        /// <summary>
        /// Face load factor (KF,Alpha) for root stress analysis
        /// </summary>
        public double KFa
        {
            get
            {
                return _KFa;
            }
            set
            {
                _KFa = value;
            }
        }
        /// <summary>
        /// K factors in standard
        /// </summary>
        public int KTestTag
        {
            get
            {
                return _KTestTag;
            }
            set
            {
                _KTestTag = value;
            }
        }

        public int BevKFType
        {
            get
            {
                return _BevKFType;
            }
            set
            {
                _BevKFType = value;
            }
        }

        public double KTest
        {
            get
            {
                return _KTest;
            }
            set
            {
                _KTest = value;
            }
        }

        /// <summary>
        /// common note about load
        /// </summary>
        public CommonClassNoteData CommonClassNoteData
        {
            get { return _commonClassNoteData; }
            set { _commonClassNoteData = value; }
        }


        public object Clone()
        {
            LoadData newObj = (LoadData)this.MemberwiseClone();
            // The note data is deep-copied so the clone can be edited on its own. All other fields
            // are value types.
            newObj.CommonClassNoteData = this.CommonClassNoteData.Clone() as CommonClassNoteData;

            return newObj;
        }


        public void CopyFrom(LoadData src)
        {
            // The flags are copied first, so the value setters below run Derive under the
            // source's flags and a value the source set on its own is not re-derived.
            this.DerivePower = src.DerivePower;
            this.DeriveSpeed = src.DeriveSpeed;
            this.DeriveTorque = src.DeriveTorque;
            this.MaxNominalRatedPower = src.MaxNominalRatedPower;
            this.NominalRatedSpeed = src.NominalRatedSpeed;
            this.MaxNominalTorque = src.MaxNominalTorque;
            this.ApplicationFactor = src.ApplicationFactor;
            this.PeakApplicationFactor = src.PeakApplicationFactor;
            this.PeakTorqueDuration = src.PeakTorqueDuration;
            this.ICEApplicationFactor = src.ICEApplicationFactor;
            this.IceTorqueDuration = src.IceTorqueDuration;
            this.PLoadCycles = src.PLoadCycles;
            this.WLoadCycles = src.WLoadCycles;
            this.SimpleKHbMin = src.SimpleKHbMin;
            this.SimpleKHbMax = src.SimpleKHbMax;
            this.AdvancedKHb = src.AdvancedKHb;
            this.KHb = src.KHb;
            this.KFb = src.KFb;
            this.ManualInputKFb = src.ManualInputKFb;
            this.KHa = src.KHa;
            this.KFa = src.KFa;
            this.KTestTag = src.KTestTag;
            this.BevKFType = src.BevKFType;
            this.KTest = src.KTest;
            // The note data is cloned, not shared, so edits to the copy do not reach the source.
            this.CommonClassNoteData = (CommonClassNoteData)src.CommonClassNoteData.Clone();
        }

        public bool CheckData(out string errors, int loadCase)
        {
            errors = "";
            string loadSpectrumError = "";
            // This throws if CommonClassNoteData is null.
            if(this.CommonClassNoteData.PLoadDescription == LoadDescription.Unknown ||
               this.CommonClassNoteData.WLoadDescription == LoadDescription.Unknown)
            {
                loadSpectrumError += "Load description not specified!\r\n";
            }

            if(this.MaxNominalRatedPower <= 0)
            {
                loadSpectrumError += "Power not specified!\r\n";
            }

            string modifiedFactorsError = "";
            if(this.CommonClassNoteData.DynamicFactorEstimationMethod == EstimationMethod.Unknown)
            {
                modifiedFactorsError += "No estimation method for dynamic factor selected!\r\n";
            }
            if(this.CommonClassNoteData.LoadSharingFactor <= 0)
            {
                modifiedFactorsError += "Load sharing factor, K_gamma, missing!\r\n";
            }
            if(this.CommonClassNoteData.MaxSinglePairStiffness <= 0)
            {
                modifiedFactorsError += "Max single pair stiffness, c_prim, missing!\r\n";
            }
            if(this.CommonClassNoteData.MeanMeshStiffness <= 0)
            {
                modifiedFactorsError += "Mean mesh stiffness, c_gamma, missing!\r\n";
            }
            // Unlike the ice check, the dynamic factor is always required here, whatever the
            // estimation method.
            if(this.CommonClassNoteData.DynamicFactor <= 0)
            {
                modifiedFactorsError += "Dynamic factor, K_v, missing!\r\n";
            }


            if(!string.IsNullOrEmpty(loadSpectrumError) || !string.IsNullOrEmpty(modifiedFactorsError))
            {
                // Errors are prefixed with the load case number so messages from several cases can
                // be joined.
                errors = "Loadcase " + loadCase + ":\r\n" + loadSpectrumError + modifiedFactorsError ;
            }

            // Returns true when there are errors.
            return errors != "";
        }
    }
}
