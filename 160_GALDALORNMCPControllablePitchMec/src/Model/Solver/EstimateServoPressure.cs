/*
 * Estimates servo cylinder pressures for the controllable pitch mechanism from propeller data held
 * in a DataModel. The constructor copies the inputs once into unit-converted fields in rpm,
 * metres, millimetres and radians, so later edits to the data model are not seen by the same
 * instance. Estimate then runs a fixed chain: servo piston areas, advance ratio, four torque
 * coefficients, the matching torques and crank pin forces, and finally the indicated pressures
 * written back onto the data model. Each step reads fields set by earlier steps, so the call order
 * in Estimate must be kept. CommitServoPressureEstimated wraps this chain, turns finite results
 * into bar quantities and raises property change notifications.
 */
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Unit;
using System;
using RotationalSpeed = GALDALOR.NMCP.Common.Unit.RotationalSpeed;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model.Solver
{
    public class EstimateServoPressure
    {
        private readonly double Vs;
        private readonly double W;
        private readonly double N;
        private readonly double Dp;
        private readonly double PDMCR;
        private readonly double PD0seven;
        private readonly double FC0seven;
        private readonly double EAR;
        private readonly double Rcrp;
        private readonly double PhiMcr;
        private readonly double Z;
        private readonly double PhiIceDyn;
        private readonly double Dservo;
        private readonly double DrodFwd;
        private readonly double DrodAft;
        /// <summary>
        /// These intermediate results are filled in by Estimate and stay 0 until then. Any step run
        /// before the step that sets its input sees that 0.
        /// </summary>
        private double jmcr;
        private double kqsMCR;
        private double k0qsMCR;
        private double k0qs0;
        private double kqsIce;
        private double qsMCR;
        private double fcrpMCR;
        private double q0sMCR;
        private double f0crpMCR;
        private double q0S0;
        private double f0crp0;
        private double qsicemean;
        private double fcrpice;
        private double AsFwd;
        private double AsAst;
       
        private readonly DataModel _dataModel;
        
        public EstimateServoPressure(DataModel dataModel)
        {
            _dataModel = dataModel;
            this.Vs = _dataModel.Vs;
            this.W = _dataModel.W;
            this.Z = _dataModel.NumberOfBlades;
            this.N = _dataModel.PropellerSpeed.ConvertTo(RotationalSpeed.rpm);
            this.Dp = _dataModel.PropellerDiameter.ConvertTo(Length.Meter);
            this.PDMCR = _dataModel.PDMCR;
            this.PD0seven = _dataModel.PD70;
            this.FC0seven = _dataModel.FC70;
            this.EAR = _dataModel.EAR;
            this.Rcrp = _dataModel.Rcrp.ConvertTo(Length.Millimeter);
            this.PhiMcr = _dataModel.PhiMcr.ConvertTo(Angle.Radian);
            this.PhiIceDyn = _dataModel.PhiIceDyn.ConvertTo(Angle.Radian);
            this.Dservo = _dataModel.ServoDiameter.ConvertTo(Length.Millimeter);
            this.DrodFwd = _dataModel.DrodFwd.ConvertTo(Length.Millimeter);
            this.DrodAft = _dataModel.DrodAft.ConvertTo(Length.Millimeter);
        }

        /// <summary>
        /// The areas feed every pressure, jmcr feeds kqsMCR and k0qsMCR, each coefficient feeds its
        /// torque, and each torque feeds its crank pin force. The ice pressure is only computed for
        /// classes other than NoIceClass and IceC; otherwise PiceIndicated keeps its earlier value.
        /// </summary>
        public void Estimate()
        {
            this.CalculateAsFwd();
            this.CalculateAsAst();
            this.JMCR();
            this.KqsMCR();
            this.K0qsMCR();
            this.K0qs0();
            this.KqsIce();
            this.QsMCR();
            this.FcrpMCR();
            this.Q0sMCR();
            this.F0crpMCR();
            this.Q0S0();
            this.F0crp0();
            this.Qsicemean();
            this.Fcrpice();
            this.CalculatePdesindicated();
            this.CalculatePoperindicated();
            this.CalculatePnormindicated();
            if (_dataModel.IceClass != IceClassEnum.NoIceClass && _dataModel.IceClass != IceClassEnum.IceC)
            {
                this.CalculatePiceindicated();
            }
        }

        /// <summary>
        /// Computes the annular forward piston area in mm² as π/4·(Dservo² − bore²). With the crank
        /// pin near the leading edge the bore is 0, which gives the full circle. Example: Dservo
        /// 400 and DrodFwd 100 give π/4·(160000 − 10000) ≈ 117810 mm².
        /// </summary>
        private void CalculateAsFwd()
        {
            double Drodbore = this.DrodFwd;
            if (_dataModel.CrankPinPosition == CrankPinPositionEnum.NearLeadingEdge)
            {
                Drodbore = 0;
            }
            this.AsFwd = (Math.PI / 4) * (Math.Pow(Dservo, 2) - Math.Pow(Drodbore, 2));
        }
        /// <summary>
        /// Mirrors CalculateAsFwd for the aft side, except that the bore is dropped when the crank
        /// pin is near the trailing edge. For each of the two declared positions, one side loses
        /// its bore and the other keeps it.
        /// </summary>
        public void CalculateAsAst()
        {
            double Drodbore = this.DrodAft;
            if (_dataModel.CrankPinPosition == CrankPinPositionEnum.NearTrailingEdge)
            {
                Drodbore = 0;
            }
            this.AsAst = (Math.PI / 4) * (Math.Pow(Dservo, 2) - Math.Pow(Drodbore, 2));
        }
        /// <summary>
        /// Computes the advance ratio at MCR. Example: Vs 15, W 0.2, N 120 and Dp 5 give
        /// 30.87·15·0.8/600 ≈ 0.617. An N or Dp of zero makes this infinite or NaN, which flows
        /// into the pressures and fails the finite check in CommitServoPressureEstimated.
        /// </summary>
        private void JMCR() =>
            this.jmcr = 30.87 * this.Vs * (1 - this.W) / (this.N * this.Dp);
        
        /// <summary>
        /// The angle term is a difference of two arctangents in degrees, so it is zero when PDMCR
        /// equals PD0seven. The whole bracket is then scaled by EAR^1.2.
        /// </summary>
        private void KqsMCR()
        {
            double arctan03 = (Math.Atan((this.PDMCR / 2.199114857512855)) - Math.Atan((this.PD0seven / 2.199114857512855))) * 180 / Math.PI;
            this.kqsMCR = (0.0172 * (this.PD0seven - this.jmcr) + 0.00095 * arctan03 - 0.286 * this.FC0seven) * Math.Pow(EAR, 1.2);
        }

        /// <summary>
        /// Uses the same formula as KqsMCR but drops the PDMCR arctangent, leaving only the negated
        /// PD0seven term.
        /// </summary>
        private void K0qsMCR()
        {
            double arctanmin01 = -Math.Atan((this.PD0seven / 2.199114857512855)) * 180 / Math.PI;
            this.k0qsMCR = (0.0172 * (this.PD0seven - this.jmcr) + 0.00095 * arctanmin01 - 0.286 * this.FC0seven) * Math.Pow(EAR, 1.2);
        }

        /// <summary>
        /// Works like K0qsMCR with the advance ratio term removed, which is the same as taking jmcr
        /// as 0.
        /// </summary>
        private void K0qs0()
        {
            double arctanmin01 = -Math.Atan((this.PD0seven / 2.199114857512855)) * 180 / Math.PI;
            this.k0qs0 = (0.0172 * (this.PD0seven) + 0.00095 * arctanmin01 - 0.286 * this.FC0seven) * Math.Pow(EAR, 1.2);
        }

        /// <summary>
        /// Uses a fixed 0.25 in place of jmcr together with its own pair of arctangent terms, so
        /// this coefficient does not depend on vessel speed or wake.
        /// </summary>
        private void KqsIce()
        {
            double arctanmin02 = Math.Atan((this.PD0seven / 2.199114857512855)) * 180 / Math.PI - Math.Atan((this.PDMCR / Math.PI)) * 180 / Math.PI;
            this.kqsIce = (0.0172 * (this.PD0seven - 0.25) + 0.00095 * arctanmin02 - 0.286 * this.FC0seven) * Math.Pow(EAR, 1.2);
        }

        /// <summary>
        /// Derives torque from its coefficient as 1.025·k·(N/60)²·Dp⁵. Q0sMCR, Q0S0 and Qsicemean
        /// repeat this with their own coefficients. The coefficient's sign carries into the torque.
        /// </summary>
        private void QsMCR() =>
            this.qsMCR = 1.025 * this.kqsMCR * Math.Pow(N / 60, 2) * Math.Pow(Dp, 5);
        
        /// <summary>
        /// Takes the absolute torque. For a pin fixed in the crank disk the force is multiplied by
        /// cos(PhiMcr); for any other pin type it is divided by it, so a larger angle raises the
        /// force. The factor 1000 pairs with Rcrp held in millimetres.
        /// </summary>
        private void FcrpMCR() => 
            this.fcrpMCR = _dataModel.TypeOfCrankPin == TypeOfCrankPinEnum.FixedInCrankDisk ? 1000 * Math.Abs(this.qsMCR) * Math.Cos(PhiMcr) / this.Rcrp : 1000 * Math.Abs(this.qsMCR) / (this.Rcrp * Math.Cos(PhiMcr));

        private void Q0sMCR() =>
            this.q0sMCR = 1.025 * this.k0qsMCR * Math.Pow((this.N / 60), 2) * Math.Pow(this.Dp, 5);
        
        /// <summary>
        /// Unlike FcrpMCR, this zero-pitch force and F0crp0 keep the torque's sign and ignore the
        /// angle. The pressure steps take the absolute value afterwards.
        /// </summary>
        private void F0crpMCR() =>
            this.f0crpMCR = 1000 * this.q0sMCR / this.Rcrp;
        
        private void Q0S0() =>
            this.q0S0 = 1.025 * this.k0qs0 * Math.Pow((this.N / 60), 2) * Math.Pow(this.Dp, 5);
        
        private void F0crp0() =>
            this.f0crp0 = 1000 * this.q0S0 / this.Rcrp;
        
        private void Qsicemean() =>
            this.qsicemean = 1.025 * this.kqsIce * Math.Pow((this.N / 60), 2) * Math.Pow(this.Dp, 5);
        
        private void Fcrpice() => 
            this.fcrpice = _dataModel.TypeOfCrankPin == TypeOfCrankPinEnum.FixedInCrankDisk ? 1000 * Math.Abs(qsicemean) * Math.Cos(this.PhiIceDyn) / this.Rcrp : 1000 * Math.Abs(qsicemean) / (this.Rcrp * Math.Cos(this.PhiIceDyn));

        /// <summary>
        /// Multiplies the force by Z and divides by the smaller servo area, so the tighter side
        /// sets the pressure, then scales by 10000 and 1.25. A zero area makes the result infinite.
        /// </summary>
        private void CalculatePdesindicated()
        {
            _dataModel.PdesIndicated = Math.Abs(1.25 * this.f0crpMCR * this.Z / Math.Min(this.AsFwd, this.AsAst) * 10000);
        }
        /// <summary>
        /// Equals the design pressure without the 1.25 factor, using the zero-pitch force at zero
        /// advance.
        /// </summary>
        private void CalculatePoperindicated()
        {
            _dataModel.PoperIndicated = Math.Abs(this.f0crp0 * this.Z / Math.Min(this.AsFwd, this.AsAst) * 10000);
        }
        /// <summary>
        /// For a fixed crank pin the cosine of PhiMcr is applied here on top of the one already
        /// inside fcrpMCR. Other pin types use the force as it stands.
        /// </summary>
        private void CalculatePnormindicated()
        {
            if(_dataModel.TypeOfCrankPin == TypeOfCrankPinEnum.FixedInCrankDisk)
            {
                _dataModel.PnormIndicated = Math.Abs(((this.fcrpMCR* this.Z) * 10000 )/Math.Min(this.AsFwd, this.AsAst) * Math.Cos(PhiMcr));
            }
            else
            {
                _dataModel.PnormIndicated = Math.Abs(((this.fcrpMCR * this.Z) * 10000) / Math.Min(this.AsFwd, this.AsAst));
            }
        }
        /// <summary>
        /// Mirrors CalculatePnormindicated, using the ice force and PhiIceDyn instead. Estimate
        /// only calls it for ice classes that need it.
        /// </summary>
        private void CalculatePiceindicated()
        {
            if (_dataModel.TypeOfCrankPin == TypeOfCrankPinEnum.FixedInCrankDisk)
            {
                _dataModel.PiceIndicated = Math.Abs(((this.fcrpice * this.Z) * 10000 )/Math.Min(this.AsFwd, this.AsAst) * Math.Cos(PhiIceDyn));
            }
            else
            {
                _dataModel.PiceIndicated = Math.Abs(((this.fcrpice * this.Z) * 10000) / Math.Min(this.AsFwd, this.AsAst));
            }
        }

        /// <summary>
        /// Results are committed only when all four indicated pressures are finite. PiceIndicated
        /// is part of that check even when the ice step was skipped, so its earlier value on the
        /// data model still decides the outcome.
        /// </summary>
        public void CommitServoPressureEstimated()
        {
            // Any exception from Estimate or the assignments is swallowed. Whatever was already
            // written stays, including the indicated pressures, and the notifications below may be
            // skipped.
            try
            {
                this.Estimate();
                if (!double.IsNaN(_dataModel.PdesIndicated)
                    && !double.IsInfinity(_dataModel.PdesIndicated)
                    && !double.IsNaN(_dataModel.PoperIndicated)
                    && !double.IsInfinity(_dataModel.PoperIndicated)
                    && !double.IsNaN(_dataModel.PnormIndicated)
                    && !double.IsInfinity(_dataModel.PnormIndicated)
                    && !double.IsNaN(_dataModel.PiceIndicated)
                    && !double.IsInfinity(_dataModel.PiceIndicated))
                {
                    _dataModel.PdesEstimate = _dataModel.PdesIndicated * (Pressure.Bar);
                    _dataModel.PoperEstimate = _dataModel.PoperIndicated * (Pressure.Bar);
                    _dataModel.PnormEstimate = _dataModel.PnormIndicated * (Pressure.Bar);
                    if (_dataModel.IceClass != IceClassEnum.NoIceClass && _dataModel.IceClass != IceClassEnum.IceC)
                    {
                        _dataModel.PiceEstimate = _dataModel.PiceIndicated * (Pressure.Bar);
                    }
                    // The flag is only set to true here. The zero branch leaves it as it was.
                    _dataModel.HasCalculatedEstServoPressure = true;
                }
                else
                {
                    _dataModel.PdesEstimate = 0 * (Pressure.Bar);
                    _dataModel.PoperEstimate = 0 * (Pressure.Bar);
                    _dataModel.PnormEstimate = 0 * (Pressure.Bar);
                    if (_dataModel.IceClass != IceClassEnum.NoIceClass && _dataModel.IceClass != IceClassEnum.IceC)
                    {
                        _dataModel.PiceEstimate = 0 * (Pressure.Bar);
                    }
                }
                // Notifications are raised in both branches, so bound views refresh to either the
                // new values or the zeros.
                _dataModel.NotifyPropertyChanged(() => _dataModel.PdesEstimate);
                _dataModel.NotifyPropertyChanged(() => _dataModel.PoperEstimate);
                _dataModel.NotifyPropertyChanged(() => _dataModel.PnormEstimate);
                if (_dataModel.IceClass != IceClassEnum.NoIceClass && _dataModel.IceClass != IceClassEnum.IceC)
                {
                    _dataModel.NotifyPropertyChanged(() => _dataModel.PiceEstimate);
                }
            }
            catch { }
        }
    }
}
