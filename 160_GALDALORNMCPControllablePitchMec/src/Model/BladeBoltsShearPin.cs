/*
 * Computes blade-bolt and shear-pin results for a controllable pitch mechanism: bolt stress area
 * and diameters, section moduli of the bolt group about tilting lines, bolt stresses, friction and
 * shear-pin torque capacities, and required pin diameters for ice load cases. Execute runs a fixed
 * chain in which each step reads OutPut values written by earlier steps. The tilting-line steps
 * share _distanceFwd and _distanceAft, and each overwrites them before reading. Defaults and
 * chosen values go back to Model with change notifications. The model's UpdateKsup event triggers
 * a separate recomputation of the support factors.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
  public class BladeBoltsShearPin : SolverBase
  {
    /// <summary>
    /// Copied once in the constructor, so a later change to the model's SpecifyBoltThreadPitch flag
    /// is not seen by this instance.
    /// </summary>
    private readonly bool _toSpecifyThreadPitch;

    /// <summary>
    /// Per-bolt distances to the tilting line, forward bolts first and then aft bolts, as Rtilt - d
    /// and Rtilt + d. Each CalculateDistanceFromBoltToTiltingLine call replaces both arrays, so
    /// they hold only the last angle used.
    /// </summary>
    private double[] _distanceFwd;
    private double[] _distanceAft;

    public BladeBoltsShearPin(DataModel datamodel, SolverOutput outputData)
      : base(datamodel, outputData)
    {
      _toSpecifyThreadPitch = datamodel.SpecifyBoltThreadPitch;
      // Hooks this instance to the model so that raising UpdateKsup recomputes the default support
      // factors outside Execute.
      Model.UpdateKsup += UpdateKsupAction;
    }

    /// <summary>
    /// Does nothing unless default support factors are in use. Each angle is converted to degrees,
    /// distances are rebuilt for it, and Ksup is taken from the forward distances, except the Fb
    /// case, which uses the aft distances. An exception inside the try is swallowed, so values set
    /// before it stay, and the write-back below still runs.
    /// </summary>
    private void UpdateKsupAction(object sender, EventArgs e)
    {
      if (!Model.UseDefaultBoltSupportFactor) 
        return;

      try
      {
        BetaMax = Model.BetaMax.ConvertTo(Brix.Units.Angle.Degree);
        BetaMean = Model.BetaMean.ConvertTo(Brix.Units.Angle.Degree);
        
        CalculateDistanceFromBoltToTiltingLine(BetaMax, ref _distanceFwd, ref _distanceAft);
        KsupMax = Model.KsupMaxDefault = DefaultKsup(_distanceFwd);
        CalculateDistanceFromBoltToTiltingLine(BetaMean, ref _distanceFwd, ref _distanceAft);
        KsupMean = Model.KsupMeanDefault = DefaultKsup(_distanceFwd);
        // Ice tilt cases are computed only when the ice class is neither NoIceClass nor IceC, the
        // same test Execute uses.
        if (Model.IceClass != IceClassEnum.NoIceClass && Model.IceClass != IceClassEnum.IceC)
        {
          BetaTiltFf = Model.BetaTiltFf.ConvertTo(Brix.Units.Angle.Degree);
          BetaTiltFb = Model.BetaTiltFb.ConvertTo(Brix.Units.Angle.Degree);
          BetaTiltFex = Model.BetaTiltFex.ConvertTo(Brix.Units.Angle.Degree);
          CalculateDistanceFromBoltToTiltingLine(BetaTiltFf, ref _distanceFwd, ref _distanceAft);
          KsupTiltFf = Model.KsupTiltFfDefault = DefaultKsup(_distanceFwd);
          CalculateDistanceFromBoltToTiltingLine(BetaTiltFb, ref _distanceFwd, ref _distanceAft);
          KsupTiltFb = Model.KsupTiltFbDefault = DefaultKsup(_distanceAft);
          CalculateDistanceFromBoltToTiltingLine(BetaTiltFex, ref _distanceFwd, ref _distanceAft);
          KsupTiltFex = Model.KsupTiltFexDefault = DefaultKsup(_distanceFwd);
        }
      }
      catch
      {
        //ignore
      }

      Model.KsupMax = KsupMax;
      Model.NotifyPropertyChanged(() => Model.KsupMax);
      Model.KsupMean = KsupMean;
      Model.NotifyPropertyChanged(()=>Model.KsupMean);
      Model.KsupTiltFf = KsupTiltFf;
      Model.NotifyPropertyChanged(()=>Model.KsupTiltFf);
      Model.KsupTiltFb = KsupTiltFb;
      Model.NotifyPropertyChanged(()=>Model.KsupTiltFb);
      Model.KsupTiltFex = KsupTiltFex;
    }

    public override void Execute()
    {
      // Kbb must be settled first because every stress step multiplies by Kbb or (1 - Kbb).
      DefaultKbb();
      // Order matters: Dsbb is derived from Asbb, Dbbmin compares against Dsbb, and Abbmin is
      // built from Dbbmin.
      DefaultAsbb();
      DefaultDsbb();
      Dbbmin();
      Abbmin();
      
      // Both inertias must exist before any Wbb call; Iobbthr uses Dsbb, so it needs DefaultDsbb
      // to have run.
      Iobb();
      Iobbthr();

      // CalculateSigmabbMax sets KsupMax and Wbbfwd, which CalculateSigmabb0Req reads. Qshpin and
      // Qbbfric must both exist before CalculateQbbtot adds them.
      CalculateSigmabbMax();
      CalculateSigmabbAll();
      CalculateQbbFric();
      CalculateQbbFricReq();
      CalculateSigmabb0Req();
      CalculateSigmabbaHC();
      CalculateAShPin();
      CalculateQShPin();
      CalculateQbbtot();
      CalculateQbbreq();

      if (Model.IceClass != IceClassEnum.NoIceClass && Model.IceClass != IceClassEnum.IceC)
      {
        CalculateSigmabbFex();
        CalculateSigmabb0ReqFf();
        CalculateSigmabb0ReqFb();
        CalculateDShPinFf();
        CalculateDShPinFb();
        CalculateDShPinFexf();
        CalculateDshPinFexb();
      }

      // Pushes the Kbb, Ksup and Beta values used in this run back to the model.
      SetDefaultValuesFromInterResults();
    }

    private void DefaultAsbb()
    {
      // Without a specified pitch, the area comes from the nominal size alone. With one it is
      // pi/4·(Mbb − 1.8764·Pitchbb/2)². Example: Mbb 20, pitch 2.5 gives 20 − 2.3455 = 17.6545 and
      // an area of about 244.8.
      OutPut.Asbb = ControllablePitchMechanismUtilities.DefaultBoltStressArea(Model.Mbb);
      if (_toSpecifyThreadPitch)
        OutPut.Asbb = Math.PI / 4.0 * (Mbb - 1.8764 * Pitchbb / 2.0) * (Mbb - 1.8764 * Pitchbb / 2.0);
    }

    private void DefaultDsbb()
    {
      // Diameter of the circle whose area is Asbb: 244.8 gives about 17.65.
      OutPut.Dsbb = Math.Sqrt(4 * OutPut.Asbb / Math.PI);
    }

    private void Dbbmin()
    {
      // Smaller of shank and stress diameters; on a tie Dsbb is taken.
      OutPut.Dbbmin = Dbbshank < OutPut.Dsbb ? Dbbshank : OutPut.Dsbb;
    }

    private void Abbmin()
    {
      // Area of a solid circle of the smaller diameter, used as the bolt cross-section in the
      // stress formulas.
      OutPut.Abbmin = System.Math.PI / 4 * System.Math.Pow(OutPut.Dbbmin, 2);
    }

    private void Iobb()
    {
      // Sum of each bolt's own circular inertia π·d⁴/64 with the shank diameter. Example: 8 bolts
      // of 20 give 8·7854 = 62832. The bolts' distance terms are added later in Wbb.
      OutPut.Iobb = (Nbbfwd + Nbbaft) * (Math.PI / 64.0) * Math.Pow(Dbbshank, 4);
    }

    private void Iobbthr()
    {
      OutPut.Iobbthr = (Nbbfwd + Nbbaft) * (Math.PI / 64.0) * Math.Pow(OutPut.Dsbb, 4);
    }

    /// <summary>
    /// Design pitch angle in degrees. It is the reference that the default bolt angle offsets are
    /// added to.
    /// </summary>
    private double BetaDes
    {
      get
      {
        return System.Math.Atan(Hd70 / (2.199114857512855 * Dp)) * 180.0 / Math.PI;
      }
    }

    /// <summary>
    /// Builds default angles for each side from BetaDes and replaces them with user angles unless
    /// defaults are selected. It then computes distances. Both output arrays are newly allocated
    /// with length Nbbfwd + Nbbaft.
    /// </summary>
    public void CalculateDistanceFromBoltToTiltingLine(double tiltingLineAngle, ref double[] forwardDistance, ref double[] aftwardDistance)
    {
      var nb = Nbbfwd + Nbbaft;
      var boltAngleFwdSide = new double[Nbbfwd];
      var boltAngleAftSide = new double[Nbbaft];
      forwardDistance = new double[nb];
      aftwardDistance = new double[nb];

      GetDefaultBoltAnglePositionFwd(Nbbfwd, BetaDes, ref boltAngleFwdSide);
      GetDefaultBoltAnglePositionAft(Nbbaft, BetaDes, ref boltAngleAftSide);

      GetActualBoltAnglePositionFwd(ref boltAngleFwdSide);
      GetActualBoltAnglePositionAft(ref boltAngleAftSide);

      CalculateDistanceToTiltingLine(tiltingLineAngle, boltAngleFwdSide, boltAngleAftSide, ref forwardDistance, ref aftwardDistance);
    }

    private void CalculateDistanceToTiltingLine(double tiltingLineAngle, IEnumerable<double> boltAngleFwdSide, IEnumerable<double> boltAngleAftSide, ref double[] forwardDistance, ref double[] aftwardDistance)
    {
      // Forward angles come first, so distance index i matches the bolt order PsiF1..n followed by
      // PsiA1..n.
      var boltAngle = boltAngleFwdSide.Concat(boltAngleAftSide).ToArray();
      for (int i = 0; i < boltAngle.Length; i++)
      {
        // Bolt position on the circle of radius Pcdbb/2: rect is the cosine component and stag the
        // sine component.
        var rect = Pcdbb / 2.0 * Math.Cos(boltAngle[i] * Math.PI / 180.0);
        var stag = Pcdbb / 2.0 * Math.Sin(boltAngle[i] * Math.PI / 180.0);
        // Signed perpendicular distance of the bolt from a line through the centre at
        // tiltingLineAngle. Example: angle 0, bolt at 90°, Pcdbb 200 gives d = 100, forward Rtilt
        // − 100 and aft Rtilt + 100.
        var d = -1.0 * (rect * Math.Sin(tiltingLineAngle * Math.PI / 180.0)) +
          stag * Math.Cos(tiltingLineAngle * Math.PI / 180.0);

        forwardDistance[i] = Rtilt - d;
        aftwardDistance[i] = Rtilt + d;
      }
    }

    /// <summary>
    /// Get default blot location structure at Forward side
    /// </summary>
    /// <param name="nbbFwd">The number of forwarded blade bolts</param>
    /// <param name="designPitchAngle">The design pitch angle</param>
    /// <param name="boltAngleFwdSide"> Array of double-precision floating-point numbers which is used to represent bolt angle position at Forward side </param>
    private static void GetDefaultBoltAnglePositionFwd(int nbbFwd, double designPitchAngle, ref double[] boltAngleFwdSide)
    {
      // Counts 2 to 4 spread bolts evenly from +60 to +150 degrees, and 5 bolts use +55 to +155 in
      // steps of 25. Example: BetaDes 20 with 3 bolts gives 80, 125 and 170. Any other count
      // leaves the array at its zero defaults.
      switch (nbbFwd)
      {
        case 2: // 2 bolts
          boltAngleFwdSide[0] = designPitchAngle + 60;
          boltAngleFwdSide[1] = designPitchAngle + 150;
          break;

        case 3: // 3 bolts
          boltAngleFwdSide[0] = designPitchAngle + 60;
          boltAngleFwdSide[1] = designPitchAngle + 105;
          boltAngleFwdSide[2] = designPitchAngle + 150;
          break;

        case 4: // 4 bolts
          boltAngleFwdSide[0] = designPitchAngle + 60;
          boltAngleFwdSide[1] = designPitchAngle + 90;
          boltAngleFwdSide[2] = designPitchAngle + 120;
          boltAngleFwdSide[3] = designPitchAngle + 150;
          break;

        case 5: // 5 bolts
          boltAngleFwdSide[0] = designPitchAngle + 55;
          boltAngleFwdSide[1] = designPitchAngle + 80;
          boltAngleFwdSide[2] = designPitchAngle + 105;
          boltAngleFwdSide[3] = designPitchAngle + 130;
          boltAngleFwdSide[4] = designPitchAngle + 155;
          break;

      }
    }

    /// <summary>
    /// Get default blot location structure at Aft side
    /// </summary>
    /// <param name="nbbAft">The number of aft blade bolts</param>
    /// <param name="designPitchAngle">The design pitch angle</param>
    /// <param name="boltAngleAftSide">
    /// Array of double-precision floating-point numbers
    /// which is used to represent bolt angle position at Aft side
    /// </param>
    private static void GetDefaultBoltAnglePositionAft(int nbbAft, double designPitchAngle, ref double[] boltAngleAftSide)
    {
      // Every aft offset is the matching forward offset plus 180 degrees, so aft bolts sit
      // opposite forward bolts. Counts other than 2 to 5 leave zeros.
      switch (nbbAft)
      {
        case 2: // 2 bolt
          boltAngleAftSide[0] = designPitchAngle + 240;
          boltAngleAftSide[1] = designPitchAngle + 330;
          break;

        case 3: // 3 bolts
          boltAngleAftSide[0] = designPitchAngle + 240;
          boltAngleAftSide[1] = designPitchAngle + 285;
          boltAngleAftSide[2] = designPitchAngle + 330;
          break;

        case 4: // 4 bolts
          boltAngleAftSide[0] = designPitchAngle + 240;
          boltAngleAftSide[1] = designPitchAngle + 270;
          boltAngleAftSide[2] = designPitchAngle + 300;
          boltAngleAftSide[3] = designPitchAngle + 330;
          break;

        case 5: // 5 bolts
          boltAngleAftSide[0] = designPitchAngle + 235;
          boltAngleAftSide[1] = designPitchAngle + 260;
          boltAngleAftSide[2] = designPitchAngle + 285;
          boltAngleAftSide[3] = designPitchAngle + 310;
          boltAngleAftSide[4] = designPitchAngle + 335;
          break;
      }
    }

    /// <summary>
    /// For positions 1 to 5, the computed default is stored as PsiFnDefault. The user's PsiFn
    /// replaces it unless default locations are selected, and the chosen value goes back to the
    /// model. Positions beyond the fifth pass through unchanged.
    /// </summary>
    private void GetActualBoltAnglePositionFwd(ref double[] boltAngleFwdSide)
    {
      for (int i = 0; i < boltAngleFwdSide.Length; i++)
      {
        switch (i + 1)
        {
          case 1:
            Model.PsiF1Default = boltAngleFwdSide[i];
            boltAngleFwdSide[i] = Model.UseDefaultValueBoltLocation ? boltAngleFwdSide[i] : PsiF1;
            Model.PsiF1 = boltAngleFwdSide[i];
            Model.NotifyPropertyChanged(() => Model.PsiF1);
            break;
          case 2:
            Model.PsiF2Default = boltAngleFwdSide[i];
            boltAngleFwdSide[i] = Model.UseDefaultValueBoltLocation ? boltAngleFwdSide[i] : PsiF2;
            Model.PsiF2 = boltAngleFwdSide[i];
            Model.NotifyPropertyChanged(() => Model.PsiF2);
            break;
          case 3:
            Model.PsiF3Default = boltAngleFwdSide[i];
            boltAngleFwdSide[i] = Model.UseDefaultValueBoltLocation ? boltAngleFwdSide[i] : PsiF3;
            Model.PsiF3 = boltAngleFwdSide[i];
            Model.NotifyPropertyChanged(() =>Model.PsiF3);
            break;
          case 4:
            Model.PsiF4Default = boltAngleFwdSide[i];
            boltAngleFwdSide[i] = Model.UseDefaultValueBoltLocation ? boltAngleFwdSide[i] : PsiF4;
            Model.PsiF4 = boltAngleFwdSide[i];
            Model.NotifyPropertyChanged(() => Model.PsiF4);
            break;
          case 5:
            Model.PsiF5Default = boltAngleFwdSide[i];
            boltAngleFwdSide[i] = Model.UseDefaultValueBoltLocation ? boltAngleFwdSide[i] : PsiF5;
            Model.PsiF5 = boltAngleFwdSide[i];
            Model.NotifyPropertyChanged(() => Model.PsiF5);
            break;
        }
      }
    }

    /// <summary>
    /// Same scheme as the forward side, using PsiA1 to PsiA5 and their Default counterparts.
    /// </summary>
    private void GetActualBoltAnglePositionAft(ref double[] boltAngleAftSide)
    {
      for (int i = 0; i < boltAngleAftSide.Length; i++)
      {
        switch (i + 1)
        {
          case 1:
            Model.PsiA1Default = boltAngleAftSide[i];
            boltAngleAftSide[i] = Model.UseDefaultValueBoltLocation ? boltAngleAftSide[i] : PsiA1;
            Model.PsiA1 = boltAngleAftSide[i];
            Model.NotifyPropertyChanged(() => Model.PsiA1);
            break;
          case 2:
            Model.PsiA2Default = boltAngleAftSide[i];
            boltAngleAftSide[i] = Model.UseDefaultValueBoltLocation ? boltAngleAftSide[i] : PsiA2;
            Model.PsiA2 = boltAngleAftSide[i];
            Model.NotifyPropertyChanged(() => Model.PsiA2);
            break;
          case 3:
            Model.PsiA3Default = boltAngleAftSide[i];
            boltAngleAftSide[i] = Model.UseDefaultValueBoltLocation ? boltAngleAftSide[i] : PsiA3;
            Model.PsiA3 = boltAngleAftSide[i];
            Model.NotifyPropertyChanged(() => Model.PsiA3);
            break;
          case 4:
            Model.PsiA4Default = boltAngleAftSide[i];
            boltAngleAftSide[i] = Model.UseDefaultValueBoltLocation ? boltAngleAftSide[i] : PsiA4;
            Model.PsiA4 = boltAngleAftSide[i];
            Model.NotifyPropertyChanged(() => Model.PsiA4);
            break;
          case 5:
            Model.PsiA5Default = boltAngleAftSide[i];
            boltAngleAftSide[i] = Model.UseDefaultValueBoltLocation ? boltAngleAftSide[i] : PsiA5;
            Model.PsiA5 = boltAngleAftSide[i];
            Model.NotifyPropertyChanged(() => Model.PsiA5);
            break;
        }
      }
    }

    /// <summary>
    /// Section modulus of the bolt group, (I + area·Σy²)/ymax, where ymax is the largest entry.
    /// Example: distances 50 and 150, I 1000, area 100 give (1000 + 100·25000)/150 ≈ 16673. An
    /// empty list throws at index 0.
    /// </summary>
    private static double Wbb(IList<double> distanceArray, double I, double area)
    {
      var sum = 0.0d;
      var ymax = distanceArray[0];
      foreach (var dist in distanceArray)
      {
        sum = dist * dist + sum;
        ymax = ymax > dist ? ymax : dist;
      }
      return (I + area * sum) / ymax;
    }

    /// <summary>
    /// For bronze blades the factor is 0.35 when the relevant part is bronze alloy, else 0.3. For
    /// the listed stainless steels it is 0.3 or 0.25. The crank pin is the relevant part when fixed
    /// in the crosshead; otherwise the retaining wall is. Other blade materials leave KbbDefault
    /// unchanged.
    /// </summary>
    private void DefaultKbb()
    {
      switch (Model.PropellerBladeMaterial)
      {
        case MaterialOfBladeHubCylinderEnum.MnBronzeCu1:
        case MaterialOfBladeHubCylinderEnum.MnNiBronzeCu2:
        case MaterialOfBladeHubCylinderEnum.NiAlBronzeCu3:
        case MaterialOfBladeHubCylinderEnum.MnAlBronzeCu4:
          {
            if (Model.TypeOfCrankPin == TypeOfCrankPinEnum.FixedInCrossHead)
              Model.KbbDefault = (Model.MaterialOfCrankPin == MaterialOfRetainingWallCrankPinEnum.BronzeAlloy) ? .35 : .3;
            else
              Model.KbbDefault = (Model.MaterialOfRetainingWall == MaterialOfRetainingWallCrankPinEnum.BronzeAlloy) ? .35 : .3;
          }
          break;
        case MaterialOfBladeHubCylinderEnum.StainlessSteel12Cr1Ni:
        case MaterialOfBladeHubCylinderEnum.StainlessSteel13Cr4Ni:
        case MaterialOfBladeHubCylinderEnum.StainlessSteel13Cr6Ni:
        case MaterialOfBladeHubCylinderEnum.StainlessSteel16Cr5Ni:
        case MaterialOfBladeHubCylinderEnum.StainlessSteel19Cr10Ni:
          {
            if (Model.TypeOfCrankPin == TypeOfCrankPinEnum.FixedInCrossHead)
              Model.KbbDefault = (Model.MaterialOfCrankPin == MaterialOfRetainingWallCrankPinEnum.BronzeAlloy) ? .3 : .25;
            else
              Model.KbbDefault = (Model.MaterialOfRetainingWall == MaterialOfRetainingWallCrankPinEnum.BronzeAlloy) ? .3 : .25;
          }
          break;
      }
      if (Model.UseDefaultValueBladeBolt)
        Kbb = Model.KbbDefault;
    }
    /// <summary>
    /// Ksup = 0.5 + max distance/(2·Dblc). Example: max 300 and Dblc 600 give 0.75. An empty
    /// sequence makes Max throw, and the catch then returns 0.
    /// </summary>
    private double DefaultKsup(IEnumerable<double> distanceArray)
    {
      try
      {
        var max = distanceArray.Max();
        const double f1 = 0.5;
        const double f2 = 2.0;
        var d = f1 + max / (f2 * Dblc);
        return d;
      }
      catch
      {
        return 0;
      }
    }

    /// <summary>
    /// BetaMax takes the default from AlphaFblMax only when the default blade-bolt flag is set. The
    /// stress is Kbb times the sum of a bending term over the forward modulus and an axial term
    /// shared over all bolts.
    /// </summary>
    private void CalculateSigmabbMax()
    {
      Model.BetaMaxDefault = OutPut.AlphaFblMax * Brix.Units.Angle.Degree;

      if (Model.UseDefaultValueBladeBolt)
        BetaMax = Model.BetaMaxDefault.ConvertTo(Brix.Units.Angle.Degree);

      CalculateDistanceFromBoltToTiltingLine(BetaMax, ref _distanceFwd, ref _distanceAft);

      OutPut.Wbbfwd = Wbb(_distanceFwd, OutPut.Iobb, OutPut.Abbmin);
      OutPut.Wbbaft = Wbb(_distanceAft, OutPut.Iobb, OutPut.Abbmin);

      Model.KsupMaxDefault = DefaultKsup(_distanceFwd);
      if (Model.UseDefaultBoltSupportFactor)
        KsupMax = Model.KsupMaxDefault;
      OutPut.Sigmabbmax = Kbb * ((KsupMax * OutPut.MbBlFlangeMax * 1E+6) / OutPut.Wbbfwd + (OutPut.FblCentr * 1000) / (OutPut.Abbmin * (Nbbfwd + Nbbaft)));
    }

    private void CalculateSigmabbAll()
    {
      // Yield minus preload stress, scaled by Asbb/Abbmin but never by less than 1. Example: 640 −
      // 400·1.1 = 200.
      OutPut.Sigmabball = SigmaYbb - Sigma0bb * Math.Max(OutPut.Asbb / OutPut.Abbmin, 1);
    }

    private void CalculateQbbFric()
    {
      // Total preload force (Asbb·bolt count·Sigma0bb) times friction Mubb, acting at radius
      // Pcdbb/2.
      OutPut.Qbbfric = OutPut.Asbb * (Nbbfwd + Nbbaft) * Sigma0bb * Pcdbb / 2 * Mubb * 1e-6;
    }

    private void CalculateQbbFricReq()
    {
      OutPut.Qbbfricreq = OutPut.QspHCdyn_SfHcDyn;
    }

    private void CalculateSigmabb0Req()
    {
      // Same bending term as CalculateSigmabbMax but with the axial term subtracted and the (1 −
      // Kbb) share. It relies on KsupMax and Wbbfwd left by that method.
      OutPut.Sigmabb0Req = (1 - Kbb) * ((KsupMax * OutPut.MbBlFlangeMax * 1E+6) / OutPut.Wbbfwd - (OutPut.FblCentr * 1000) / (OutPut.Abbmin * (Nbbaft + Nbbfwd)));
    }

    private void CalculateSigmabbaHC()
    {
      // Mean case uses the thread inertia Iobbthr and stress area Asbb in Wbb instead of the shank
      // values used by the max case.
      Model.BetaMeanDefault = OutPut.AlphaFblMean * Brix.Units.Angle.Degree;
      if (Model.UseDefaultValueBladeBolt)
        BetaMean = Model.BetaMeanDefault.ConvertTo(Brix.Units.Angle.Degree);

      CalculateDistanceFromBoltToTiltingLine(BetaMean, ref _distanceFwd, ref _distanceAft);
      OutPut.Wbbthr = Wbb(_distanceFwd, OutPut.Iobbthr, OutPut.Asbb);

      Model.KsupMeanDefault = DefaultKsup(_distanceFwd);
      if (Model.UseDefaultBoltSupportFactor)
        KsupMean = Model.KsupMeanDefault;
      OutPut.SigmabbaHC = Mt * Kbb * KsupMean * OutPut.MbBlFlangeMean * SfHCdyn * 1E+6 / OutPut.Wbbthr;
    }

    private void CalculateAShPin()
    {
      // NShPin hollow rings with outer diameter DShPin and inner diameter DShPini.
      OutPut.AshPin = NShPin * System.Math.PI / 4 * (System.Math.Pow(DShPin, 2) - System.Math.Pow(DShPini, 2));
    }

    private void CalculateQShPin()
    {
      // Shear yield SigmaYShPin/√3 times pin area, acting at radius PCDShPin/2, gives the pin
      // torque capacity.
      OutPut.Qshpin = SigmaYShPin / System.Math.Sqrt(3) * PCDShPin / 2 * OutPut.AshPin * 1e-6;
    }

    private void CalculateQbbtot()
    {
      OutPut.Qbbtot = OutPut.Qshpin + OutPut.Qbbfric;
    }

    private void CalculateQbbreq()
    {
      // Angle stays 0, so the cosine is 1, unless the crank pin is fixed in the crosshead. PhiMcr
      // is then passed straight to Math.Cos, which takes radians.
      double angle = 0.0;
      if (Model.TypeOfCrankPin == TypeOfCrankPinEnum.FixedInCrossHead)
        angle = PhiMcr;
      OutPut.Qbbreq = OutPut.FsDes_SfMax * Rcrp / (System.Math.Cos(angle) * 2) * 1e-3;
    }

    /// <summary>
    /// The Beta fields hold plain degree numbers, so they are multiplied back into degree
    /// quantities for the model.
    /// </summary>
    public override void SetDefaultValuesFromInterResults()
    {
      Model.Kbb = Kbb;
      Model.NotifyPropertyChanged(() => Model.Kbb);
      Model.KsupMax = KsupMax;
      Model.NotifyPropertyChanged(() => Model.KsupMax);
      Model.KsupMean = KsupMean;
      Model.NotifyPropertyChanged(()=>Model.KsupMean);
      Model.KsupTiltFf = KsupTiltFf;
      Model.NotifyPropertyChanged(()=>Model.KsupTiltFf);
      Model.KsupTiltFb = KsupTiltFb;
      Model.NotifyPropertyChanged(()=>Model.KsupTiltFb);
      Model.KsupTiltFex = KsupTiltFex;
      Model.NotifyPropertyChanged(()=>Model.KsupTiltFex);
      Model.BetaMax = BetaMax * Brix.Units.Angle.Degree;
      Model.NotifyPropertyChanged(()=>Model.BetaMax);
      Model.BetaMean = BetaMean * Brix.Units.Angle.Degree;
      Model.NotifyPropertyChanged(()=>Model.BetaMean);
    }

    /// <summary>
    /// Both Fex directions share one Ksup from the forward distances but use separate forward and
    /// aft moduli and moments.
    /// </summary>
    private void CalculateSigmabbFex()
    {
      CalculateDistanceFromBoltToTiltingLine(BetaTiltFex, ref _distanceFwd, ref _distanceAft);

      OutPut.Wbbfexf = Wbb(_distanceFwd, OutPut.Iobb, OutPut.Abbmin);
      OutPut.Wbbfexb = Wbb(_distanceAft, OutPut.Iobb, OutPut.Abbmin);
      Model.KsupTiltFexDefault = DefaultKsup(_distanceFwd);
      if (Model.UseDefaultBoltSupportFactor)
        KsupTiltFex = Model.KsupTiltFexDefault;
      OutPut.SigmabbFexf = Kbb * ((KsupTiltFex * OutPut.MbBlFlangeFexf * 1E+6) / OutPut.Wbbfexf);
      OutPut.SigmabbFexb = Kbb * ((KsupTiltFex * OutPut.MbBlFlangeFexb * 1E+6) / OutPut.Wbbfexb);
    }

    private void CalculateSigmabb0ReqFf()
    {
      CalculateDistanceFromBoltToTiltingLine(BetaTiltFf, ref _distanceFwd, ref _distanceAft);
      OutPut.Wbbff = Wbb(_distanceFwd, OutPut.Iobb, OutPut.Abbmin);

      Model.KsupTiltFfDefault = DefaultKsup(_distanceFwd);
      if (Model.UseDefaultBoltSupportFactor)
        KsupTiltFf = Model.KsupTiltFfDefault;
      OutPut.Sigmabb0reqFf = (1 - Kbb) * ((KsupTiltFf * OutPut.MbBlFlangeFf * 1E+6) / (OutPut.Wbbff));
    }

    private void CalculateSigmabb0ReqFb()
    {
      // Fb is the one tilt case that takes both its modulus and its Ksup from the aft distances.
      CalculateDistanceFromBoltToTiltingLine(BetaTiltFb, ref _distanceFwd, ref _distanceAft);
      OutPut.Wbbfb = Wbb(_distanceAft, OutPut.Iobb, OutPut.Abbmin);

      Model.KsupTiltFbDefault = DefaultKsup(_distanceAft);
      if (Model.UseDefaultBoltSupportFactor)
        KsupTiltFb = Model.KsupTiltFbDefault;
      OutPut.Sigmabb0reqFb = (1 - Kbb) * ((KsupTiltFb * OutPut.MbBlFlangeFb * 1E+6) / OutPut.Wbbfb);
    }

    /// <summary>
    /// Inverts the shear-pin capacity for a solid pin: the torque not covered by friction, QspFf −
    /// Qfr12FfWorst, divided by capacity per unit d², square-rooted and scaled. A negative
    /// remainder makes Math.Sqrt return NaN.
    /// </summary>
    private void CalculateDShPinFf()
    {
      OutPut.DShPinFf = Math.Sqrt((OutPut.QspFf - OutPut.Qfr12FfWorst * 1E+0) /
                                  (PCDShPin / 2 * NShPin * Math.PI / 4 * SigmaYShPin /
                                   Math.Sqrt(3))) * 1E+3;
    }

    /// <summary>
    /// Same inversion as the Ff case, using the Fb torque and its worst-case friction term.
    /// </summary>
    private void CalculateDShPinFb()
    {
      OutPut.DShPinFb = Math.Sqrt((OutPut.QspFb - OutPut.Qfr12FbWorst * 1E+0) /
                                  (PCDShPin / 2 * NShPin * Math.PI / 4 * SigmaYShPin /
                                   Math.Sqrt(3))) * 1E+3;
    }

    /// <summary>
    /// Same inversion for the forward extreme case; its friction term has no Worst suffix.
    /// </summary>
    private void CalculateDShPinFexf()
    {
      OutPut.DShPinFexf = Math.Sqrt((OutPut.QspFexf - OutPut.Qfr12Fexf * 1E+0) /
                                  (PCDShPin / 2 * NShPin * Math.PI / 4 * SigmaYShPin /
                                   Math.Sqrt(3))) * 1E+3;
    }

    /// <summary>
    /// Same inversion for the backward extreme case, using QspFexb and Qfr12Fexb.
    /// </summary>
    private void CalculateDshPinFexb()
    {
      OutPut.DShPinFexb = Math.Sqrt((OutPut.QspFexb - OutPut.Qfr12Fexb * 1E+0) /
                                  (PCDShPin / 2 * NShPin * Math.PI / 4 * SigmaYShPin /
                                   Math.Sqrt(3))) * 1E+3;
    }
  }
}
