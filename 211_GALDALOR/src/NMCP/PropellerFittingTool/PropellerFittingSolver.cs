/*
 * Checks a tapered shrink fit of a hub on a shaft. From the torque, axial force and friction data
 * it derives the required surface pressure and interference, and from the hub yield strength the
 * largest allowed ones. It then shifts both for thermal expansion at four temperatures and turns
 * them into pull-up distances, stresses and safety factors. Solve wraps the input in a
 * DataModelAdapter and runs PreCalculate, which fills a fresh CalculationOutput with results and
 * warnings. CalculateKeywayConnection and CalculateLiner read and write the same instance fields,
 * so they only give valid results after PreCalculate has set the diameter ratios and compliances.
 */
namespace GALDALOR.NMCP.PropellerFittingTool
{
    using System;
    using System.Linq;
    using GALDALOR.NMCP.Common.MVVM;

    public class PropellerFittingSolver : SolverBase<DataModel, CalculationOutput>
    {
        /// <summary>
        /// Evaluation temperatures, one loop pass each; the maximum interference is shifted
        /// relative to 0 and the minimum relative to 35, so at t=0 the max is unshifted and at t=35
        /// the min is unshifted.
        /// </summary>
        private readonly double[] t = {0.0, 15.0, 20.0, 35.0};
        /// <summary>
        /// Pull-up distance per temperature: opm from the maximum interference, op from the
        /// minimum; comparing op[0] with op[1] tells whether the thermal shift is zero.
        /// </summary>
        private readonly double[] opm = new double[4];
        private readonly double[] op = new double[4];
        /// <summary>
        /// Minimum surface pressure per temperature; index 1 (15 °C) is checked against 19.5, and
        /// index 0 feeds the liner stress.
        /// </summary>
        private readonly double[] p0_ = new double[4];
        /// <summary>
        /// Shaft tangential stress at min and max pull-up per temperature; entries are written only
        /// on passes where first is still true, so the others stay 0.
        /// </summary>
        private readonly double[] smin = new double[4];
        private readonly double[] smax = new double[4];

        private double di;
        private double de;
        private double ce;
        private double ci;
        private double cis;
        private double cs;
        private double cef;
        private double deli;
        private double dele;
        private double delis;

        private double f_t, force;
        private double p, km, kk, pma, kma;

        private double dk, dj, rkm, hd, heffs, heffb, kt, ps, ph, pak, pas, pah, tau, taua;
        private double kmat, pmat, kmt, pt, sigema, sige, sf_min, sf_max;
        private double siget, sigetm;
        private double afac, pfma, pfmi;
        private double ss, ssm;

        private DataModelAdapter dm;
        private CalculationOutput output;

        public override CalculationOutput Solve(DataModel dataModel)
        {
            // A new output object on each call keeps warnings and results from an earlier run from
            // carrying over.
            this.output = new CalculationOutput();
            this.dm = new DataModelAdapter(dataModel);
            this.PreCalculate();
            return this.output;
        }

        private void PreCalculate()
        {
            // For a keyed fit the friction length must fit within the cone minus the hollow space;
            // otherwise the output holds only this warning.
            if (this.dm.Sk && this.dm.L - this.dm.Lt < this.dm.Lf)
            {
                this.output.LogWarning(
                    "(Length of cone - length of hollow space) is less than given friction length! Correct data!");
                return;
            }

            // di is the mean contact diameter of the taper and de the mean hub outer diameter; a
            // solid shaft (D = 0) gives ci = 0.
            this.di = 0.5 * (this.dm.D1 + this.dm.D2);
            this.de = 0.5 * (this.dm.D3 + this.dm.D4);
            this.ce = this.di / this.de;
            this.ci = this.dm.D / this.di;
            this.cis = this.dm.DS / this.di;
            // Guards against dividing by zero for a solid shaft.
            this.cs = this.dm.D != 0 ? this.dm.DS / this.dm.D : 0.0;
            this.cef = this.dm.D2 / this.dm.D4;

            // Radial compliances per unit pressure for the shaft (bore ratio ci), the hub, and the
            // shaft with liner bore DS; interference = pressure × (shaft + hub term). For example,
            // ci = 0 and Ny1 = 0.3 give deli = 0.7·di/E1.
            this.deli = this.di / this.dm.E1 * ((1 + this.ci * this.ci) / (1 - this.ci * this.ci) - this.dm.Ny1);
            this.dele = this.di / this.dm.E2 * ((1 + this.ce * this.ce) / (1 - this.ce * this.ce) + this.dm.Ny2);
            this.delis = this.di / this.dm.E1 * ((1 + this.cis * this.cis) / (1 - this.cis * this.cis) - this.dm.Ny1);

            this.f_t = 2 * this.dm.Md * this.dm.Sf * 1000 / this.di;

            // A keyed fit uses only the tangential force; otherwise it is combined with twice the
            // axial force, e.g. f_t = 300 and F_a = 200 give sqrt(90000 + 160000) = 500.
            this.force = this.dm.Sk
                ? this.f_t
                : Math.Sqrt(this.f_t * this.f_t + Math.Pow(2.0 * this.dm.F_a, 2));
            // Pressure at which friction over the contact area π·di·Lf carries the force; km is
            // the interference that produces it.
            this.p = this.force / (Math.PI * this.di * this.dm.Lf * this.dm.My);
            this.km = this.dm.DS > 0.0 ? this.p * (this.delis + this.dele) : this.p * (this.deli + this.dele);

            this.kk = this.dm.Ksi / 100.0;
            // Inverts the hub stress formula used for sigema, so the hub equivalent stress equals
            // Ksi percent of Sigyh; with cef = 0.5 the factor is 0.75/1.75 ≈ 0.4286.
            this.pma = this.kk * this.dm.Sigyh * (1 - Math.Pow(this.cef, 2.0))
                       / Math.Sqrt(3.0 + Math.Pow(this.cef, 4.0));

            this.kma = this.dm.DS > 0.0
                ? this.pma * (this.delis + this.dele)
                : this.pma * (this.deli + this.dele);

            // Keyway results are copied out here, before the loop, because CalculateLiner later
            // overwrites ps.
            if (this.dm.Sk)
            {
                this.CalculateKeywayConnection();
                this.output.KeawaySidePressureShaft = this.ps;
                this.output.KeawaySidePressureHub = this.ph;
                this.output.AllowablePressureShaft = this.pas;
                this.output.AllowablePressureHub = this.pah;
                this.output.AllowablePressureKey = this.pak;
                this.output.KeyShearStress = this.tau;
                this.output.AllowableShearStress = this.taua;
            }

            // While first is true, each pass overwrites the outputs, so the 35 °C values remain.
            // When op[0] ≈ op[1] (A2 = A1, since the difference is (A2−A1)·15·di/Co), first turns
            // false at i = 1 and the 0 °C values remain.
            var first = true;
            for (int i = 0; i < this.t.Length; i++)
            {
                // Thermal shift of the interference: with A2−A1 = 1e-5, di = 500 and t = 15, kmat
                // = kma − 0.075.
                this.kmat = this.kma + (this.dm.A2 - this.dm.A1) * (0 - this.t[i]) * this.di;
                this.pmat = this.kmat / (this.deli + this.dele);
                if (this.dm.DS > 0) this.pmat = this.kmat / (this.delis + this.dele);

                this.kmt = this.km + (this.dm.A2 - this.dm.A1) * (35 - this.t[i]) * this.di;
                this.pt = this.kmt / (this.deli + this.dele);
                this.sigema = this.pmat * Math.Sqrt(3.0 + Math.Pow(this.cef, 4.0))
                              / (1 - Math.Pow(this.cef, 2.0));

                if (this.dm.DS > 0) this.pt = this.kmt / (this.delis + this.dele);

                this.sige = this.pt * Math.Sqrt(3.0 + Math.Pow(this.cef, 4.0))
                            / (1 - Math.Pow(this.cef, 2.0));

                // Dividing an interference by Co turns it into an axial pull-up distance along the
                // taper.
                this.opm[i] = this.kmat / this.dm.Co;
                this.op[i] = this.kmt / this.dm.Co;

                // Scales the design factor Sf by the ratio of the actual pressure to the required
                // pressure p.
                this.sf_min = this.dm.Sf * this.pt / this.p;
                this.sf_max = this.dm.Sf * this.pmat / this.p;

                // Without a liner, the shaft tangential stress equals the pressure for a solid
                // shaft and 2p/(1−ci²) for a hollow one; ci = 0.5 gives about 2.67p.
                if (this.dm.DS == 0.0)
                {
                    this.siget = this.pt;
                    if (this.dm.D > 0) this.siget = 2 * this.pt / (1 - Math.Pow(this.ci, 2.0));

                    this.sigetm = this.pmat;
                    if (this.dm.D > 0) this.sigetm = 2 * this.pmat / (1 - Math.Pow(this.ci, 2.0));
                }
                else
                {
                    this.CalculateLiner();
                }

                if (i == 1 && Math.Abs(this.op[0] - this.op[1]) < 0.00001)
                {
                    this.p0_[1] = this.pt;
                    first = false;
                }

                if (first)
                {
                    this.smin[i] = this.siget;
                    this.smax[i] = this.sigetm;
                    this.p0_[i] = this.pt;

                    this.output.Temperature = this.t[i];
                    this.output.InterferenceMax = this.kmat;
                    this.output.InterferenceMin = this.kmt;
                    this.output.PullUpDistanceMax = this.opm[i];
                    this.output.PullUpDistanceMin = this.op[i];
                    this.output.SurfacePressureMax = this.pmat;
                    this.output.SurfacePressureMin = this.pt;
                    this.output.StressHubMax = this.sigema;
                    this.output.StressHubMin = this.sige;
                    this.output.StressShaftMax = this.sigetm;
                    this.output.StressShaftMin = this.siget;
                    this.output.TorqueFactorMax = this.sf_max;
                    this.output.TorqueFactorMin = this.sf_min;
                }

                // Threshold 19.5 rather than 20 leaves a small tolerance; checked from the 15 °C pass
                // on, once p0_[1] holds the 15 °C pressure.
                if (i >= 1 && this.p0_[1] < 19.5)
                {
                    this.output.LogWarning(
                        "Minimum surface pressure at 15.deg.C is preferably not to be less than 20 N/mm2 !");
                }

                // Liner stresses are reset on each pass and set only when DS > 0, from ps (set by
                // CalculateLiner), the 0 °C pressure p0_[0] and the allowed pressure pma.
                this.ss = 0.0;
                this.ssm = 0.0;
                if (this.dm.DS > 0)
                {
                    double tmpa = 2 * this.ps / (1 - this.cs * this.cs);
                    double tmpb = 2 * this.p0_[0] / (1 - this.cis * this.cis);
                    double tmpc = 2 * this.pma / (1 - this.cis * this.cis);
                    this.ssm = tmpa + tmpc;
                    this.ss = tmpa + tmpb;
                }

                this.output.TangentialStressAtMaxPullUp = this.ssm;
                this.output.TangentialStressAtMinPullUp = this.ss;

                // Pull-up loads are produced only when there is no thermal shift. The factor uses
                // the friction length Lf, or L − Lt for a keyed fit, and scales both pull-up
                // distances.
                if (Math.Abs(this.op[0] - this.op[1]) < 0.00001)
                {
                    this.afac = this.p * this.dm.Lf * Math.PI * this.di * (this.dm.Co / 2 + this.dm.Pumyy) / this.op[0];
                    if (this.dm.Sk) // keyway
                    {
                        this.afac = this.p * (this.dm.L - this.dm.Lt) * Math.PI * this.di
                                    * (this.dm.Co / 2 + this.dm.Pumyy) / this.op[0];
                    }

                    this.pfma = this.afac * this.opm[0];
                    this.pfmi = this.afac * this.op[0];
                    this.output.PullUpLoadMax = this.pfma;
                    this.output.PullUpLoadMin = this.pfmi;
                }

                // These checks run on every pass, so a warning can be logged once per pass.
                if (this.opm[0] < this.op[0])
                {
                    this.output.LogWarning(
                        "Allowable pull-up distance (max) is less than the required pull-up distance (min)!");
                }

                // Max takes in every array entry, including ones never written, which stay 0.
                if (this.smin.Max() > this.dm.Sigys + 0.5)
                {
                    this.output.LogWarning(
                        "Tangential stress in shaft exceeds the yield strength of the material at min. pull-up distance !");
                }

                // The max pull-up warning is logged only when the max-pull-up stress does not
                // exceed the min-pull-up stress.
                if (this.smax.Max() > this.dm.Sigys + 0.5 && !(this.smax.Max() > this.smin.Max()))
                {
                    this.output.LogWarning(
                        "Tangential stress in shaft exceeds the yield strength of the material at max. pull-up distance !");
                }

                // For the liner, the min-pull-up warning takes priority; the max-pull-up warning
                // is checked only when ssm does not exceed ss.
                if (this.dm.DS > 0)
                {
                    if (this.ss > this.dm.Sys + 0.5)
                    {
                        this.output.LogWarning(
                            "Tangential stress in liner exceeds the yield strength of the material at min. pull-up distance !");
                    }
                    else if (!(this.ssm > this.ss) && this.ssm > this.dm.Sys + 0.5)
                    {
                        this.output.LogWarning(
                            "Tangential stress in liner exceeds the yield strength of the material at max. pull-up distance !");
                    }
                }
            }
        }

        /// <summary>
        /// Liner pressure ps comes from the liner interference Kms over the liner and shaft-bore
        /// compliances. The shaft stress adds the resulting liner term to a term from the hub
        /// pressure.
        /// </summary>
        private void CalculateLiner()
        {
            double tmpa = this.dm.D / this.dm.E1 * ((1 + this.cs * this.cs) / (1 - this.cs * this.cs) - this.dm.Ny1);
            double tmpb = this.dm.D / this.dm.E1 * ((1 + this.ci * this.ci) / (1 - this.ci * this.ci) + this.dm.Ny1);
            this.ps = this.dm.Kms / (tmpa + tmpb);

            double tmpc = this.ps * ((1 + this.ci * this.ci) / (1 - this.ci * this.ci));
            // The hub-pressure term is interpolated between tmpe and tmpd by (di−D)/(di−DS): D =
            // DS selects tmpd and D = di selects tmpe.
            double tmpd = -2 * this.pmat / (1 - this.cis * this.cis);
            double tmpe = tmpd + this.pmat;

            // Linear interpolation
            double tmpf = tmpe + (tmpd - tmpe) * (this.di - this.dm.D) / (this.di - this.dm.DS);
            tmpd = -2 * this.pt / (1 - this.cis * this.cis);
            tmpe = tmpd + this.pt;
            double tmpg = tmpe + (tmpd - tmpe) * (this.di - this.dm.D) / (this.di - this.dm.DS);

            // Absolute values drop the sign, so only the magnitude is compared with the yield
            // limits.
            this.sigetm = Math.Abs(tmpf + tmpc);
            this.siget = Math.Abs(tmpg + tmpc);
        }

        private void CalculateKeywayConnection()
        {
            // hd: corresponds to the distance in the picture in the Therory 03/b

            this.dk = this.dm.D2 - (this.dm.Leff + this.dm.Length + this.dm.B / 2.0) * this.dm.Co;
            // dk and dj are the taper diameters at the two ends of the key's effective length, and
            // rkm is half their mean, i.e. a mean radius.
            this.dj = this.dm.D2 - (this.dm.Length + this.dm.B / 2.0) * this.dm.Co;
            this.rkm = (this.dk + this.dj) / 4.0;
            // Height of the arc over a chord of key width B at radius rkm; rkm = 100 and B = 40
            // give 100 − 97.98 ≈ 2.02.
            this.hd = this.rkm - Math.Sqrt(this.rkm * this.rkm - Math.Pow(this.dm.B / 2.0, 2.0));
            this.heffs = this.dm.Hcs - (this.hd + this.dm.Rs);
            this.heffb = this.dm.Hcb + this.hd - this.dm.Rb;
            // Key force from the torque at radius rkm; the side pressures divide it by each
            // effective contact height times Leff.
            this.kt = this.dm.F * this.dm.Md * 1000 / this.rkm;
            this.ps = this.kt / (this.heffs * this.dm.Leff);
            this.ph = this.kt / (this.heffb * this.dm.Leff);
            // Allowable values take 85 % of the key limit and of twice the shaft and hub yield;
            // shear allows half of the key limit over √3.
            this.pak = Math.Min(2.0 / 3.0 * this.dm.Sigbk, this.dm.Sigyk) * 0.85;
            this.pas = 2 * this.dm.Sigys * 0.85;
            this.pah = 2 * this.dm.Sigyh * 0.85;
            this.tau = this.kt / (this.dm.Leff * this.dm.B);
            this.taua = Math.Min(2.0 / 3.0 * this.dm.Sigbk, this.dm.Sigyk) / Math.Sqrt(3.0) * 0.5;

            if (this.ps > this.pas + 0.5) // added 0.5 N/mm² because the deliverd example from manual gets
            {
                // even this way a slight deviation
                this.output.LogWarning(
                    "The side pressure of the key exceeds the allowable value for the shaft material!");
            }

            if (this.ph > this.pah + 0.5) // added 0.5 N/mm² because of sometimes slight deviation
            {
                this.output.LogWarning(
                    "The side pressure of the key exceeds the allowable value for the hub material!");
            }

            if (this.ps > this.pak + 0.5 || this.ph > this.pak + 0.5) // added 0.5 N/mm²
            {
                this.output.LogWarning(
                    "The side pressure of the key exceeds the allowable value for the key material!");
            }

            if (this.tau > this.taua + 0.5) // see above 4/2020
            {
                this.output.LogWarning("The shear stress in the key exceeds the allowable value!");
            }
        }
    }

    /// <summary>
    /// Ways to supply the axial force; each member carries the display name shown for it.
    /// </summary>
    public enum AxialForceInputWays
    {
        [ParameterDescription(DisplayName = "No axial force")]
        No,

        [ParameterDescription(DisplayName = "Direct input of axial force")]
        DirectInput,

        [ParameterDescription(DisplayName = "Calculated on basis of propeller pitch H_0.7")]
        PropellerPitch
    }
}
