/*
 * Turns the text a 3D beam table stores for one profile (type number, name, dimension string,
 * parameter flags, corrosion string) into a StiffenerProfile, then reads back its section
 * properties, plot outline and von Mises stress points. GetSingleProfileData and
 * GetVonMisesStressPointsForProfile both build the profile with CreateProfileFromLine and apply
 * corrosion with AddCorrosionToProfile; GetSingleProfileData skips corrosion for type 49. Both
 * then call GetProfileResults, which for a tapered profile swaps in a profile interpolated at
 * xOnL. A dimension string containing " ¤ " describes a tapered profile: the part before it is the
 * start section and the part after it is the end section. The last two methods build no profile;
 * they return new dimension text for the position xOnL. The first two entry points log exceptions
 * and swallow them, returning an empty result object.
 */
using System;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using System.Reflection;

namespace GALDALOR.Nauticus.Hull.ProfileWindows.ViewModel
{
   /// <summary>
   /// Change setup for 3D Beam from E00 version
   /// </summary>
   public static class New3DBeamSingleProfileCalc
   {
      /// <summary>
      /// Logger keyed on the declaring class. Every debug message in this class is built only
      /// inside an IsDebugEnabled check, so the string concatenation costs nothing when debug
      /// logging is off.
      /// </summary>
      private static readonly log4net.ILog Log = LogManagerWrapper.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

      /// <summary>
      /// Creates single profile property from line string.
      ///
      /// CopyFrom MainProfileViewModel.UpdateProfileProperty
      /// </summary>
      public static New3DBeamProfManInputViewModel.UpdateTaskFor3DBeam GetSingleProfileData(int intTypeNo3DBeam
         , string sName, string sDim, string sParam, string sCorr, double xOnL = 0.5)
      {
         if (Log.IsDebugEnabled)
         {
            Log.Debug("New3DBeamSingleProfileCalc - Calculating properties for profile: " + sName +
               ", with dimensions: " + sDim + ", and corrosion: " + sCorr);
         }

         // iPos records the last stage reached: 0 is building the profile, 1 the list item, 2 the
         // results, 3 allocating the plot geometry and 4 copying points. It is written into the
         // error log so a failure can be located.
         var iPos = 0;
         try
         {
            var profile = CreateProfileFromLine(intTypeNo3DBeam, sName, sDim, sParam);
            // Corrosion is not applied for 3D beam type number 49. For every other type the
            // corrosion string is parsed onto the profile before any results are read.
            if (intTypeNo3DBeam != 49)
            {
               AddCorrosionToProfile(ref profile, sCorr);
            }

            iPos = 1;
            var result = new New3DBeamProfManInputViewModel.UpdateTaskFor3DBeam();
            result.UpdateTypeId = 0;
            var newProf = new New3DBeamProfManInputViewModel.ProfileListItem
            {
               Id = 0,
               Name = sName,
               Dim = sDim,
               Parameters = sParam,
               Description = "",
               Corrosions = sCorr
            };
            result.ProfListItem = newProf;

            iPos = 2;
            StiffenerProfile taperedProf = null;
            // sCorr is passed on because an interpolated tapered profile is a new object and needs
            // the same corrosion. taperedProf stays null unless the profile is tapered, xOnL lies
            // in 0..1 and the interpolation returned a profile.
            result.ProfProperty = GetProfileResults(profile, sCorr, xOnL, out taperedProf);

            GeometryForPlot gPlot = profile.Geometry;
            // The outline drawn uses the interpolated section when one exists, so the plot matches
            // the properties reported at xOnL.
            if (taperedProf != null)
            {
               gPlot = taperedProf.Geometry;
            }
            
            iPos = 3;
            // The point arrays always have 200 slots, while the two counts are copied as the
            // geometry gives them. The loops below stop at 200, so any points past that are not
            // copied.
            result.ProfPlotGeom = new New3DBeamProfManInputViewModel.ProfileGeometry
            {
               NumberOfOuterPoints = (int)gPlot.NumberOfOuterPoints,
               NumberOfInnerPoints = (int)gPlot.NumberOfInnerPoints,
               YOuterPlotPnts = new double[200],
               ZOuterPlotPnts = new double[200],
               YInnerPlotPnts = new double[200],
               ZInnerPlotPnts = new double[200]
            };

            iPos = 4;
            for (int i = 0; i < gPlot.NumberOfOuterPoints && i < 200; i++)
            {
               // The profile plane's X maps to the beam's Y and its Y maps to the beam's Z.
               result.ProfPlotGeom.YOuterPlotPnts[i] = gPlot.OuterCircumferencialPoints[i].PosX;
               result.ProfPlotGeom.ZOuterPlotPnts[i] = gPlot.OuterCircumferencialPoints[i].PosY;
            }

            for (int i = 0; i < gPlot.NumberOfInnerPoints && i < 200; i++)
            {
               result.ProfPlotGeom.YInnerPlotPnts[i] = gPlot.InnerCircumferencialPoints[i].PosX;
               result.ProfPlotGeom.ZInnerPlotPnts[i] = gPlot.InnerCircumferencialPoints[i].PosY;
            }

            return result;
         }
         catch (Exception e)
         {
            Log.Error("New3DBeamSingleProfileCalc - Calculating properties for profile: " + sName +
               ", with dimensions: " + sDim + ", and corrosion: " + sCorr +
               " failed due to: " + iPos.ToString() + " " + e.Message);
         }
         // Reached only after an exception. The caller gets a default object with no list item,
         // properties or geometry set, rather than the exception.
         return new New3DBeamProfManInputViewModel.UpdateTaskFor3DBeam();
      }

      /// <summary>
      /// Create single profile property.
      /// The profile has been verified here
      ///
      /// CopyFrom StiffenerItemDetailViewModel.CreateProfile
      /// </summary>
      public static StiffenerProfile CreateProfileFromLine(int intTypeNo3DBeam, string sName, string sDim, string sParam)
      {
         // Correct for MS Table dimension number input bug
         var cc = New3DBeamProfManInputViewModel.DecimalSeparatorCultureUsedInTableAndFile;

         // The combo index chosen from the 3D beam type number decides two things: whether the
         // general profile branch is used, and which dimension layout the string is parsed with.
         var comboIndex = InputSetupAllProfiles.GetComboIndexFrom3DBeamProfileNo(intTypeNo3DBeam);
         // Commas become dots before parsing, so a value typed as "12,5" is read as 12.5.
         sDim = sDim.Replace(",", ".");

         string[] sNotNeeded0;
         string[] sNotNeeded1;
         string[] tDimNames;
         bool[] profileArrayIndexUsed = null;
         string sDimEnd = "";

         // Make tapered profile correct before loop
         if (sDim.Contains(" ¤ "))
         {
            // A string like "A ¤ B" gives the start dimensions "A" and the end dimensions "B". If
            // no second part exists, sDim is left whole and sDimEnd stays empty, so no tapered end
            // is built.
            string[] sSplit = sDim.Split(new[] { " ¤ " }, StringSplitOptions.None);
            if (sSplit.Length > 1)
            {
               sDim = sSplit[0].Trim();
               sDimEnd = sSplit[1].Trim();
            }
         }

         StiffenerProfile profileStart = null;
         bool isNumberOfBracketsTooLarge = false;

         if (comboIndex == InputSetupAllProfiles.ComboBoxProfileTypeIndexNumbers.ProfTypeNoGeneralProfile)
         {
            // Start profile
            XmlFileHandling.MakeGeneralDimFromString(sDim, out var tDimTmp, cc, out var fRotStart, out var fScalStart); // Rotation, Scaling
            profileStart = new StiffenerProfile(ProfileType.GeneralProfile, tDimTmp, "");
         }
         else
         {
            // profileArrayIndexUsed marks which dimension slots this profile type uses.
            // MakeDimsFromString fills those slots from the text, and
            // ReadDimensionArrayAllProfiles then creates the profile into profileStart through the
            // ref argument.
            InputSetupAllProfiles.GetInputSetup((int)comboIndex, out sNotNeeded0, out sNotNeeded1,
               out tDimNames, out profileArrayIndexUsed);
            XmlFileHandling.MakeDimsFromString(sDim, profileArrayIndexUsed, out var sDimTmp, cc);
            ReadDimensionArray.ReadDimensionArrayAllProfiles((int)comboIndex, sDimTmp, ref profileStart
               , ref isNumberOfBracketsTooLarge);
         }

         // Name and flags are set after construction, so they land on whichever object the reader
         // produced.
         profileStart.ProfileName = sName;
         // Checkbox
         profileStart.FlipGeometryAboutHorizontalAxis = sParam.Contains("FlipY=True");
         profileStart.FlipGeometryAboutVerticalAxis = sParam.Contains("FlipZ=True");
         profileStart.UseSimplifiedSectionModulusCalculation = sParam.Contains("NeglectIyz=True");

         // try to detect wrong slope angle - probably from ancient history
         if (Math.Abs(profileStart.WebSlopeAngleInDegrees) <= 0.1
             && Math.Abs(profileStart.PlateSlopeAngleInDegrees) <= 0.1)
         {
            profileStart.WebSlopeAngleInDegrees = 90;
         }

         // tapered profile
         if (!string.IsNullOrEmpty(sDimEnd))
         {
            // The end profile starts as a copy of the start profile, so it takes over the name,
            // flags and slope angle. Its own tapered end is cleared, and its dimensions are then
            // replaced by those parsed from sDimEnd.
            StiffenerProfile profilePending = new();
            profilePending.CopyFrom(profileStart);
            profilePending.TaperedEndProfile = null;
            if (comboIndex == InputSetupAllProfiles.ComboBoxProfileTypeIndexNumbers.ProfTypeNoGeneralProfile)
            {
               // Rotation and scaling read for the end section are discarded here as well.
               XmlFileHandling.MakeGeneralDimFromString(sDimEnd, out var tDimTmp, cc, out var fRotEnd, out var fScalEnd); // Rotation, Scaling
               profilePending.Dimension = tDimTmp;
            }
            else
            {
               XmlFileHandling.MakeDimsFromString(sDimEnd, profileArrayIndexUsed, out var sDimTmp, cc);
               ReadDimensionArray.ReadDimensionArrayAllProfiles((int)comboIndex, sDimTmp, ref profilePending
                  , ref isNumberOfBracketsTooLarge);
            }

            // The end section is attached to the start profile; GetProfileResults later asks the
            // start profile for an interpolated section at xOnL.
            profileStart.TaperedEndProfile = profilePending;
         }

         return profileStart;
      }

      // Set corrosion - from string - on profile
      // CopyFrom StiffenerItemDetailViewModel.SetCorrosion
      internal static void AddCorrosionToProfile(ref StiffenerProfile profile, string sCorr)
      {
         // Correct for MS Table dimension number input bug
         var cc = New3DBeamProfManInputViewModel.DecimalSeparatorCultureUsedInTableAndFile;
         // Returns unchanged when the corrosion string is null or empty, when profile is null, or
         // when it is a general profile. The pattern matches only a non-null profile whose type is
         // not GeneralProfile.
         if (string.IsNullOrEmpty(sCorr) || profile is not { ProfileType: not ProfileType.GeneralProfile })
         {
            return;
         }

         // Parses single corrosion values for plate, flange and web, together with the corrosion
         // type that CalculateTotalCorrosion uses to combine them.
         XmlFileHandling.MakeCorrosionFromString(sCorr, out var fCorrPlateSingle, out var fCorrFlangeSingle
            , out var fCorrWebSingle, out var iCorrType, cc);

         double fCorrFlange;
         double fCorrWeb;
         double fCorrFlangeBottom = 0;

         var comboIndex = InputSetupAllProfiles.GetComboIndexFromProfileType(profile.ProfileType);
         if (ProfileInputValuesViewModel.HasLowerSideCorrosion(comboIndex))
         {
            // Profile types with lower side corrosion first combine the plate and web values into
            // fCorrFlangeBottom. The fCorrWeb output of this call is overwritten by the next call.
            ProfileInputValuesViewModel.CalculateTotalCorrosion(iCorrType
               , fCorrPlateSingle, fCorrWebSingle, out fCorrWeb, out fCorrFlangeBottom);
         }

         // Combines the plate and flange single values; the results in fCorrWeb and fCorrFlange
         // are what get stored below.
         ProfileInputValuesViewModel.CalculateTotalCorrosion(iCorrType
            , fCorrPlateSingle, fCorrFlangeSingle, out fCorrWeb, out fCorrFlange);

         // The boundary check receives the values by ref and may change them before they are
         // stored.
         ProfileInputValuesViewModel.CheckBoundaryLimitsForCorrosion(iCorrType, ref fCorrWeb, ref fCorrFlange
            , profile, out _, out _);
         profile.CorrosionAdditionPlateInMilliMeter = fCorrFlange;
         profile.CorrosionAdditionFlangeInMilliMeter = fCorrWeb;
         profile.CorrosionAdditionWebInMilliMeter = fCorrWeb;
         // For lower side types the bottom value is checked the same way and replaces the flange
         // corrosion set just above, so that earlier flange value only stays for other profile
         // types.
         if (ProfileInputValuesViewModel.HasLowerSideCorrosion(comboIndex))
         {
            ProfileInputValuesViewModel.CheckBoundaryLimitsForCorrosion(iCorrType, ref fCorrWeb
               , ref fCorrFlangeBottom, profile, out _, out _);
            profile.CorrosionAdditionFlangeInMilliMeter = fCorrFlangeBottom;
         }
      }

      /// <summary>
      /// GetProfileResults
      /// </summary>
      /// <param name="xOnL">Only used if profile is tapered</param>
      internal static New3DBeamResultInterface GetProfileResults(StiffenerProfile profObj, string sCorr,
         double xOnL, out StiffenerProfile averageProf)
      {
         averageProf = null;
         var resultTaskManReult = new New3DBeamResultInterface();
         // Results default to those of the profile as given. They are replaced only when a tapered
         // section can be interpolated.
         var rp = profObj.ResultsFromCalculation;
         if (profObj.IsTapered)
         {
            // Interpolation is tried only if an end profile exists or the profile is a general
            // profile.
            if (profObj.TaperedEndProfile != null || profObj.ProfileType == ProfileType.GeneralProfile)
            {
               // An xOnL outside 0..1, such as 1.2, skips interpolation and the start profile's
               // results are returned.
               if (xOnL is >= 0 and <= 1)
               {
                  averageProf = profObj.GetTaperedProfileAt(xOnL);
                  if (averageProf != null)
                  {
                     // The interpolated profile is a new object, so corrosion is applied to it
                     // here before its results are read.
                     AddCorrosionToProfile(ref averageProf, sCorr);
                     rp = averageProf.ResultsFromCalculation;
                  }
               }
            }
         }

         resultTaskManReult.AxialAreaXInMeter2 = rp.CrossSectionAreaInSquareMeter;
         resultTaskManReult.ShearAreaYInMeter2 = rp.ShearAreaYInMeter2;
         resultTaskManReult.ShearAreaZInMeter2 = rp.ShearAreaZInMeter2;
         resultTaskManReult.IxxInMeter4 = rp.IxxInMeter4;
         resultTaskManReult.IyyInMeter4 = rp.IyyInMeter4;
         resultTaskManReult.IzzInMeter4 = rp.IzzInMeter4;
         resultTaskManReult.IyzInMeter4 = rp.IyzInMeter4;
         resultTaskManReult.WxInMeter3 = rp.WxInMeter3;
         resultTaskManReult.WyTopInMeter3 = rp.WyTopInMeter3;
         resultTaskManReult.WyBotInMeter3 = rp.WyBotInMeter3;
         // Each beam modulus takes the smaller of the two values on one side of the section. For
         // example, WzBotPos 0.002 and WzTopPos 0.0015 give a WzTop of 0.0015; the negative-side
         // pair feeds WzBot.
         resultTaskManReult.WzTopInMeter3 = Math.Min(rp.WzBotPosInMeter3, rp.WzTopPosInMeter3);
         resultTaskManReult.WzBotInMeter3 = Math.Min(rp.WzBotNegInMeter3, rp.WzTopNegInMeter3);
         // Centroid and coordinate values stay in millimetres, while areas, inertias and moduli
         // above are in metres.
         resultTaskManReult.YnaInMillimeter = rp.GravityCentreYInMillimeter;
         resultTaskManReult.ZnaInMillimeter = rp.GravityCentreZInMillimeter;
         resultTaskManReult.ZnaTopInMillimeter = rp.CoordinateTopZInMillimeter;
         resultTaskManReult.ZnaBotInMillimeter = rp.CoordinateBottomZInMillimeter;
         resultTaskManReult.ShearCenterYInMillimeter = rp.ShearCentreYInMillimeter;
         resultTaskManReult.ShearCenterZInMillimeter = rp.ShearCentreZInMillimeter;
         resultTaskManReult.YMaxTopInMillimeter = rp.CoordinateTopRightYInMillimeter;
         resultTaskManReult.YMinTopInMillimeter = rp.CoordinateTopLeftYInMillimeter;
         resultTaskManReult.YMaxBotInMillimeter = rp.CoordinateBottomRightYInMillimeter;
         resultTaskManReult.YMinBotInMillimeter = rp.CoordinateBottomLeftYInMillimeter;
         resultTaskManReult.CwInMeter6 = rp.CwInMeter6;
         resultTaskManReult.CwIsCalculated = rp.CwIsCalculated;
         return resultTaskManReult;
      }

      /// <summary>
      /// Gets the von mises stress points for profile.
      /// </summary>
      /// <param name="intTypeNo3DBeam">The type no from 3d beam.</param>
      /// <param name="sDim">The dimension from string.</param>
      /// <param name="sParam">The parameters from string.</param>
      /// <param name="sCorr">The corrosion from string.</param>
      /// <param name="xOnL">At which point from 0-1</param>
      /// <returns>Return the stress points</returns>
      public static New3DBeamProfManInputViewModel.VonMises3DBeamStressPoints GetVonMisesStressPointsForProfile(
         int intTypeNo3DBeam, string sDim, string sParam, string sCorr, double xOnL)
      {
         if (Log.IsDebugEnabled)
         {
            Log.Debug("New3DBeamSingleProfileCalc - Calculating von-Mises points for profile" +
                      " with dimensions: " + sDim + ", and corrosion: " + sCorr);
         }

         // Starts with zero stress points, so every early return and every caught failure reports
         // no points.
         var result = new New3DBeamProfManInputViewModel.VonMises3DBeamStressPoints
         {
            NumberOfStressPoints = 0
         };

         var iPos = -1;
         try
         {
            var sName = "Name";
            var profile = CreateProfileFromLine(intTypeNo3DBeam, sName, sDim, sParam);
            // Unlike GetSingleProfileData, corrosion is applied here for every type number,
            // including 49.
            AddCorrosionToProfile(ref profile, sCorr);

            StiffenerProfile interProf = null;
            var profRes = GetProfileResults(profile, sCorr, xOnL, out interProf);
            // The area is checked on the results actually returned, but the geometry count is
            // checked on the start profile even when an interpolated section is used.
            if (profRes.AxialAreaXInMeter2 <= 0 || profile.Geometry.NumberOfOuterPoints <= 0)
            {
               Log.Error("New3DBeamSingleProfileCalc - Calculating von-Mises points for profile" +
                      " with dimensions: " + sDim + ", and corrosion: " + sCorr +
                      ", has no area or geometry ");
               return result;
            }

            // The using block disposes the stress point calculator even when an exception leaves
            // the block.
            using (var vms = new VonMisesPoints())
            {
               // Try/catch to avoid interop to create problems
               iPos = -4;
               // The interpolated section, when there is one, is the profile whose stress points
               // are calculated.
               var prof = interProf ?? profile;

               iPos = 4;
               string sMessage = null;
               var vmps = vms.CreateStressPointArray(ref prof, out sMessage);

               iPos = 5;
               if (!string.IsNullOrEmpty(sMessage))
               {
                  Log.Error(sMessage);
               }

               // The count reported is the full count from the calculator, while only the first 24
               // points are copied into StressPoints.
               result.NumberOfStressPoints = vms.NumberOfVonMisesStressPoints;
               for (int i = 0; i < vms.NumberOfVonMisesStressPoints && i < 24; i++)
               {
                  result.StressPoints[i] = new New3DBeamProfManInputViewModel.VonMises3DBeamStressPoint(vmps[i]);
               }
            }
         }
         catch (System.Runtime.InteropServices.ExternalException e)
         {
            // ExternalException is caught before Exception because it derives from it; the
            // opposite order would not compile. Its ErrorCode and iPos are logged.
            Log.Error("New3DBeamSingleProfileCalc - External Error Calculating von-Mises points for profile" +
                      " with dimensions: " + sDim + ", and corrosion: " + sCorr +
                      " Error description: " + e.Message + ", " + e.ErrorCode.ToString() + e.InnerException?.Message +
                      ", pos = " + iPos.ToString());
         }
         catch (Exception e)
         {
            Log.Error("New3DBeamSingleProfileCalc - Error Calculating von-Mises points for profile" +
                      " with dimensions: " + sDim + ", and corrosion: " + sCorr +
                      " Error description: " + e.Message + ", " + e.InnerException?.Message +
                      ", pos = " + iPos.ToString());
         }

         return result;
      }

      /// <summary>
      /// Gets intermediate dimensions for tapered profile only
      /// </summary>
      public static string GetIntermediateDimensionForTaperedProfile(int intTypeNo3DBeam
         , string sDim, string sParam, string sCorr, double xOnL)
      {
         if (Log.IsDebugEnabled)
         {
            Log.Debug("New3DBeamSingleProfileCalc - Calculating intermediate dimension for tapered profile" +
                      " with dimensions: " + sDim + ", and corrosion: " + sCorr);
         }

         // Correct for MS Table dimension number input bug
         var cc = New3DBeamProfManInputViewModel.DecimalSeparatorCultureUsedInTableAndFile;
         // Commas are normalised to dots here too, so even an unchanged string comes back with
         // dots as decimal separators.
         var comboIndex = InputSetupAllProfiles.GetComboIndexFrom3DBeamProfileNo(intTypeNo3DBeam);
         sDim = sDim.Replace(",", ".");

         // Handle general profile item also
         if (comboIndex == InputSetupAllProfiles.ComboBoxProfileTypeIndexNumbers.ProfTypeNoGeneralProfile)
         {
            // Tapered profile
            if (sDim.Contains(" ¤ "))
            {
               // For a general profile only the start part before " ¤ " is used. The end part is
               // never read.
               var sSplit = sDim.Split(new[] { " ¤ " }, StringSplitOptions.None);
               if (sSplit.Length > 0)
               {
                  sDim = sSplit[0].Trim();
               }

               XmlFileHandling.MakeGeneralDimFromString(sDim, out var tDimTmp, cc, out var fRotStart, out var fScalStart); // Rotation, Scaling
               // The parsed scaling and twist are stored on the start dimensions, which are then
               // averaged with themselves at xOnL and turned back into text.
               tDimTmp.TaperedScalingFactor = fScalStart;
               tDimTmp.TaperedTwistAngle = fRotStart;
               return New3DBeamProfManInputViewModel.TruncateGeneralProfileDims(
                  tDimTmp.GetAverageBetweenThisAnd(tDimTmp, xOnL) as DimensionsForGeneralProfile, false);
            }
            // A general profile string without " ¤ " is returned as normalised text, with no
            // interpolation.
            return sDim;
         }

         // The fourth output is the same one passed as profileArrayIndexUsed in
         // CreateProfileFromLine; here it tells MakeDimsFromString which slots to fill.
         InputSetupAllProfiles.GetInputSetup((int)comboIndex, out _
            , out _, out _, out var tDimNames);

         // Tapered profile
         if (sDim.Contains(" ¤ "))
         {
            var sSplit = sDim.Split(new[] { " ¤ " }, StringSplitOptions.None);
            if (sSplit.Length > 1)
            {
               var sDimStart = sSplit[0].Trim();
               var sDimEnd = sSplit[1].Trim();

               XmlFileHandling.MakeDimsFromString(sDimStart, tDimNames, out var sDimTmp0, cc);
               XmlFileHandling.MakeDimsFromString(sDimEnd, tDimNames, out var sDimTmp1, cc);

               // The result array has the start array's length. If the end array is shorter, the
               // extra entries stay 0.
               var sDimN = new double[sDimTmp0.Length];
               for (int i = 0; i < sDimTmp0.Length && i < sDimTmp1.Length; i++)
               {
                  // Linear interpolation between the start and end values. For example, start 300,
                  // end 200 and xOnL 0.25 give 300 + 0.25 * (-100) = 275, which is then rounded to
                  // two decimals.
                  var tmp = sDimTmp0[i] + ((xOnL) * (sDimTmp1[i] - sDimTmp0[i]));
                  sDimN[i] = Math.Round(tmp, 2);
               }

               return New3DBeamProfManInputViewModel.TruncateProfileDimsFromArray(tDimNames, sDimN);
            }
         }

         // Non-tapered strings, and strings with nothing after " ¤ ", are returned as normalised
         // text.
         return sDim;
      }

      /// <summary>
      /// General dimension only - where scaling and rotation ratio is used
      /// </summary>
      public static string GetNewScalingForSplitTaperedGeneralProfile(int intTypeNo3DBeam
         , string sDim, double xOnL)
      {
         if (Log.IsDebugEnabled)
         {
            Log.Debug("New3DBeamSingleProfileCalc - Get new scaling factor dimension for splitted tapered profile" +
                      " with dimensions: " + sDim + ", split at: " + xOnL.ToString());
         }

         // Correct for MS Table dimension number input bug
         var cc = New3DBeamProfManInputViewModel.DecimalSeparatorCultureUsedInTableAndFile;
         var comboIndex = InputSetupAllProfiles.GetComboIndexFrom3DBeamProfileNo(intTypeNo3DBeam);
         sDim = sDim.Replace(",", ".");

         // Handle general profile item also
         if (comboIndex == InputSetupAllProfiles.ComboBoxProfileTypeIndexNumbers.ProfTypeNoGeneralProfile)
         {
            // Tapered profile
            if (sDim.Contains(" ¤ "))
            {
               var sSplit = sDim.Split(new[] { " ¤ " }, StringSplitOptions.None);
               if (sSplit.Length > 0)
               {
                  sDim = sSplit[0].Trim();
               }
            }

            // Only the part before " ¤ " is parsed. Its rotation and scaling are the values
            // rescaled below.
            XmlFileHandling.MakeGeneralDimFromString(sDim, out var tDimTmp, cc, out var fRotStart
               , out var fScalStart); // Rotation, Scaling
            // The rotation and scaling are rescaled linearly from neutral at xOnL 0 to the parsed
            // values at xOnL 1. For example, rotation 30, scaling 0.5 and xOnL 0.4 give a rotation
            // of 12 and a scaling of 1 + (-0.5 * 0.4) = 0.8.
            var fRotEnd = xOnL * fRotStart;
            var fScalEnd = 1 + ((fScalStart - 1) * xOnL);
            tDimTmp.TaperedScalingFactor = fScalEnd;
            tDimTmp.TaperedTwistAngle = fRotEnd;
            return New3DBeamProfManInputViewModel.TruncateGeneralProfileDims(tDimTmp, false);
         }
         // Any type other than the general profile is returned as normalised text, unchanged.
         return sDim;
      }
   }
}
