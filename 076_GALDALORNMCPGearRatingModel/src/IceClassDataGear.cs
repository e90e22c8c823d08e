/*
 * Holds ice-class rating input for a gear pair and derives the ice load spectrum from it on every
 * read. TorqueOnPinion comes from bollard power and speed unless it is entered manually. The
 * difference between it and IcePeakTorque is split into LoadBlockNumbers amplitudes that fall off
 * linearly, and each amplitude gives an application factor in KaIces. CalculateFaceloadFactors
 * interpolates a face load factor per block from those factors, and once a caller stores them in
 * KhBetas, CalculateBveffForIceClass scales BveffOpt with them. Per-block cycle counts split
 * Nice_pinion and Nice_wheel geometrically, and CheckData gathers every missing input into one
 * message.
 */
using System;
using System.Collections.Generic;

using GALDALOR.NMCP.Common.Core;


namespace GALDALOR.NMCP.GearRating.Model
{
    /// <summary>
    /// Ice class data in common: ice torque, ice application factor ...
    /// </summary>
    [Serializable]
    public class IceClassDataGear : IceCommonData, ICloneable
    {
        /// <summary>
        /// Only a cache that each read of PinionSpeedBollardCondition overwrites.
        /// </summary>
        private double _pinionSpeedBollardCondition;

        private bool _isManualInputPinionTorque;
        private double _torqueOnPinion;
        private int _loadBlocksNumber;
        [NonSerialized]
        private List<double> _iceTorqueAmplitudesPinion;
        [NonSerialized]
        private List<double> _loadCyclesInEachBlockWheel;
        [NonSerialized]
        private List<double> _loadCyclesInEachBlockPinion;
        private CommonClassNoteData _commonClassNoteData;
        private int _lcNoForBulkTemp;
        private double _loadCyclesForY_M_Factor;
        [NonSerialized]
        private double[,] _subSurfaceFatigue;

        /// <summary>
        /// Constructor
        /// </summary>
        public IceClassDataGear()
            :base()
        {
            // CheckData reads CommonClassNoteData without a null test, so the constructor creates
            // it. BveffOpt starts at 85 and the stiffness Ka at 1.0.
            CommonClassNoteData = new CommonClassNoteData();
            this.BveffOpt = 85;
            this.KaUsedForStiffnessCal = 1.0;
        }

        #region M331.SET2 and M329.Ice Strength Assessment of Propeller Gear Unit  -PreDefined Date
        #region Data on pinion and wheel

        /// <summary>
        /// pinion speed at MCR in Bollard Condition
        /// </summary>
        public double PinionSpeedBollardCondition
        {
            get
            {
                // Always mirrors the inherited ReferenceSpeedBollardCondition; there is no setter.
                _pinionSpeedBollardCondition = this.ReferenceSpeedBollardCondition;
                return _pinionSpeedBollardCondition;
            }
        }

        /// <summary>
        /// whether input pinion torque manually
        /// </summary>
        public bool IsManualInputPinionTorque
        {
            get { return _isManualInputPinionTorque; }
            set { _isManualInputPinionTorque = value; }
        }
        /// <summary>
        /// Pinion torque at MCR in bollard condition, T
        /// </summary>
        public double TorqueOnPinion
        {
            get
            {
                // In manual mode the stored field is returned. If it was never set, that is the
                // value the computed branch last cached.
                if(IsManualInputPinionTorque)
                    return _torqueOnPinion;  
                else
                {
                    // Both inputs must be positive, otherwise 0 is returned, which CheckData then
                    // reports as missing torque.
                    if(this.PowerBollardCondition > 0 && this.ReferenceSpeedBollardCondition > 0)
                    {
                        // 9549.29658551372 equals 60000 / (2π), so T = P · 60000 / (2π · n).
                        // Example: power 1000 at speed 500 gives 19098.59. The result is cached so
                        // that a switch to manual mode starts from it.
                        _torqueOnPinion = 9549.29658551372 * PowerBollardCondition / ReferenceSpeedBollardCondition;
                        return (9549.29658551372 * PowerBollardCondition / ReferenceSpeedBollardCondition);
                    }
                    return 0.0;
                }            
            }
            set
            {
                _torqueOnPinion = value;
            }
        }

        public override double PropPowerBollardCondition
        {
            get
            {
                // Stores PowerBollardCondition times Twin through the inherited setter, then reads
                // it back through the base getter, so the value is recomputed on each read.
                this.PropPowerBollardCondition = this.PowerBollardCondition * Twin;
                return base.PropPowerBollardCondition;
            }
        }


        #endregion

        #region Ice load block
        public int LoadBlockNumbers
        {
            get
            {
                // A count of zero or less is corrected to 1 and kept, so every per-block loop runs
                // at least once.
                if (_loadBlocksNumber <= 0)
                {
                    _loadBlocksNumber = 1;
                }
                return _loadBlocksNumber;
            }
            set
            {
                _loadBlocksNumber = value;
            }
        }

        public double MaxIceTorqueOnPinion
        {
            get
            {
                // Example: peak 50000 and torque 20000 give a maximum ice amplitude of 30000.
                return IcePeakTorque - TorqueOnPinion;
            }
        }

        public List<double> IceTorqueAmplitudePinion
        {
            get
            {
                // A new list is built on each read, so changes made to a returned list are not
                // seen by later reads.
                _iceTorqueAmplitudesPinion = new List<double>(this.LoadBlockNumbers);
                for(int i = 0; i < this.LoadBlockNumbers; i++)
                {
                    // Falls linearly from the full maximum and never reaches zero. With 4 blocks
                    // and a maximum of 30000 the amplitudes are 30000, 22500, 15000 and 7500.
                    double dIceTorquePinion = (1.0 - System.Convert.ToDouble(i) / this.LoadBlockNumbers) * MaxIceTorqueOnPinion;
                    _iceTorqueAmplitudesPinion.Add(dIceTorquePinion);
                }

                return _iceTorqueAmplitudesPinion;
            }
        }
        #endregion

        #region Factor

        /// <summary>
        /// Ka for calculate gear mesh stiffness for ice class scale notch stress method
        /// </summary>
        public double KaUsedForStiffnessCal
        {
            get;
            set;
        }

        /// <summary>
        ///Ice application factor(Ka) OPT, Ka_opt
        /// </summary>
        public double KaOpt
        {
            get;
            set;
        }
        /// <summary>
        /// Face load factor(KH,Beta) MCR 
        /// </summary>
        public double KhBetaMCR
        {
            get;
            set;
        }
        /// <summary>
        /// Face load factor(KH,Beta) Opt  
        /// </summary>
        public double KhBetaOpt
        {
            get;
            set;
        }
        public double KhBetaIce
        {
            get;
            set;
        }
        public List<double> KaIces
        {
            get
            {
                List<double> dKaIce = new List<double>(this.LoadBlockNumbers);
                for(int i = 0; i < this.LoadBlockNumbers; i++)
                {
                    // Adds the block's ice amplitude to the nominal torque as a factor. With the
                    // amplitudes above and torque 20000 this gives 2.5, 2.125, 1.75 and 1.375, so
                    // KaIces[0] is always the largest.
                    double dka = 1.0 + IceTorqueAmplitudePinion[i] / TorqueOnPinion;
                    dKaIce.Add(dka);
                }
                return dKaIce;
            }
        }
        [System.Xml.Serialization.XmlIgnore]
        public List<double> KhBetas
        {
            get;
            set;
        }
        public double KfBetaMcr
        {
            get;
            set;
        }
        public double KfBetaOpt
        {
            get;
            set;
        }
        public double KfBetaMaxIce
        {
            get;
            set;
        }
        public bool InputKfBeta
        {
            get;
            set;
        }
        [System.Xml.Serialization.XmlIgnore]
        public List<double> KfBetasInterpolated
        {
            get;
            set;
        }

        public List<double> CalculateFaceloadFactors(double KBetaIce, double KBetaOpt, double KBetaMCR)
        {
            List<double> KBetas = new List<double>(this.LoadBlockNumbers);
            for(int i = 0; i < this.LoadBlockNumbers; i++)
            {
                double dKBeta;
                // Blocks above KaOpt interpolate linearly between (KaIces[0], KBetaIce) and
                // (KaOpt, KBetaOpt). With KaOpt 1.5, KBetaIce 1.6 and KBetaOpt 1.2, Ka 2.125 gives
                // 1.6 - 0.4 × 0.375 = 1.45.
                if(this.KaIces[i] > this.KaOpt)
                {
                    dKBeta = KBetaIce - (KBetaIce - KBetaOpt) / (this.KaIces[0] - this.KaOpt) * (this.KaIces[0] - this.KaIces[i]);
                }
                else
                {
                    // Blocks at or below KaOpt interpolate between (1.0, KBetaMCR) and (KaOpt,
                    // KBetaOpt). With KBetaMCR 1.1, Ka 1.375 gives 1.1 - 0.2 × (-0.375) = 1.175.
                    dKBeta = KBetaMCR - (KBetaMCR - KBetaOpt) / (1.0 - this.KaOpt) * (1.0 - this.KaIces[i]);
                }
                KBetas.Add(dKBeta);
            }
            return KBetas;
        }
        #endregion

        public double BveffOpt
        {
            get;
            set;
        }
        [System.Xml.Serialization.XmlIgnore]
        public List<double> BveffsForIceClass
        {
            get;
            set;
        }

        public List<double> CalculateBveffForIceClass()
        {
            List<double> Bveffs = new List<double>(this.LoadBlockNumbers);
            for(int i = 0; i < this.LoadBlockNumbers; i++)
            {
                // KhBetas must be assigned by a caller, e.g. from CalculateFaceloadFactors.
                // Missing or non-positive entries are skipped, so the result can be shorter than
                // LoadBlockNumbers or empty.
                if(KhBetas != null && KhBetas.Count > i)
                {
                    if(this.KhBetaOpt * KhBetas[i] > 0)
                    {
                        // Width scales with the root of the factor ratio. Example: KhBetaOpt 1.2,
                        // a block factor of 1.6 and BveffOpt 85 give √0.75 × 85 ≈ 73.6.
                        double dBveff = Math.Sqrt(this.KhBetaOpt / KhBetas[i]) * BveffOpt;
                        Bveffs.Add(dBveff);
                    }
                }
            }
            return Bveffs;
        }

        public List<double> LoadCyclesInEachBlocksPinion
        {
            get
            {
                _loadCyclesInEachBlockPinion = new List<double>(this.LoadBlockNumbers);
                for(int i = 0; i < this.LoadBlockNumbers; i++)
                {
                    double dLoadCycles;
                    if(i == 0)
                    {
                        // Cumulative cycles up to block i are Nice^((i+1)/N), and each later block
                        // takes the difference, so the blocks add up to Nice_pinion. Nice 1e6 with
                        // 3 blocks gives 100, 9900 and 990000, so the largest amplitude gets the
                        // fewest cycles.
                        dLoadCycles = Math.Pow(Nice_pinion, Convert.ToDouble(i + 1) / this.LoadBlockNumbers);
                    }
                    else
                    {
                        dLoadCycles = Math.Pow(Nice_pinion, Convert.ToDouble(i + 1) / this.LoadBlockNumbers) -
                                    Math.Pow(Nice_pinion, Convert.ToDouble(i) / this.LoadBlockNumbers);
                    }
                    _loadCyclesInEachBlockPinion.Add(dLoadCycles);
                }

                return _loadCyclesInEachBlockPinion;
            }
        }
        public List<double> LoadCyclesInBlocksWheel
        {
            get
            {
                _loadCyclesInEachBlockWheel = new List<double>(this.LoadBlockNumbers);
                for(int i = 0; i < this.LoadBlockNumbers; i++)
                {
                    double dLoadCyles;
                    if(i == 0)
                    {
                        // Same geometric split as for the pinion, applied to Nice_wheel.
                        dLoadCyles = Math.Pow(Nice_wheel, Convert.ToDouble(i + 1) / this.LoadBlockNumbers);
                    }
                    else
                    {
                        dLoadCyles = Math.Pow(Nice_wheel, Convert.ToDouble(i + 1) / this.LoadBlockNumbers) -
                                   Math.Pow(Nice_wheel, Convert.ToDouble(i) / this.LoadBlockNumbers);
                    }
                    _loadCyclesInEachBlockWheel.Add(dLoadCyles);
                }

                return _loadCyclesInEachBlockWheel;
            }
        }

        #endregion
        public CommonClassNoteData CommonClassNoteData
        {
            get { return _commonClassNoteData; }
            set { _commonClassNoteData = value; }
        }
        public int LcNoForBulkTemp
        {
            get { return _lcNoForBulkTemp; }
            set { _lcNoForBulkTemp = value; }
        }


        public double LoadCyclesForY_M_Factor
        {
            get { return _loadCyclesForY_M_Factor; }
            set { _loadCyclesForY_M_Factor = value; }
        }

        [System.Xml.Serialization.XmlIgnore]
        public double[,] SubSurfaceFatigue
        {
            get { return _subSurfaceFatigue; }
            set { _subSurfaceFatigue = value; }
        }


        /// <summary>
        /// Returns true when errors were found. Every failed check appends its own line, so all
        /// problems are reported together. Reading TorqueOnPinion here also refreshes its cached
        /// value.
        /// </summary>
        public bool CheckData(out string errors)
        {
            errors = string.Empty;

            if (string.IsNullOrEmpty(this.IceClassNotation))
            {
                errors = "Ice calss notation not specified!\r\n";
            }
            if(TorqueOnPinion <= 0)
            {
                errors += "Torque not specified!\r\n";
            }
            if(IcePeakTorque <= 0)
            {
                errors += "Ice peak torque not specified!\r\n";
            }
            if(Nice_pinion <= 0)
            {
                errors += "Number of load cycles on pinion not specified!\r\n";
            }
            if (Nice_wheel <= 0)
            {
                errors += "Number of load cycles on wheel not specified!\r\n";
            }
            if(LoadBlockNumbers <= 0)
            {
                errors += "Number of load bins not specified!\r\n";
            }                             
            if(this.KhBetaMCR <= 0)
            {
                errors += "Face load factor at MCR not specified!\r\n";
            }
            if(this.KhBetaOpt <= 0)
            {
                errors += "Face load factor at optimise not specified!\r\n";
            }
            if(this.KhBetaIce <= 0)
            {
                errors += "Face load factor at maximum ice load not specified!\r\n";
            }
            if(this.KaOpt < 1.0)
            {
                errors += "Ice application factor at optimise must be not less than 1.0 !\r\n";
            }
            if(LcNoForBulkTemp < 0)
            {
                errors += "Load case no. for bulk temperature calculation not specified!\r\n";
            }
            // Either an unknown pinion or an unknown wheel load description triggers the message.
            if(CommonClassNoteData.PLoadDescription == LoadDescription.Unknown ||
                CommonClassNoteData.WLoadDescription == LoadDescription.Unknown)
            {
                errors += "Load description not specified!\r\n";
            }

            if(CommonClassNoteData.DynamicFactorEstimationMethod == EstimationMethod.Unknown)
            {
                errors += "No estimation method for dynamic factor selected!\r\n";
            }
            if (CommonClassNoteData.LoadSharingFactor <= 0)
            {
                errors += "Load sharing factor, K_gamma, missing!\r\n";
            }
            if (CommonClassNoteData.MaxSinglePairStiffness <= 0)
            {
                errors += "Max single pair stiffness, c_prim, missing!\r\n";
            }
            if (CommonClassNoteData.MeanMeshStiffness <= 0)
            {
                errors += "Mean mesh stiffness, c_gamma, missing!\r\n";
            }
            // A dynamic factor is required only for the Direct and Simple estimation methods.
            if(CommonClassNoteData.DynamicFactorEstimationMethod == EstimationMethod.Direct||
                CommonClassNoteData.DynamicFactorEstimationMethod == EstimationMethod.Simple)
            {
                if(CommonClassNoteData.DynamicFactor <= 0)
                {
                    errors += "Dynamic factor, K_v, missing!\r\n";
                }
            }

            return errors != string.Empty;
        }

        /// <summary>
        /// Create a cloned instance
        /// </summary>
        public object Clone()
        {
            // The copy is shallow: CommonClassNoteData, the KhBetas and other lists, and the
            // SubSurfaceFatigue array stay shared with the original.
            IceClassDataGear newObj = (IceClassDataGear)this.MemberwiseClone();

            return newObj;
        }
    }
}
