/*
 * Builds the two stiffener profiles, Stiffener1 and Stiffener2, from the window's stiffener
 * selections and dimension text boxes, and clears the result fields of an earlier calculation. For
 * each stiffener, the selection picks one of four paths: a default flat bar, a flat bar sized from
 * the plate boxes, a new profile of the chosen type built from the typed dimensions, or an
 * in-place update of a profile already picked from the table. Stiffener 2 can be copied from
 * stiffener 1, so stiffener 1 is always built first. Parse failures are added to ErrorMessage and
 * logged rather than thrown, and a field keeps whatever it held before the failing step.
 */
using GALDALOR.Brix.Units;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Nauticus.WpfBucklingWindows.UserControls;
using log4net;
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.WpfBucklingWindows
{
  /// <summary>
  /// Interaction logic for BucklingWindow.xaml
  /// </summary>
  public partial class BucklingWindow : Window
  {

    /// <summary>
    /// Fills the stiffener profile based on the user specifications.
    /// </summary>
    private void CreateStiffenerObjects()
    {


      // The null test must come first, because calling Equals on a null selection would throw.
      // None, unstiffened and no selection all give a flat bar with no dimensions set here.
      if (StiffenerSelection1.SelectedValue == null || StiffenerSelection1.SelectedValue.Equals(No_stiffener1) || StiffenerSelection1.SelectedValue.Equals(Un_stiffened1))
      {
        Stiffener1 = new StiffenerProfile(ProfileType.FlatBar);
      }
      else if (StiffenerSelection1.SelectedValue.Equals(GirderSelect1))
      {
        // The girder is modelled as a flat bar: the plate width becomes the profile height and the
        // plate thickness becomes the web thickness. For example, a width of 0.8 and a thickness
        // of 0.015 give a profile height of 0.8 and a web thickness of 0.015.
        Stiffener1 = new StiffenerProfile(ProfileType.FlatBar);
        try
        {
          // Both values start at zero, so an empty box gives a zero dimension instead of a parse
          // error.
          Length PlateTotalWidth = new Length(0);
          Length PlateTotalThick = new Length(0);
          
          if (!string.IsNullOrEmpty(PlateW.Text))
          {
            // Parsing uses _displayCulture, so decimal separators follow the window's display
            // culture.
            PlateTotalWidth = Length.Parse(PlateW.Text, _displayCulture);
          }


          if (!string.IsNullOrEmpty(PlateT.Text))
          {
            PlateTotalThick = Length.Parse(PlateT.Text, _displayCulture);
          }

          Stiffener1.Dimension.ProfileHeight = PlateTotalWidth;
          Stiffener1.Dimension.WebThickness = PlateTotalThick;

        }
        catch (Exception e)
        {
          // The message is appended, so errors from both stiffeners stay visible together; only
          // the log says which stiffener failed.
          ErrorMessage.Text += "Error in reading dimensions of plate \r\n";
          Log.InfoFormat("CreateStiffenerObjects, Error in reading dimensions of plate for stiffener 1. Exception: {0}: ", e);
        }

      }
      else if (Stiffener1 == null || !StiffenerSelection1.SelectedValue.Equals(SelFromTable1))
      {
        // This path is taken for every typed profile kind. It is also taken for SelFromTable1 when
        // no table profile exists yet, and then no type matches and stiffType stays AllProfiles.
        try
        {
          // AllProfiles remains the type when the selection matches none of the six choices below.
          ProfileType stiffType = ProfileType.AllProfiles;
          IDimensionInterface stiffDim = new BasicDimensions();
          if (StiffenerSelection1.SelectedValue.Equals(FBarSelected1))
            stiffType = ProfileType.FlatBar;
          else if (StiffenerSelection1.SelectedValue.Equals(BulbSelected1))
            stiffType = ProfileType.HpBulb;
          else if (StiffenerSelection1.SelectedValue.Equals(LBarSelected1))
            stiffType = ProfileType.BuiltUpLbar;
          else if (StiffenerSelection1.SelectedValue.Equals(L2ProfSelect1))
            stiffType = ProfileType.L2;
          else if (StiffenerSelection1.SelectedValue.Equals(L3ProfSelect1))
            stiffType = ProfileType.L3;
          else if (StiffenerSelection1.SelectedValue.Equals(U_ProfSelect1))
            stiffType = ProfileType.UProfileUnderPlate;

          if (!string.IsNullOrEmpty(TotH1.Text))
          {
            stiffDim.ProfileHeight = Length.Parse(TotH1.Text, _displayCulture);
          }

          if (!string.IsNullOrEmpty(WebT1.Text))
          {
            // Web thickness is stored in millimetres by scaling the parsed Amount by 1000, which
            // treats Amount as metres: an Amount of 0.012 gives 12 mm.
            stiffDim.WebThicknessInMillimeter = 1000d * Length.Parse(WebT1.Text, _displayCulture).Amount;
          }

          // Bulbs and flat bars have no flange, so both flange values are forced to zero whatever
          // the flange boxes hold.
          if (stiffType == ProfileType.HpBulb || stiffType == ProfileType.FlatBar)
          {
            stiffDim.FlangeWidth = new Length(0);
            stiffDim.FlangeThickness = new Length(0);

          }
          else if (stiffType == ProfileType.L3)
          {
            if (!string.IsNullOrEmpty(FlangeB1.Text))
            {
              // For L3 the entered flange width is widened by the web thickness already set above,
              // so that assignment must come first. For example, 0.1 entered with a 0.01 web
              // stores 0.11.
              stiffDim.FlangeWidth = Length.Parse(FlangeB1.Text, _displayCulture) + stiffDim.WebThickness;
            }

            if (!string.IsNullOrEmpty(FlangeT1.Text))
            {
              stiffDim.FlangeThickness = Length.Parse(FlangeT1.Text, _displayCulture);
            }

          }
          else
          {
            // All other types, including BuiltUpLbar, L2, the U-profile and the unmatched
            // AllProfiles, take the flange boxes as entered.
            if (!string.IsNullOrEmpty(FlangeB1.Text))
            {
              stiffDim.FlangeWidth = Length.Parse(FlangeB1.Text, _displayCulture);
            }

            if (!string.IsNullOrEmpty(FlangeT1.Text))
            {
              stiffDim.FlangeThickness = Length.Parse(FlangeT1.Text, _displayCulture);
            }

          }


          if (stiffType == ProfileType.UProfileUnderPlate)
          {
            // The basic fields are remapped for the U-profile. Flange width becomes the lower
            // width, the web box value becomes the upper width, and the flange thickness feeds the
            // web, flange and plain thickness, with a zero corner radius. For example, a 10 mm web
            // entry becomes a 10 mm upper width.
            DimensionsForUProfile u_ProfStiffDim = new DimensionsForUProfile
            {
              OutsideCornerRadiusInMillimeter = 0,
              ProfileHeightInMillimeter = stiffDim.ProfileHeightInMillimeter,
              LowerWidthInMillimeter = stiffDim.FlangeWidthInMillimeter,
              UpperWidthInMillimeter = stiffDim.WebThicknessInMillimeter,
              WebThicknessInMillimeter = stiffDim.FlangeThicknessInMillimeter,
              FlangeThicknessInMillimeter = stiffDim.FlangeThicknessInMillimeter,
              ThicknessInMillimeter = stiffDim.FlangeThicknessInMillimeter,
            };

            // The U-specific object replaces stiffDim, so the constructor below receives it
            // instead of the basic dimensions.
            stiffDim = u_ProfStiffDim;

          }

          // The profile is created with an empty name string.
          Stiffener1 = new StiffenerProfile(stiffType, stiffDim, string.Empty);


          if (stiffType == ProfileType.L2 || stiffType == ProfileType.L3)
          {
            // The weld overlap is set on the Dimension object the new profile holds. If that
            // object is not a DimensionsForLprofile, this step is skipped and the profile is still
            // kept.
            var lProf = Stiffener1.Dimension as DimensionsForLprofile;
            if (lProf != null)
            {
              if (stiffType == ProfileType.L2)
              {
                // L2 sets the flange-to-web overlap to 12 mm, while L3 sets the separate on-web
                // overlap to 12 mm.
                lProf.WeldOverlapFlangeToWebInMillimeter = 12d;
              }
              else if (stiffType == ProfileType.L3)
              {
                lProf.WeldOverlapFlangeToWebOnWebInMillimeter = 12d;
              }
            }
          }
          else if (stiffType == ProfileType.UProfileUnderPlate)
          {
            // A U-profile under the plate is flipped about the horizontal axis.
            Stiffener1.FlipGeometryAboutHorizontalAxis = true;
          }


        }
        catch (Exception e)
        {
          // This message is shown for a failure anywhere in the block. If the failure comes before
          // the constructor, Stiffener1 keeps its previous value.
          ErrorMessage.Text += "Error in reading dimensions of Stiffener 1 \r\n";
          Log.InfoFormat("CreateStiffenerObjects, Error in reading dimensions of stiffener 1. Exception: {0}: ", e);
        }
      }
      else if (StiffenerSelection1.SelectedValue.Equals(SelFromTable1) && Stiffener1 != null)
      {
        //If a profile has already been selected from the table, updated dimensions should be recorded.
        try
        {
          // The table profile is edited in place. Only fields whose boxes are non-empty are
          // overwritten, empty boxes keep the table values, and the profile type never changes.
          if (!string.IsNullOrEmpty(TotH1.Text))
          {
            Stiffener1.Dimension.ProfileHeight = Length.Parse(TotH1.Text, _displayCulture);
          }

          if (!string.IsNullOrEmpty(WebT1.Text))
          {
            // Here the web thickness is assigned as a Length directly, not through the millimetre
            // property.
            Stiffener1.Dimension.WebThickness = Length.Parse(WebT1.Text, _displayCulture);
          }

          if (!string.IsNullOrEmpty(FlangeB1.Text))
          {
            // For L3 the web thickness added to the flange width is the value just parsed from
            // WebT1 if that box was filled, otherwise the table's value.
            if (Stiffener1.ProfileType == ProfileType.L3)
            {
              Stiffener1.Dimension.FlangeWidth = GALDALOR.Brix.Units.Length.Parse(FlangeB1.Text, _displayCulture) + Stiffener1.Dimension.WebThickness;
            }
            else
            {
              Stiffener1.Dimension.FlangeWidth = Length.Parse(FlangeB1.Text, _displayCulture);
            }
          }

          if (!string.IsNullOrEmpty(FlangeT1.Text))
          {
            Stiffener1.Dimension.FlangeThickness = Length.Parse(FlangeT1.Text, _displayCulture);
          }
        }
        catch (Exception e)
        {
          ErrorMessage.Text += "Error in reading updated dimensions of Stiffener 1 \r\n";
          Log.InfoFormat("CreateStiffenerObjects, Error in reading updated dimensions of stiffener 1. Exception: {0}: ", e);
        }

      }



      // If one of the stiffeners is not selected, or is un-stiffened, stiffener 2 becomes a copy of stiffener 1.
      if (StiffenerSelection1.SelectedValue == null || StiffenerSelection1.SelectedValue.Equals(Un_stiffened1)
          || StiffenerSelection2.SelectedValue == null || StiffenerSelection2.SelectedValue.Equals(Un_stiffened2))
      {
        // The copy starts as an AllProfiles profile and takes all its data from Stiffener1 through
        // CopyFrom. When selection 1 is No_stiffener1 and selection 2 is set, this path is not
        // taken and stiffener 2 is built on its own below.
        Stiffener2 = new StiffenerProfile(ProfileType.AllProfiles);
        Stiffener2.CopyFrom(Stiffener1);
      }
      else if (StiffenerSelection2.SelectedValue.Equals(No_stiffener2))
      {
        // No_stiffener2 gives a flat bar with no dimensions set here.
        Stiffener2 = new StiffenerProfile(ProfileType.FlatBar);
      }
      else if (StiffenerSelection2.SelectedValue.Equals(GirderSelect2))
      {
        // This reads the same PlateW and PlateT boxes as stiffener 1, so two girder selections
        // give identical dimensions.
        Stiffener2 = new StiffenerProfile(ProfileType.FlatBar);
        try
        {
          Length PlateTotalWidth = new Length(0);
          Length PlateTotalThick = new Length(0);
          if (!string.IsNullOrEmpty(PlateW.Text))
          {
            PlateTotalWidth = Length.Parse(PlateW.Text, _displayCulture);
          }


          if (!string.IsNullOrEmpty(PlateT.Text))
          {
            PlateTotalThick = Length.Parse(PlateT.Text, _displayCulture);
          }

          Stiffener2.Dimension.ProfileHeight = PlateTotalWidth;
          Stiffener2.Dimension.WebThickness = PlateTotalThick;
        }
        catch (Exception e)
        {
          ErrorMessage.Text += "Error in reading dimensions of plate \r\n";
          Log.InfoFormat("CreateStiffenerObjects, Error in reading dimensions of plate for stiffener 2. Exception: {0}: ", e);
        }
      }
      else if (Stiffener2 == null || !StiffenerSelection2.SelectedValue.Equals(SelFromTable2))
      {
        // This follows the same steps as stiffener 1, using the boxes suffixed 2.
        try
        {
          ProfileType stiffType = ProfileType.AllProfiles;
          IDimensionInterface stiffDim = new BasicDimensions();
          if (StiffenerSelection2.SelectedValue.Equals(FBarSelected2))
            stiffType = ProfileType.FlatBar;
          else if (StiffenerSelection2.SelectedValue.Equals(BulbSelected2))
            stiffType = ProfileType.HpBulb;
          else if (StiffenerSelection2.SelectedValue.Equals(LBarSelected2))
            stiffType = ProfileType.BuiltUpLbar;
          else if (StiffenerSelection2.SelectedValue.Equals(L2ProfSelect2))
            stiffType = ProfileType.L2;
          else if (StiffenerSelection2.SelectedValue.Equals(L3ProfSelect2))
            stiffType = ProfileType.L3;
          else if (StiffenerSelection2.SelectedValue.Equals(U_ProfSelect2))
            stiffType = ProfileType.UProfileUnderPlate;

          if (!string.IsNullOrEmpty(TotH2.Text))
          {
            stiffDim.ProfileHeight = Length.Parse(TotH2.Text, _displayCulture);
          }

          if (!string.IsNullOrEmpty(WebT2.Text))
          {
            // Unlike stiffener 1, the web thickness is assigned as a Length directly rather than
            // as a millimetre value.
            stiffDim.WebThickness = Length.Parse(WebT2.Text, _displayCulture);
          }

          if (stiffType == ProfileType.HpBulb || stiffType == ProfileType.FlatBar)
          {
            stiffDim.FlangeWidth = new Length(0);
            stiffDim.FlangeThickness = new Length(0);

          }
          else if (stiffType == ProfileType.L3)
          {
            if (!string.IsNullOrEmpty(FlangeB2.Text))
            {
              // As for stiffener 1, the L3 flange width includes the web thickness, so 0.1 entered
              // with a 0.01 web stores 0.11.
              stiffDim.FlangeWidth = Length.Parse(FlangeB2.Text, _displayCulture) + stiffDim.WebThickness;
            }

            if (!string.IsNullOrEmpty(FlangeT2.Text))
            {
              stiffDim.FlangeThickness = Length.Parse(FlangeT2.Text, _displayCulture);
            }

          }

          else
          {
            if (!string.IsNullOrEmpty(FlangeB2.Text))
            {
              stiffDim.FlangeWidth = Length.Parse(FlangeB2.Text, _displayCulture);
            }

            if (!string.IsNullOrEmpty(FlangeT2.Text))
            {
              stiffDim.FlangeThickness = Length.Parse(FlangeT2.Text, _displayCulture);
            }

          }

          if (stiffType == ProfileType.UProfileUnderPlate)
          {
            DimensionsForUProfile u_ProfStiffDim = new DimensionsForUProfile
            {
              OutsideCornerRadiusInMillimeter = 0,
              ProfileHeightInMillimeter = stiffDim.ProfileHeightInMillimeter,
              LowerWidthInMillimeter = stiffDim.FlangeWidthInMillimeter,
              UpperWidthInMillimeter = stiffDim.WebThicknessInMillimeter,
              WebThicknessInMillimeter = stiffDim.FlangeThicknessInMillimeter,
              FlangeThicknessInMillimeter = stiffDim.FlangeThicknessInMillimeter,
              ThicknessInMillimeter = stiffDim.FlangeThicknessInMillimeter,
            };

            stiffDim = u_ProfStiffDim;

          }

          Stiffener2 = new StiffenerProfile(stiffType, stiffDim, string.Empty);


          if (stiffType == ProfileType.L2 || stiffType == ProfileType.L3)
          {
            var lProf2 = Stiffener2.Dimension as DimensionsForLprofile;
            // The return ends the method. Since nothing follows in it, the effect equals skipping
            // the weld overlap.
            if (lProf2 == null) return;
            if (stiffType == ProfileType.L2)
            {
              lProf2.WeldOverlapFlangeToWebInMillimeter = 12d;
            }
            else if (stiffType == ProfileType.L3)
            {
              lProf2.WeldOverlapFlangeToWebOnWebInMillimeter = 12d;
            }
          }
          else if (stiffType == ProfileType.UProfileUnderPlate)
          {
            // The U-profile for stiffener 2 is flipped the same way as for stiffener 1.
            Stiffener2.FlipGeometryAboutHorizontalAxis = true;
          }

        }
        catch (Exception e)
        {
          ErrorMessage.Text += "Error in reading dimensions of Stiffener 2 \r\n";
          Log.InfoFormat("CreateStiffenerObjects, Error in reading dimensions of stiffener 2. Exception: {0}: ", e);
        }

      }
      else if (StiffenerSelection2.SelectedValue.Equals(SelFromTable2) && Stiffener2 != null)
      {
        //If a profile has already been selected from the table, updated dimensions should be recorded.
        try
        {
          // Only filled boxes overwrite the table profile's values, as for stiffener 1.
          if (!string.IsNullOrEmpty(TotH2.Text))
          {
            Stiffener2.Dimension.ProfileHeight = Length.Parse(TotH2.Text, _displayCulture);
          }

          if (!string.IsNullOrEmpty(WebT2.Text))
          {
            Stiffener2.Dimension.WebThickness = Length.Parse(WebT2.Text, _displayCulture);
          }

          if (!string.IsNullOrEmpty(FlangeB2.Text))
          {
            if (Stiffener2.ProfileType == ProfileType.L3)
            {
              // Here too the flange width is widened by the current web thickness for L3 profiles.
              Stiffener2.Dimension.FlangeWidth = GALDALOR.Brix.Units.Length.Parse(FlangeB2.Text, _displayCulture) + Stiffener2.Dimension.WebThickness;
            }
            else
            {
              Stiffener2.Dimension.FlangeWidth = Length.Parse(FlangeB2.Text, _displayCulture);
            }
          }

          if (!string.IsNullOrEmpty(FlangeT2.Text))
          {
            Stiffener2.Dimension.FlangeThickness = Length.Parse(FlangeT2.Text, _displayCulture);
          }
        }
        catch (Exception e)
        {
          ErrorMessage.Text += "Error in reading updated dimensions of Stiffener 2 \r\n";
          Log.InfoFormat("CreateStiffenerObjects, Error in reading updated dimensions of stiffener 2. Exception: {0}: ", e);
        }
      }
    }


    /// <summary>
    /// Used to clear away all the old results from a previous user calculation.
    /// </summary>
    private void ClearOldResults()
    {
      // If the ErrorMessage control is not assigned, the method returns without clearing anything.
      if (ErrorMessage == null)
        return;

      // The try block means a failure on any control stops the clearing at that point, and the
      // remaining fields keep their old text.
      try
      {
        //Clean fields for new calculation
        ErrorMessages.Text = String.Empty;
        // These are the four plate result fields, followed by the per-stiffener result fields in
        // pairs for stiffeners 1 and 2.
        PlateUF.Text = String.Empty;
        PlateUF2.Text = String.Empty;
        PlateUF3.Text = String.Empty;
        PlateUF4.Text = String.Empty;
        StiffUsageF1.Text = String.Empty;
        StiffUsageF2.Text = String.Empty;
        BucMode1.Text = String.Empty;
        BucMode2.Text = String.Empty;
        ReqPlate1Thick.Text = String.Empty;
        ReqPlate2Thick.Text = String.Empty;
        ReqPlate3Thick.Text = String.Empty;
        ReqPlate4Thick.Text = String.Empty;

        EffectiveW1.Text = String.Empty;
        EffectiveW2.Text = String.Empty;
        ReqStiffWebH1.Text = String.Empty;
        ReqStiffWebH2.Text = String.Empty;
        ReqStiffWebT1.Text = String.Empty;
        ReqStiffWebT2.Text = String.Empty;
        ReqFlangeB1.Text = String.Empty;
        ReqFlangeB2.Text = String.Empty;
        ReqFlangeT1.Text = String.Empty;
        ReqFlangeT2.Text = String.Empty;
        ReqStiffSecMod1.Text = String.Empty;
        ReqStiffSecMod2.Text = String.Empty;
        ReqStiff1PlateThick.Text = String.Empty;
        ReqStiff2PlateThick.Text = String.Empty;
        // The program version text is cleared along with the results.
        ProgrVersion.Text = string.Empty;

        //This will get rid of the previous sub-panel results from csisModel
        CtrlSubPanelResults.SetRows(null);
        // The sub-panel table and its title are hidden until a new calculation shows them again.
        CtrlSubPanelResults.Visibility = Visibility.Collapsed;
        SubPanelResultTitle.Visibility = Visibility.Collapsed;
      }
      catch (Exception e)
      {
        // This null check is repeated because this catch also handles failures thrown before any
        // control was touched.
        if (ErrorMessage != null)
        {
          // The exception message replaces, rather than appends to, any existing ErrorMessage
          // text.
          ErrorMessage.Text = e.Message;
        }

        // The exception is logged at info level, as in the stiffener parsing above.
        Log.InfoFormat("Clear old result, Exception: {0}: ", e);
      }
    }
  }
}
