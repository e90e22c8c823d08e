/*
 * Estimates ice loads for a propeller blade from a DataModel: the backward and forward blade
 * forces Fb and Ff, a force Fex from blade strength and critical section size, and one chordwise
 * position used for both RSFf and RSFb. The constructor takes most inputs once, in fixed units,
 * and derives the ice thickness, the polar factor and the polar flag from the ice class. A new
 * instance is therefore needed after those inputs change, although propeller type and the
 * icebreaker flag are still read from the model at call time. Each Commit method runs its
 * calculation and writes the result back into the model, in kilonewtons or millimetres, or writes
 * zero when the result is NaN or infinite. It then raises property-changed notifications, and any
 * exception is swallowed.
 */
using System;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.ControllablePitchMechanism.ViewModel;
using GALDALOR.NMCP.Common.Unit;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model.Solver
{
    /// <summary>
    /// Calculate estimated FF FB FEX in Blade Properties:
    /// </summary>
    public class EstimateFfFbFex
    {
        /// <summary>
        /// _fb and _ff hold the last result of CalculateFb and CalculateFf; every call reassigns
        /// them in full before returning.
        /// </summary>
        private double _fb;
        private double _ff;
        private double _fex;
        /// <summary>
        /// Only HiceSice sets _hIce, _sIce and _isPolar. An ice class it does not match leaves all
        /// three at their defaults (0, 0, false), which selects the Baltic formulas with zero
        /// thickness. Baltic classes leave _sIce at 0, since only the polar formulas use it.
        /// </summary>
        private double _hIce;
        private double _sIce;
        private bool _isPolar;
        private readonly DataModel _dataModel;
        /// <summary>
        /// Dp is in metres and N in rpm, converted once here, so every formula below assumes these
        /// units.
        /// </summary>
        private readonly double Dp;
        private readonly double N;
        private readonly double Z;
        private readonly double EAR;
        private readonly double DPropHub;
        private readonly double SigmaMaxBladeYield;
        private readonly double SigmaMaxBladeTensile;
        private readonly double Ccrit;
        private readonly double Tcrit;
        /// <summary>
        /// rRoot is a fraction of the radius, and RcylrootSection turns it into a length as 0.5 ·
        /// Dp · rRoot; for example, Dp 4 m and rRoot 0.3 give 0.6 m.
        /// </summary>
        private readonly double rRoot;
        private readonly double RcylrootSection;
        /// <summary>
        /// IceLength is a signed fraction of the chord. In CalculateRSFfRSFb a positive value
        /// measures the ice strip back from the CLE edge and a negative value forward from the CTE
        /// edge.
        /// </summary>
        private readonly double IceLength;

        //section 60
        private readonly double CTE60;
        private readonly double CLE60;


        //section 70
        private readonly double CTE70;
        private readonly double CLE70;

        //section 80
        private readonly double CTE80;
        private readonly double CLE80;

        //section 90
        private readonly double CTE90;
        private readonly double CLE90;

        //section 95
        private readonly double CTE95;
        private readonly double CLE95;

        //section 100
        private readonly double CTE100;
        private readonly double CLE100;
        private bool _isDavNotation;
        public EstimateFfFbFex(DataModel datamodel)
        {
            _dataModel = datamodel;
            Dp = _dataModel.PropellerDiameter.ConvertTo(Length.Meter);
            N = _dataModel.PropellerSpeed.ConvertTo(RotationalSpeed.rpm);
            Z = _dataModel.NumberOfBlades;
            EAR = _dataModel.EAR;
            DPropHub = _dataModel.DPropHub.ConvertTo(Length.Meter);
            SigmaMaxBladeYield =
                _dataModel.SigmaMaxBladeYield.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared);
            SigmaMaxBladeTensile =
                _dataModel.SigmaMaxBladeTensile.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared);
            Ccrit = _dataModel.Ccrit.ConvertTo(Length.Meter);
            Tcrit = _dataModel.Tcrit.ConvertTo(Length.Meter);
            rRoot = _dataModel.RelativeRootRadius;
            RcylrootSection = 0.5 * Dp * rRoot;
            // The stern-first DAV location later raises Fb by 10% in CalculateFb.
            _isDavNotation = _dataModel.PropellerLocation == PropellerLocationEnum.SternFirstOperationDAV;
            // HiceSice must run before any force calculation, because it alone sets _hIce, _sIce
            // and _isPolar.
            HiceSice();
            // The enum is cast to int: value 0 maps to 0.2, Fifty maps to 0.5, and any other value
            // maps to -0.2.
            IceLength = (int) _dataModel.IceLength == 0 ? 0.2 : (_dataModel.IceLength == IceLengthEnum.Fifty ? 0.5 : -0.2);
            CTE60 = _dataModel.CTE60;
            CLE60 = _dataModel.CLE60;
            CTE70 = _dataModel.CTE70;
            CLE70 = _dataModel.CLE70;
            CTE80 = _dataModel.CTE80;
            CLE80 = _dataModel.CLE80;
            CTE90 = _dataModel.CTE90;
            CLE90 = _dataModel.CLE90;
            CTE95 = _dataModel.CTE95;
            CLE95 = _dataModel.CLE95;
            CTE100 = _dataModel.CTE100;
            CLE100 = _dataModel.CLE100;
        }

        /// <summary>
        /// Maps the ice class to the thickness value _hIce, which falls from 4.0 for PC1 to 1.0 for
        /// Ice1C. PC1 to PC7 also set the factor _sIce and _isPolar true, while the Ice1 classes
        /// set only _hIce.
        /// </summary>
        private void HiceSice()
        {
            if (_dataModel.IceClass == IceClassEnum.Ice1ASuper)
            {
                _hIce = 1.75;
                _isPolar = false;
            }
            else if (_dataModel.IceClass == IceClassEnum.Ice1A)
            {
                _hIce = 1.5;
                _isPolar = false;
            }
            else if (_dataModel.IceClass == IceClassEnum.Ice1B)
            {
                _hIce = 1.2;
                _isPolar = false;
            }
            else if (_dataModel.IceClass == IceClassEnum.Ice1C)
            {
                _hIce = 1.0;
                _isPolar = false;
            }
            else if (_dataModel.IceClass == IceClassEnum.PC1)
            {
                _hIce = 4.0;
                _sIce = 1.2;
                _isPolar = true;
            }
            else if (_dataModel.IceClass == IceClassEnum.PC2)
            {
                _hIce = 3.5;
                _sIce = 1.1;
                _isPolar = true;
            }
            else if (_dataModel.IceClass == IceClassEnum.PC3)
            {
                _hIce = 3.0;
                _sIce = 1.1;
                _isPolar = true;
            }
            else if (_dataModel.IceClass == IceClassEnum.PC4)
            {
                _hIce = 2.5;
                _sIce = 1.1;
                _isPolar = true;
            }
            else if (_dataModel.IceClass == IceClassEnum.PC5)
            {
                _hIce = 2.0;
                _sIce = 1.1;
                _isPolar = true;
            }
            else if (_dataModel.IceClass == IceClassEnum.PC6)
            {
                _hIce = 1.75;
                _sIce = 1.0;
                _isPolar = true;
            }
            else if (_dataModel.IceClass == IceClassEnum.PC7)
            {
                _hIce = 1.5;
                _sIce = 1.0;
                _isPolar = true;
            }
        }
        
        /// <summary>
        /// Both the Baltic and the polar method overwrite _fb, so calling this repeatedly does not
        /// compound the 10% raise below.
        /// </summary>
        public double CalculateFb()
        {
            if (_isPolar)
            {
                CalculateFbPolar();
            }
            else
            {
                CalculateFbBaltic();
            }

            // && binds tighter than ||, so the raise applies to every DAV case, and to other cases
            // only when the class is polar and the ship is an icebreaker.
            if (_isDavNotation || _isPolar && _dataModel.IsIceBreaker)
            {
                _fb = 1.1 * _fb;
            }

            return _fb;
        }

        /// <summary>
        /// Unlike Fb, Ff gets no DAV or icebreaker raise.
        /// </summary>
        public double CalculateFf()
        {
            if (_isPolar)
            {
                CalculateFfPolar();
            }
            else
            {
                CalculateFfBaltic();
            }

            return _ff;
        }

        ///<summary>
        ///Calculate Fb baltic, according to CG-0033 2.9.1.1
        ///</summary>
        private void CalculateFbBaltic()
        {
            // The diameter threshold value1 chooses between a formula growing with Dp² and one
            // growing with _hIce^1.4. Example for an open propeller at Ice1A: _hIce 1.5 gives
            // value1 = 0.85 · 1.5^1.4 ≈ 1.50 m, so a 1.2 m propeller takes the Dp² branch and a 4
            // m propeller the other.
            var value1 = double.NaN;
            if (_dataModel.PropellerType == PropellerTypeEnum.Open)
            {
                value1 = 0.85 * Math.Pow(_hIce, 1.4);
                if (Dp <= value1)
                {
                    // (N · Dp) / 60 is revolutions per second times diameter, and EAR / Z is the
                    // blade area ratio per blade.
                    _fb = 27.0 * Math.Pow((N * Dp) / 60.0, 0.7) * Math.Pow(EAR / Z, 0.3) * Dp * Dp;
                }
                else
                {
                    _fb = 23.0 * Math.Pow((N * Dp) / 60.0, 0.7) * Math.Pow(EAR / Z, 0.3) * Dp * Math.Pow(_hIce, 1.4);
                }
            }
            else
            {
                // Non-open propellers use a threshold of 4 · _hIce (for example 6.0 for _hIce 1.5)
                // and a Dp^0.6 dependence above it.
                value1 = 4.0 * _hIce;
                if (Dp <= value1)
                {
                    _fb = 9.5 * Math.Pow((N * Dp) / 60.0, 0.7) * Math.Pow(EAR / Z, 0.3) * Dp * Dp;
                }
                else
                {
                    _fb = 66.0 * Math.Pow((N * Dp) / 60.0, 0.7) * Math.Pow(EAR / Z, 0.3) * Math.Pow(Dp, 0.6) *
                          Math.Pow(_hIce, 1.4);
                }
            }
        }

        ///<summary>
        ///Calculate Ff baltic, according to CG-0033 2.9.1.1
        ///</summary>
        private void CalculateFfBaltic()
        {
            // value1 = 2 · _hIce / (1 − DPropHub / Dp). Example: Dp 4 m, hub 1.2 m and _hIce 1.5
            // give 2 · 1.5 / 0.7 ≈ 4.29, so Dp 4 takes the first branch, 250 · (EAR / Z) · 16.
            var value1 = 2.0 / (1 - (DPropHub / Dp)) * _hIce;
            if (_dataModel.PropellerType == PropellerTypeEnum.Open)
            {
                if (Dp <= value1)
                {
                    _ff = 250.0 * (EAR / Z) * Dp * Dp;
                }
                else
                {
                    // Evaluated left to right, Dp · 1 / (1 − DPropHub / Dp) · _hIce equals Dp ·
                    // _hIce / (1 − DPropHub / Dp).
                    _ff = 500.0 * (EAR / Z) * Dp * 1 / (1 - (DPropHub / Dp)) * _hIce;
                }
            }
            else
            {
                if (Dp <= value1)
                {
                    _ff = 250.0 * (EAR / Z) * Dp * Dp;
                }
                else
                {
                    _ff = 500.0 * (EAR / Z) * Dp * 1 / (1 - (DPropHub / Dp)) * _hIce;
                }
            }
        }

        /// <summary>
        /// Calculate Fb polar, according to CG-0033 2.9.1.2
        /// </summary>
        private void CalculateFbPolar()
        {
            // Same thresholds and constants as the Baltic version, with each force multiplied by
            // the class factor _sIce.
            var value1 = double.NaN;
            if (_dataModel.PropellerType == PropellerTypeEnum.Open)
            {
                value1 = 0.85 * Math.Pow(_hIce, 1.4);
                if (Dp <= value1)
                {
                    _fb = 27.0 * _sIce * Math.Pow((N * Dp) / 60.0, 0.7) * Math.Pow(EAR / Z, 0.3) * Math.Pow(Dp, 2.0);
                }
                else
                {
                    _fb = 23.0 * _sIce * Math.Pow((N * Dp) / 60.0, 0.7) * Math.Pow(EAR / Z, 0.3) * Math.Pow(_hIce, 1.4) *
                          Dp;
                }
            }
            else
            {
                value1 = 4.0 * _hIce;
                if (Dp <= value1)
                {
                    _fb = 9.5 * _sIce * Math.Pow((N * Dp) / 60.0, 0.7) * Math.Pow(EAR / Z, 0.3) * Math.Pow(Dp, 2.0);
                }
                else
                {
                    _fb = 66.0 * _sIce * Math.Pow((N * Dp) / 60.0, 0.7) * Math.Pow(EAR / Z, 0.3) * Math.Pow(_hIce, 1.4) *
                          Math.Pow(Dp, 0.6);
                }
            }
        }

        ///<summary>
        ///Calculate Ff polar
        ///</summary>
        private void CalculateFfPolar()
        {
            // Uses the same threshold and formulas as the Baltic Ff; _sIce is not applied here.
            var value1 = 2.0 / (1 - (DPropHub / Dp)) * _hIce;
            if (_dataModel.PropellerType == PropellerTypeEnum.Open)
            {
                if (Dp <= value1)
                {
                    _ff = 250.0 * (EAR / Z) * Dp * Dp;
                }
                else
                {
                    // Written in a different order, this equals 500 · (EAR / Z) · Dp · _hIce / (1
                    // − DPropHub / Dp).
                    _ff = 500.0 / (1 - (DPropHub / Dp)) * _hIce * (EAR / Z) * Dp;
                }
            }
            else
            {
                if (Dp <= value1)
                {
                    _ff = 250.0 * (EAR / Z) * Math.Pow(Dp, 2.0);
                }
                else
                {
                    _ff = 500.0 * (EAR / Z) * Dp * 1 / (1 - (DPropHub / Dp)) * _hIce;
                }
            }
        }

        ///<summary>
        ///Calculate estimate Fex, according to CG-0033 2.9.3
        ///</summary>
        public double CalculateFex()
        {
            // a weights yield by 0.6 and tensile strength by 0.4, both in N/mm². The denominator
            // equals Dp · (0.8 − rRoot). Example: yield 500 and tensile 700 give a = 580; Dp 4 m
            // and rRoot 0.3 give 2.0; Ccrit 0.5 m and Tcrit 0.1 m then give 300 · 0.5 · 0.01 · 580
            // / 2 = 435.
            var a = 0.6 * SigmaMaxBladeYield + 0.4 * SigmaMaxBladeTensile;
            _fex = 300.0 * Ccrit * Tcrit * Tcrit * a / (0.8 * Dp - 2.0 * RcylrootSection);
            return _fex;
        }

        /// <summary>
        /// Calculate the RSFf and RSFb
        /// </summary>
        public double CalculateRSFfRSFb()
        {
            // For each section, e is the chord width and [d, b] the ice contact strip. With
            // IceLength > 0 the strip runs back from CLE by IceLength · e; otherwise it runs
            // forward from −CTE by |IceLength| · e. Example: CLE 500, CTE 300 and IceLength 0.2
            // give e 800, d 500, b 340; with −0.2 they give d −140 and b −300.
            var e60 = CTE60 + CLE60;
            var d60 = IceLength > 0 ? CLE60 : -CTE60 - IceLength * e60;
            var b60 = IceLength > 0 ? CLE60 - IceLength * e60 : -CTE60;


            var e70 = CTE70 + CLE70;
            var d70 = IceLength > 0 ? CLE70 : -CTE70 - IceLength * e70;
            var b70 = IceLength > 0 ? CLE70 - IceLength * e70 : -CTE70;
            // Each band between two adjacent sections is treated as a trapezoid. Its area is the
            // mean of the two strip widths |d − b| times the band height in millimetres, for
            // example 0.1 · 4000 / 2 = 200 mm for Dp 4 m. Its x is the mean of the four strip
            // edges.
            var Ysection70To80 = (0.7 - 0.6) * Dp * 1000 / 2;
            var A7080 = Math.Abs(d70 - b70) * Ysection70To80 / 2 + Math.Abs(d60 - b60) * Ysection70To80 / 2;
            var x7080 = (d60 + b60 + d70 + b70) / 4;
            var m7080 = A7080 * x7080;

            var e80 = CTE80 + CLE80;
            var d80 = IceLength > 0 ? CLE80 : -CTE80 - IceLength * e80;
            var b80 = IceLength > 0 ? CLE80 - IceLength * e80 : -CTE80;
            var Ysection80To90 = (0.8 - 0.7) * Dp * 1000 / 2;
            ;
            var A8090 = Math.Abs(d80 - b80) * Ysection80To90 / 2 + Math.Abs(d70 - b70) * Ysection80To90 / 2;
            var x8090 = (d70 + b70 + d80 + b80) / 4;
            var m8090 = A8090 * x8090;

            var e90 = CTE90 + CLE90;
            var d90 = IceLength > 0 ? CLE90 : -CTE90 - IceLength * e90;
            var b90 = IceLength > 0 ? CLE90 - IceLength * e90 : -CTE90;
            var Ysection90To95 = (0.9 - 0.8) * Dp * 1000 / 2;
            ;
            var A9095 = Math.Abs(d90 - b90) * Ysection90To95 / 2 + Math.Abs(d80 - b80) * Ysection90To95 / 2;
            var x9095 = (d80 + b80 + d90 + b90) / 4;
            var m9095 = A9095 * x9095;

            var e95 = CTE95 + CLE95;
            var d95 = IceLength > 0 ? CLE95 : -CTE95 - IceLength * e95;
            var b95 = IceLength > 0 ? CLE95 - IceLength * e95 : -CTE95;
            // The last two bands use a 0.05 radius step, half the height of the others, for
            // example 100 mm for Dp 4 m.
            var Ysection95To100 = (0.95 - 0.9) * Dp * 1000 / 2;
            ;
            var A95100 = Math.Abs(d95 - b95) * Ysection95To100 / 2 + Math.Abs(d90 - b90) * Ysection95To100 / 2;
            var x95100 = (d90 + b90 + d95 + b95) / 4;
            var m95100 = A95100 * x95100;

            var e100 = CTE100 + CLE100;
            var d100 = IceLength > 0 ? CLE100 : -CTE100 - IceLength * e100;
            var b100 = IceLength > 0 ? CLE100 - IceLength * e100 : -CTE100;
            var Ysection100To105 = (1.0 - 0.95) * Dp * 1000 / 2;
            ;
            var A100105 = Math.Abs(d100 - b100) * Ysection100To105 / 2 + Math.Abs(d95 - b95) * Ysection100To105 / 2;
            var x100105 = (d95 + b95 + d100 + b100) / 4;
            var m100105 = A100105 * x100105;
            // The result is the area-weighted mean chordwise position in millimetres. If every
            // strip has zero width, a is 0 and the result is NaN, which the commit step replaces
            // with zero.
            var am = m7080 + m8090 + m9095 + m95100 + m100105;
            var a = A7080 + A8090 + A9095 + A95100 + A100105;
            return am / a;
        }

        /// <summary>
        /// Both forces must be finite to be committed. Otherwise both estimates become zero and
        /// HasCalculatedEstFfFb keeps whatever value it had. Notifications fire in either case; an
        /// exception skips the remaining writes and notifications and is swallowed.
        /// </summary>
        public void CommitFbFfEstimated()
        {
            try
            {
                var fb = CalculateFb();
                var ff = CalculateFf();
                if (!double.IsNaN(ff) && !double.IsInfinity(ff) && !double.IsNaN(fb) && !double.IsInfinity(fb))
                {
                    _dataModel.FbEstimate = fb * Force.Kilonewton;
                    _dataModel.FfEstimate = ff * Force.Kilonewton;
                    _dataModel.HasCalculatedEstFfFb = true;
                }
                else
                {
                    _dataModel.FbEstimate = 0 * Force.Kilonewton;
                    _dataModel.FfEstimate = 0 * Force.Kilonewton;
                }

                _dataModel.NotifyPropertyChanged(() => _dataModel.FbEstimate);
                _dataModel.NotifyPropertyChanged(() => _dataModel.FfEstimate);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// FexbEstimate is copied from FexfEstimate, so both get the same force.
        /// </summary>
        public void CommitFexEstimated()
        {
            try
            {
                var fex = CalculateFex();
                if (!double.IsNaN(fex) && !double.IsInfinity(fex))
                {
                    _dataModel.FexfEstimate = fex * Force.Kilonewton;
                    _dataModel.FexbEstimate = _dataModel.FexfEstimate;
                    _dataModel.HasCalculatedEstFex = true;
                }
                else
                {
                    _dataModel.FexfEstimate = 0 * Force.Kilonewton;
                    _dataModel.FexbEstimate = 0 * Force.Kilonewton;
                }

                _dataModel.NotifyPropertyChanged(() => _dataModel.FexfEstimate);
                _dataModel.NotifyPropertyChanged(() => _dataModel.FexbEstimate);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// The single chordwise position is written as both RSFf and RSFb, in millimetres.
        /// </summary>
        public void CommitRsFfRSFbEstimated()
        {
            try
            {
                var rSFfrSFb = CalculateRSFfRSFb();
                if (!double.IsNaN(rSFfrSFb) && !double.IsInfinity(rSFfrSFb))
                {
                    _dataModel.RSFfEstimate = rSFfrSFb * Length.Millimeter;
                    _dataModel.RSFbEstimate = rSFfrSFb * Length.Millimeter;
                    _dataModel.HasCalculatedEstRSFfRSFb = true;
                }
                else
                {
                    _dataModel.RSFfEstimate = 0 * Length.Millimeter;
                    _dataModel.RSFbEstimate = 0 * Length.Millimeter;
                }

                _dataModel.NotifyPropertyChanged(() => _dataModel.RSFfEstimate);
                _dataModel.NotifyPropertyChanged(() => _dataModel.RSFbEstimate);
            }
            catch
            {
                // ignored
            }
        }
    }
}
