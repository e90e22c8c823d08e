/*
 * Computes the fatigue strength of a pitch-mechanism component at a given number of load cycles,
 * from an S-N curve and correction factors. Every CalculateFatigue call copies the inputs afresh
 * from the shared FatigueModel. For every material type except OtherMaterialNotExposedToSeaWater,
 * it also derives default parameters, stores them in the model's *Default properties, optionally
 * uses them, and pushes the values back to the model with change notifications.
 * CalculateSigmaFatEi gives the curve value for the cycle count, and CalculateSigmaEi scales it by
 * the K factors and the notch and roughness terms. Kt, SigmaFat_NHC, SigmaFat_Ei and SigmaEi are
 * written to the shared SolverOutput along the way.
 */
using System;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Unit;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    public class FatigueStrength
    {
        /// <summary>
        /// Tolerance for treating a parameter as zero in the completeness check.
        /// </summary>
        private const double EPSILON = 0.00001;

        private readonly SolverOutput _outPut;
        private readonly FatigueModel _fatigueModel;
        /// <summary>
        /// Passed to CalculateKmean; set once in the constructor.
        /// </summary>
        private readonly bool _isOutsideSealing;

        public double SigmaU { get; private set; }

        public double SigmaY { get; private set; }

        public double SigmaMean { get; private set; }

        public double SigmaLocAmp { get; private set; }

        public double SigmaNomAmp { get; private set; }

        public bool IsUseStressFromFem { get; private set; }

        public double SquareRootA { get; private set; }

        public double Kmean { get; private set; }

        public double Ksize { get; private set; }

        public double Kvar { get; private set; }

        public double Kload { get; private set; }

        public double Aload { get; private set; }

        public double Asize { get; private set; }

        public double Frough { get; private set; }

        public double q { get; private set; }

        /// <summary>
        /// Held in N/mm², converted from the model's quantity in Initialize.
        /// </summary>
        public double SigmaFatE7 { get; private set; }

        /// <summary>
        /// Cycle count at which the curve switches from the mLC slope to the mHC slope; read from
        /// NHC or NhcIce depending on the ice class.
        /// </summary>
        public double NHC { get; private set; }

        public double mLC { get; set; }

        public double mHC { get; private set; }

        public double Nq { get; private set; }

        public double Ra { get; private set; }

        public double R { get; private set; }

        public double Alpha { get; private set; }

        public double Beta { get; private set; }

        public double T { get; private set; }

        public ComponentTypeEnum ComponentType { get; private set; }

        public MaterialTypeFatigueEnum MaterialType { get; private set; }

        public WeldTypeEnum WeldType { get; private set; }

        public IceClassEnum IceClassType { get; private set; }

        /// <summary>
        /// The model's Frough, q, Kload and Ksize are reset here, so the keep-the-extreme
        /// comparisons in CalculateFatigue start from these values.
        /// </summary>
        public FatigueStrength(FatigueModel fatigueModel, SolverOutput solverOutput, bool isOutsideSealing = false)
        {
            _outPut = solverOutput;
            _fatigueModel = fatigueModel;
            Initialize();
            _fatigueModel.Frough = 0.0;
            _fatigueModel.q = 0.0;
            _fatigueModel.Kload = 1.0;
            _fatigueModel.Ksize = 1.0;
            _isOutsideSealing = isOutsideSealing;
        }

        /// <summary>
        /// Re-reads all inputs, so a local value replaced by a default in one call carries over
        /// only if it was written back to the model.
        /// </summary>
        private void Initialize()
        {
            ComponentType = _fatigueModel.ComponentType;
            MaterialType = _fatigueModel.MaterialType;
            WeldType = _fatigueModel.WeldType;
            IceClassType = _fatigueModel.IceClassType;
            SigmaU = _fatigueModel.SigmaU;
            SigmaY = _fatigueModel.SigmaY;
            T = _fatigueModel.T;
            Ra = _fatigueModel.Ra;
            R = _fatigueModel.R;
            SigmaMean = _fatigueModel.SigmaMean;
            SigmaLocAmp = _fatigueModel.SigmaLocAmp;
            SigmaNomAmp = _fatigueModel.SigmaNomAmp;
            IsUseStressFromFem = _fatigueModel.IsUseStressFromFem;
            SigmaFatE7 = _fatigueModel.SigmaFatE7.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared);
            mLC = _fatigueModel.mLC;
            mHC = _fatigueModel.mHC;
            Alpha = _fatigueModel.Alpha;
            Beta = _fatigueModel.Beta;
            SquareRootA = _fatigueModel.SquareRootA;
            Nq = _fatigueModel.Nq;
            Kvar = _fatigueModel.Kvar;
            Aload = _fatigueModel.Aload;
            Asize = _fatigueModel.Asize;

            // Ice classes other than NoIceClass and IceC use the separate NhcIce value.
            if (IceClassType == IceClassEnum.NoIceClass || _fatigueModel.IceClassType == IceClassEnum.IceC)
                NHC = _fatigueModel.NHC;
            else
                NHC = _fatigueModel.NhcIce;
        }

        /// <summary>
        /// Writes the current local parameters back to the model and raises a change notification
        /// for each; when defaults were applied, this is how they reach the UI and the next
        /// Initialize. Kmean is recomputed here from SigmaMean and SigmaU.
        /// </summary>
        public void ReturnDefaultValueToUI()
        {
            _fatigueModel.mLC = mLC;
            _fatigueModel.NotifyPropertyChanged(() => _fatigueModel.mLC);
            _fatigueModel.mHC = mHC;
            _fatigueModel.NotifyPropertyChanged(() => _fatigueModel.mHC);
            _fatigueModel.SquareRootA = SquareRootA;
            _fatigueModel.NotifyPropertyChanged(()=> _fatigueModel.SquareRootA);
            _fatigueModel.Nq = Nq;
            _fatigueModel.NotifyPropertyChanged(() => _fatigueModel.Nq);
            _fatigueModel.Aload = Aload;
            _fatigueModel.NotifyPropertyChanged(() => _fatigueModel.Aload);
            _fatigueModel.Asize = Asize;
            _fatigueModel.NotifyPropertyChanged(() => _fatigueModel.Asize);
            Kmean = ControllablePitchMechanismUtilities.CalculateKmean(SigmaMean, SigmaU, _isOutsideSealing);
            _fatigueModel.Kmean = Kmean;
            _fatigueModel.NotifyPropertyChanged(() => _fatigueModel.Kmean);
            _fatigueModel.Kvar = Kvar;
            _fatigueModel.NotifyPropertyChanged(() => _fatigueModel.Kvar);
            // Converted from N/mm² back into a quantity.
            _fatigueModel.SigmaFatE7 = SigmaFatE7 * VibratoryStress.NewtonPerMilimeterSquared;
            _fatigueModel.NotifyPropertyChanged(() => _fatigueModel.SigmaFatE7);

            if (_fatigueModel.IceClassType == IceClassEnum.NoIceClass || _fatigueModel.IceClassType == IceClassEnum.IceC)
            {
                _fatigueModel.NHC = NHC ;
                _fatigueModel.NotifyPropertyChanged(() => _fatigueModel.NHC);
            }
            else
            {
                _fatigueModel.NhcIce = NHC;
                _fatigueModel.NotifyPropertyChanged(() => _fatigueModel.NhcIce);
            }
        }

        /// <summary>
        /// Returns SigmaEi in N/mm² for ni cycles. useDefault = true replaces the model's fatigue
        /// parameters with derived defaults; false only records the defaults in the model's
        /// *Default properties.
        /// </summary>
        public double CalculateFatigue(double ni, bool useDefault = true)
        {
            Initialize();
            if (this.MaterialType != MaterialTypeFatigueEnum.OtherMaterialNotExposedToSeaWater)
            {
                SetDefaultFatigueParameters(useDefault);
                ReturnDefaultValueToUI();
            }

            // A zero parameter adds one error message per component name, kept unique by the
            // Contains check, and the calculation continues with the zero values.
            if (Math.Abs(Alpha - 0) < EPSILON || Math.Abs(Beta - 0) < EPSILON || Math.Abs(SigmaFatE7 - 0) < EPSILON || Math.Abs(mLC - 0) < EPSILON || Math.Abs(mHC - 0) < EPSILON || Math.Abs(Nq - 0) < EPSILON || Math.Abs(Kvar - 0) < EPSILON)
            {
                string componentName;
                if (ComponentType == ComponentTypeEnum.BladeCarrierBearing)
                    componentName = "Propeller Hub / Blade Carrier";
                else if (ComponentType == ComponentTypeEnum.CrankPin)
                    componentName = "Crank Pin";
                else if (ComponentType == ComponentTypeEnum.RetainingWall)
                    componentName = "Guide Block / Retaining Wall";
                else
                    componentName = "Push Pull Rod";

                var calculationErrorMessage =
                    " - All the parameters for fatigue calculation in 'Optional Input => " + componentName + "' have to be specified";

                if (!DataModel.CalculationErrorCollection.Contains(calculationErrorMessage))
                {
                    DataModel.CalculationErrorCollection.Add(calculationErrorMessage);
                }
            }

            q = ControllablePitchMechanismUtilities.CalculateQ(ni, R, Nq, SquareRootA);
            Frough = ControllablePitchMechanismUtilities.CalculateFrough(ni, SigmaU, Ra);
            // The model keeps whichever Frough lies farthest from 0.25 across calls; a new value
            // is stored only when it is strictly farther than the stored one. Starting from the
            // constructor's 0.0, a later 0.1 (0.15 away) is ignored and a 0.6 (0.35 away) replaces
            // it.
            if (Math.Abs(_fatigueModel.Frough - 0.25) < Math.Abs(Frough - 0.25))
            {
                _fatigueModel.Frough = Frough;
            }
            Kmean = ControllablePitchMechanismUtilities.CalculateKmean(SigmaMean, SigmaU, _isOutsideSealing);
            // The same rule applies to the K factors around 0.75: from the constructor's 1.0 (0.25
            // away), a new 0.4 (0.35 away) is stored and 0.9 is not.
            if (Math.Abs(_fatigueModel.Kmean - 0.75) < Math.Abs(Kmean - 0.75))
            {
                _fatigueModel.Kmean = Kmean;
            }
            Ksize = ControllablePitchMechanismUtilities.CalculateKsize(ni, MaterialType, T, Asize);
            if (Math.Abs(_fatigueModel.Ksize - 0.75) < Math.Abs(Ksize - 0.75))
            {
                _fatigueModel.Ksize = Ksize;
            }
            Kload = ControllablePitchMechanismUtilities.CalculateKload(ni, Aload);
            if (Math.Abs(_fatigueModel.Kload - 0.75) < Math.Abs(Kload - 0.75))
            {
                _fatigueModel.Kload = Kload;
            }
            // Kt is the FEM local-to-nominal amplitude ratio when FEM stresses are used, otherwise
            // Alpha * Beta; it must be set before CalculateSigmaEi reads _outPut.Kt.
            _outPut.Kt = IsUseStressFromFem ? SigmaLocAmp / SigmaNomAmp : Alpha * Beta;
            // Strength at NHC cycles, found by extending the low-cycle slope from 1e7; e.g.
            // SigmaFatE7 = 100, NHC = 1e8, mLC = 10 gives 100 * 0.1^0.1 ≈ 79.4. It is set before
            // CalculateSigmaFatEi because the high-cycle branch there reads it.
            _outPut.SigmaFat_NHC = SigmaFatE7 * Math.Pow(1e7 / NHC, 1.0 / mLC);
            _outPut.SigmaFat_Ei = CalculateSigmaFatEi(ni);
            // For welds the curve value is used directly, without the correction factors.
            _outPut.SigmaEi = ComponentType == ComponentTypeEnum.PushPullRodWeld ? _outPut.SigmaFat_Ei : CalculateSigmaEi();
            return _outPut.SigmaEi;
        }

        /// <summary>
        /// Each default is always stored on the model's *Default property and copied into the local
        /// value only when useDefault is true. Order matters: the mLC default uses SigmaFatE7 and
        /// the mHC default uses mLC, each possibly already replaced by its default.
        /// </summary>
        private void SetDefaultFatigueParameters(bool useDefault = true)
        {
            _fatigueModel.SigmaFatE7Default = ControllablePitchMechanismUtilities.DefaultSigmaFatE7(MaterialType, SigmaU) * VibratoryStress.NewtonPerMilimeterSquared;
            if (useDefault)
            {
                SigmaFatE7 = _fatigueModel.SigmaFatE7Default.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared);
            }

            _fatigueModel.mLCDefault = ControllablePitchMechanismUtilities.DefaultmLC(MaterialType, SigmaU, SigmaFatE7);
            if (useDefault)
            {
                mLC = _fatigueModel.mLCDefault;
            }

            _fatigueModel.mHCDefault = ControllablePitchMechanismUtilities.DefaultmHC(MaterialType, mLC);
            if (useDefault)
            {
                mHC = _fatigueModel.mHCDefault;
            }

            _fatigueModel.SquareRootADefault = ControllablePitchMechanismUtilities.CalculateSquareRootA(SigmaY);
            if (useDefault)
            {
                SquareRootA = _fatigueModel.SquareRootADefault;
            }

            _fatigueModel.NqDefault = ControllablePitchMechanismUtilities.CalculateNq(SigmaY);
            if (useDefault)
            {
                Nq = _fatigueModel.NqDefault;
            }

            _fatigueModel.AsizeDefault = ControllablePitchMechanismUtilities.CalculateAsize(MaterialType);
            if (useDefault)
            {
                Asize = _fatigueModel.AsizeDefault;
            }

            // Aload defaults to 0.04 for push-pull rod notch and weld, and to 0 for every other
            // component.
            _fatigueModel.AloadDefault = 0;
            if (_fatigueModel.ComponentType == ComponentTypeEnum.PushPullRodNotch || _fatigueModel.ComponentType == ComponentTypeEnum.PushPullRodWeld)
            {
                _fatigueModel.AloadDefault = 0.04;
            }
            if (useDefault)
            {
                Aload = _fatigueModel.AloadDefault;
            }

            _fatigueModel.KvarDefault = ControllablePitchMechanismUtilities.CalculateKvar();
            if (useDefault)
            {
                Kvar = _fatigueModel.KvarDefault;
            }
            // The ice-class split matches Initialize: the default goes to NHCDefault or
            // NhcIceDefault.
            if (_fatigueModel.IceClassType == IceClassEnum.NoIceClass || _fatigueModel.IceClassType == IceClassEnum.IceC)
            {
                _fatigueModel.NHCDefault = ControllablePitchMechanismUtilities.DefaultNHC(MaterialType, IceClassType);
                if (useDefault)
                {
                    NHC = _fatigueModel.NHCDefault;
                }
            }
            else
            {
                _fatigueModel.NhcIceDefault = ControllablePitchMechanismUtilities.DefaultNHC(MaterialType, IceClassType);
                if (useDefault)
                {
                    NHC = _fatigueModel.NhcIceDefault;
                }
            }
        }

        /// <summary>
        /// Multiplies the K factors by the curve strength and divides by 1 + Frough + q(Kt - 1).
        /// Example: Kmean 0.9, other K factors 1, SigmaFat_Ei 200, Frough 0.1, q 0.5 and Kt 3 give
        /// 180 / 2.1 ≈ 85.7.
        /// </summary>
        private double CalculateSigmaEi()
        {
            double sigmaEi;
            if (ComponentType == ComponentTypeEnum.PushPullRodWeld)
            {
                sigmaEi = _outPut.SigmaFat_Ei;
            }
            else
            {
                sigmaEi = Kmean * Ksize * Kload * Kvar * _outPut.SigmaFat_Ei / (1 + Frough + (q * (_outPut.Kt - 1)));
            }
            return sigmaEi;
        }

        /// <summary>
        /// Three curve shapes: welds use a fixed power law per weld type, nodular cast iron not
        /// exposed to sea water uses the mLC slope at every cycle count, and other materials switch
        /// from the mLC slope to the mHC slope at NHC.
        /// </summary>
        private double CalculateSigmaFatEi(double ni)
        {
            double sigmaFatEi;
            if (ComponentType == ComponentTypeEnum.PushPullRodWeld)
            {
                double SigmaFatREF, n;
                if (WeldType == WeldTypeEnum.ButtWeldGrindingNDT)
                {
                    SigmaFatREF = 8100;
                    n = -0.29;
                }
                else if (WeldType == WeldTypeEnum.ButtWeldGeneral)
                {
                    SigmaFatREF = 10500;
                    n = -0.33;
                }
                else if (WeldType == WeldTypeEnum.TransverseButtWeldGrindingNDT)
                {
                    SigmaFatREF = 8500;
                    n = -0.33;
                }
                else
                {
                    SigmaFatREF = 5300;
                    n = -0.33;
                }
                // A power law in ni capped at SigmaU; e.g. ButtWeldGeneral at 1e6 cycles gives
                // 10500 * 1e6^-0.33 ≈ 110.
                sigmaFatEi = SigmaFatREF * Math.Pow(ni, n);

                if (sigmaFatEi > SigmaU)
                {
                    sigmaFatEi = SigmaU;
                }
            }
            else if (MaterialType == MaterialTypeFatigueEnum.NodularCastIronNotExposedToSeaWater)
            {
                // This branch applies neither the SigmaU cap nor the mHC slope.
                sigmaFatEi = SigmaFatE7 * Math.Pow(1e7 / ni, 1.0 / mLC);
            }
            else
            {
                if (ni <= NHC)
                {
                    // e.g. SigmaFatE7 = 100 and mLC = 10 at 1e6 cycles give 100 * 10^0.1 ≈ 126.
                    sigmaFatEi = SigmaFatE7 * Math.Pow(1e7 / ni, 1.0 / mLC);

                    if (sigmaFatEi > SigmaU)
                    {
                        sigmaFatEi = SigmaU;
                    }
                }
                else
                {
                    // Continues from SigmaFat_NHC with the mHC slope, so the two branches meet at
                    // ni = NHC.
                    sigmaFatEi = _outPut.SigmaFat_NHC * Math.Pow(NHC / ni, 1.0 / mHC);
                }
            }
            return sigmaFatEi;

        }


    }
}
